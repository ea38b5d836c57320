/*
 * Area versions, each tagged by a DefaultValue attribute holding a distinct versioned area string.
 */
using System.ComponentModel;

namespace Melremex.TTU.Data
{
	internal enum TAreaVersion
	{
		[DefaultValue("melremex:SC/area/area_v1/")]
		Version1_V1,
		[DefaultValue("melremex:SC/area/area_v2/")]
		Version1_V2,
		[DefaultValue("melremex:SC/area/area2_v1/")]
		Version2_V1
	}
}
