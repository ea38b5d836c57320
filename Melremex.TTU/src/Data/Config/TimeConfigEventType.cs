/*
 * Two time configuration event kinds: updating and saving current time.
 */
namespace Melremex.TTU.Data.Config
{
	internal enum TimeConfigEventType
	{
		UpdateCurrentTime,
		SaveCurrentTime
	}
}
