/*
 * Member kinds; each one except Unknown carries a DefaultValue string listing two comma-separated
 * versioned identifiers.
 */
using System.ComponentModel;

namespace Melremex.TTU.Data
{
	public enum VasMemberType
	{
		[DefaultValue("melremex:SC/vas/vasAhuMember_v1,melremex:SC/vas/vasAhuMember_v2")]
		Ahu,
		[DefaultValue("melremex:SC/vas/vasVavMember_v1,melremex:SC/vas/vasVavMember_v2")]
		Vav,
		[DefaultValue("melremex:SC/vas/vasVentMember_v1,melremex:SC/vas/vasVentMember_v2")]
		Vent,
		Unknown
	}
}
