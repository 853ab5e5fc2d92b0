/*
 * Cut scenes numbered 0 to 5; eNoCutScene is another name for eNone.
 */
namespace Remy
{
    public enum CutSceneType
    {
        eNone = 0,
        eCutSceneLvl_1,
        eCutSceneLvl_2,
        eCutSceneLvl_3,
        eCutScene_GingiMan,
        eCutsceneBunny,
        eNoCutScene = eNone
    }
}
