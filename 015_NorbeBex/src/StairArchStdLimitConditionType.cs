/*
 * Lists nine stair kinds, such as public, indoor, emergency, school and sickroom stairs.
 */
namespace NorbeBex
{
	public enum StairArchStdLimitConditionType
	{
		SASLCT_PublicStair,
		SASLCT_IndoorStair,
		SASLCT_SpecialEmergencyStair,
		SASLCT_OtherBuildStair,
		SASLCT_ChildStair,
		SASLCT_SchoolStair,
		SASLCT_BusinessPublicStair,
		SASLCT_SickroomStair,
		SASLCT_BeadhouseStair
	}
}
