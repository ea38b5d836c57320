/*
 * Callback signature taking a TimeConfigEventArgs value and returning nothing.
 */
namespace Melremex.TTU.Data.Config
{
	internal delegate void TimeConfigEventHandler(TimeConfigEventArgs e);
}
