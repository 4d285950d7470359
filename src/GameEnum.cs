public class GameEnum
{
	public enum eStages
	{
		STAGE_1,
		STAGE_2,
		STAGE_3,
		STAGE_4,
		STAGE_MAX
	}
	// Same order as the upgrade slots and the attribute labels (locale ids 18 to 21).
	public enum eCharacterProperties
	{
		CP_HP,
		CP_POWER,
		CP_DEFENSE,
		CP_LUCK
	}
	// Locale ids that the code names; LOADING and the id after it are the two loading texts.
	public enum eLocaleTextIndex
	{
		LOADING = 13,
		COMING_SOON = 15,
		MISSION_NEEDED = 16
	}
}
