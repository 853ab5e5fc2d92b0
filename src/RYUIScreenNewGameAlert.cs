/*
 * Alert screen for a newer game version. Its texts are localized each time the entry animation
 * starts. UpdateDetails records whether the screen was opened automatically, which is true only
 * when data converts to 1. It also writes a PlayerPrefs flag on every call. Going back runs the
 * level map's pointer checks first, but only for automatic opens, and then runs the base close.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Remy;
using Remy.UserInterface;
using TMPro;
using DG;
using DG.Tweening;

public class RYUIScreenNewGameAlert : RYUserInterface
{
    #region LOCALIZATION

    [Header ("Localization_Text")]
	[SerializeField] TextMeshProUGUI m_titleText;
	[SerializeField] TextMeshProUGUI m_titleText1;
	[SerializeField] TextMeshProUGUI m_newVersionAvailableText;
	[SerializeField] TextMeshProUGUI m_newVersionDescText;
	[SerializeField] TextMeshProUGUI m_syncAlertText;
	[SerializeField] TextMeshProUGUI m_syncDescText;
	[SerializeField] TextMeshProUGUI m_installNowText;

    #endregion

    /// <summary>
    /// Reset to false on every UpdateDetails call, so a manual open never inherits an earlier
    /// automatic one.
    /// </summary>
    bool m_isFromAutoOpen;

    public override void OnDialogueEntryAnimationStarted ()
    {
        InitializeStrings();
        base.OnDialogueEntryAnimationStarted ();
    }

    void InitializeStrings()
    {
        RYLocalizationManager.SharedInstance().SetTextMat(m_titleText, FontMatType.eTitleMat,null);
        m_titleText.text = RYLocalizationManager.SharedInstance().getLocalizedString("newgamealert_alert");
        m_titleText1.text = RYLocalizationManager.SharedInstance().getLocalizedString("newgamealert_alert");
        m_newVersionAvailableText.text = RYLocalizationManager.SharedInstance().getLocalizedString("newgamealert_version_available");
        m_newVersionDescText.text = RYLocalizationManager.SharedInstance().getLocalizedString("newgamealert_version_desc");
        m_syncAlertText.text = RYLocalizationManager.SharedInstance().getLocalizedString("newgamealert_sync_header");
        m_syncDescText.text = RYLocalizationManager.SharedInstance().getLocalizedString("newgamealert_sync_desc");
        m_installNowText.text = RYLocalizationManager.SharedInstance().getLocalizedString("newgamealert_install_now");

    }

    public void OnClickInstallNow()
    {
        Application.OpenURL("https://play.google.com/store/apps/details?id=YOUR_APP_PACKAGE_ID");
    }

    public override void UpdateDetails (object data)
    {
        m_isFromAutoOpen = false;
        if(data != null)
        {
            // Convert.ToInt32 accepts 1 or "1", either of which marks an automatic open; 2 or 0
            // leave the flag false, and non-numeric data throws.
            int isFromOpen = Convert.ToInt32 (data);
            if (isFromOpen == 1)
            {
                m_isFromAutoOpen = true;
            }
        }
        base.UpdateDetails (data);
        // Written whatever data holds, so any display of the alert counts as shown.
        PlayerPrefs.SetInt("NewGameAlertShownOnce",1);
    }

    public override void OnBackButtonClick ()
    {
        // The level map work runs before the base close on this screen; on a manual open only the
        // base close runs.
        if(m_isFromAutoOpen)
        {
            RYLevelMapScreen levelMapScreen = null;
            try
            {
                levelMapScreen = RYUserInterfaceManager.SharedInstance().GetAnyUSerInterfaceInHierarchy(UserInterfaceStates.LevelMap).gameObject.GetComponent<RYLevelMapScreen>();
            }
            catch
            {
            }

            if(levelMapScreen != null )
            {
                levelMapScreen.PrePointerChecks();
            }
        }
        base.OnBackButtonClick ();
    }
}
