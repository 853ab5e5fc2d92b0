/*
 * Kinds of tutorial, numbered from 0 in declaration order: non-gameplay and gameplay ones, then
 * ingredient, goal, recipe, booster and chef tutorials. Inserting a member renumbers every one
 * after it.
 */
namespace Remy
{
    public enum TutorialType
    {
        eNonGamePlay = 0,
        eGamePlay,
        eGenericGamePlay,
        eIngredientTutorial,
        eIngredientColorType,
        eInvalidIngredientTutorial,
        eMovesType,
        eGoalTutorial,
        eRecipeTutorial,
        eCollectible,
        eBlockerReminderTutorial,
        eBoostertTutorial,
        eBoosterFall,
        eBooster75,
        eColorBomb,
        ePicker,
        eSwapper,
        eMagicWandTutorial,
        eChefEvolvAndUpgradeTutorial
    }
}
