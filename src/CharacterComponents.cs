/*
 * Fills a character panel from GlobalGameManager data: name, description, gold, price, property
 * values, character and boss animations, and a boss caption. Each UI reference is checked first,
 * so a panel can wire up only the elements it uses.
 */
using UnityEngine;
using UnityEngine.UI;

public class CharacterComponents : MonoBehaviour
{

    // character properties 
    public UnityEngine.UI.Text[] characterProperties;

    // total gold
    public UnityEngine.UI.Text totalGold;
    public UnityEngine.UI.Text charName;
    public UnityEngine.UI.Text price;
    public UnityEngine.UI.Text description;

    public UnityEngine.UI.Image characterImg;
    public UnityEngine.UI.Image bossImg;

    public UnityEngine.UI.Text bossName;
    // Use this for initialization
    public void UpdateProperties(int characterIndex = -1, Player player = null)
    {
        // -1 falls back to GlobalGameManager's playerIndex.
        if (characterIndex == -1)
        {
            characterIndex = GlobalGameManager.instance.playerIndex;
        }

        // load properties...
        if (charName) {
            charName.text = GlobalGameManager.instance.characterStates[characterIndex].name;
        }

        if (description)
        {
            description.text = GlobalGameManager.instance.characterStates[characterIndex].shortDescription;
        }

        if (totalGold)
        {
            // N0 adds group separators and drops decimals, e.g. 1234567 shows as 1,234,567 under
            // an English culture.
            totalGold.text = GlobalGameManager.instance.gold.ToString("N0");
        }

        if (price)
        {
            price.text = GlobalGameManager.instance.characterStates[characterIndex].price.ToString("N0");
        }

        // Without a player, every slot shows the character's maximum; with one, only the HP slot
        // switches to current HP. Slot i is read as property i, so the array must follow the
        // eCharacterProperties order.
        if (!player)
        {
            for (int i = 0; i < characterProperties.Length; i++)
            {
                characterProperties[i].text = Mathf.RoundToInt(GlobalGameManager.instance.GetcurrentMaxProperties(characterIndex, (GameEnum.eCharacterProperties)i)).ToString();
            }
        }
        else
        {

            for (int i = 0; i < characterProperties.Length; i++)
            {
                characterProperties[i].text = Mathf.RoundToInt(i == (int)GameEnum.eCharacterProperties.CP_HP ? player.currentHP : GlobalGameManager.instance.GetcurrentMaxProperties(characterIndex, (GameEnum.eCharacterProperties)i)).ToString();
            }
        }
        if (characterImg)
        {
            // The animator controller is looked up by name under Resources, e.g.
            // Animations/UI/Animator_<name>_UI; a missing asset leaves it null.
            characterImg.GetComponent<Animator>().runtimeAnimatorController = Resources.Load("Animations/UI/Animator_" + GlobalGameManager.instance.characterStates[characterIndex].name + "_UI", typeof(RuntimeAnimatorController)) as RuntimeAnimatorController;
        }
        if(bossImg)
		{
			// The boss is taken from the current stage, not from characterIndex.
			bossImg.GetComponent<Animator>().runtimeAnimatorController= Resources.Load("Animations/UI/Animator_"+ GlobalGameManager.instance.stageStates[(int)GlobalGameManager.instance.currentGameStatus.currentStage].bossName+"_UI", typeof(RuntimeAnimatorController)) as RuntimeAnimatorController; 
        }
        if (bossName)
        {
            // Checks run in order: a disabled stage shows the Coming Soon text, an enabled but
            // unopened one shows the mission text, and only an open stage shows the boss name in
            // the basic font.
            if(!GlobalGameManager.instance.stageStates[(int)GlobalGameManager.instance.currentGameStatus.currentStage].enabled)
            {
                bossName.text = GlobalGameManager.instance.locale.GetText((int)GameEnum.eLocaleTextIndex.COMING_SOON);
                bossName.font = GlobalGameManager.instance.locale.GetFont(((int)Locale.eFontType.TYPE_BOLD));
            }
            else if(!GlobalGameManager.instance.stageStates[(int)GlobalGameManager.instance.currentGameStatus.currentStage].opened) {
                bossName.text = GlobalGameManager.instance.locale.GetText((int)GameEnum.eLocaleTextIndex.MISSION_NEEDED);
                bossName.font = GlobalGameManager.instance.locale.GetFont(((int)Locale.eFontType.TYPE_BOLD));
            } 
            else
            {
                bossName.text = GlobalGameManager.instance.stageStates[(int)GlobalGameManager.instance.currentGameStatus.currentStage].bossName;
                bossName.font = GlobalGameManager.instance.locale.GetFont(((int)Locale.eFontType.TYPE_BASIC));
            }
        }

    }
}
