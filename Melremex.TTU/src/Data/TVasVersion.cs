/*
 * Versions, each tagged by a DefaultValue attribute holding its own versioned string.
 */
using System.ComponentModel;

namespace Melremex.TTU.Data
{
	internal enum TVasVersion
	{
		[DefaultValue("melremex:SC/vas/vas_v1/")]
		Version1_V1,
		[DefaultValue("melremex:SC/vas/vas_v2/")]
		Version1_V2,
		[DefaultValue("melremex:SC/vas/vas2_v1/")]
		Version2_V1
	}
}
