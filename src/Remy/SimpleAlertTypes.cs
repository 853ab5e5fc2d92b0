/*
 * Fourteen alert kinds numbered 0 to 13. PopupType reuses eCommonIAPSuccessDialogue (5), so
 * renumbering here changes that value too.
 */
namespace Remy
{
    public enum SimpleAlertTypes
    {
        eNone = 0,
        eCommonSuccess,
        eCommonFailure,
        eNoNetwork,
        eCommonSlideInPanel,
        eCommonIAPSuccessDialogue,
        eInfoScreen,
        eAndroidQuit,
        eVersionUpgrade,
        eWelcomeBack,
        eCreditFreeOffer,
        eGameSyncDialogue,
        eSubLoginScreen,
        eLowMemoryWarning
    }
}
