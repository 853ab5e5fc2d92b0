/*
 * Screen elements the tutorial hand animation can target, numbered from 0 in declaration order,
 * among them chef screens and boosters.
 */
namespace Remy
{
    public enum TutorialHandAnimElements
    {
        eLevelMapMeButton = 0,
        eChefUpgradeScreenLeo,
        eChefEvolvChangeButton,
        eChefEvolvChangeBtnChefUpgrade,
        eChefEvolvChangeBtnTeamSelection,
        ChefUpgradeButton,
        PickerBooster,
        ColorBombBooster,
        eSwapperBooster,
        eMagicWandBooster
    }
}
