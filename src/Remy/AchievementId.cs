/*
 * Numbers the achievements from one, each member one above the previous, so eWinStreak is 1 and
 * eClear_Charcoal_x is 29.
 */
namespace Remy
{
    public enum AchievementId
    {
        /// <summary>
        /// Starting at one means a zero-valued AchievementId matches no named member.
        /// </summary>
        eWinStreak = 1,
        eHighest_Score_In_Level_x,
        eEarn_Badges_x,
        eCleaning_Days_Complete_x,
        eCollect_Stars_x,
        eCollect_Yummies_x,
        eCollect_Chocolates_x,
        eCollect_Cookies_x,
        eCollect_Hidden_Candies_x,
        eCollect_Cupcakes_x,
        eCollect_Chicks_x,
        eCollect_Crabs_x,
        eCollect_Pumpkins_x,
        eCollect_Pizza_Slices_x,
        eCollect_Blueberry_Jam_x,
        eCollect_Grocery_Bags_x,
        eCollect_Donuts_x,
        eCollect_Wobbly_Jelly_x,
        eCollect_Jam_Jars_x,
        eCollect_Bread_Toast_x,
        eCollect_Popcorn_Boxes_x,
        eRemove_Fungus_Blogs_x,
        eRemove_Rats_x,
        eClear_Spiders_x,
        eClear_Garabage_x,
        eClear_Water_Sink_Blockers_x,
        eClear_Cactus_Blockers_x,
        eClear_Flower_Bed_Blockers_x,
        eClear_Charcoal_x
    }
}
