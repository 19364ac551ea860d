/*
 * Lists six building kinds, from residence to buildings for old people.
 */
namespace NorbeBex
{
	public enum StairArchStdBuildingType
	{
		SASBT_Residence,
		SASBT_Kindergarten,
		SASBT_MidLittleSchool,
		SASBT_Shop,
		SASBT_Hospital,
		SASBT_OldPeopleBuilding
	}
}
