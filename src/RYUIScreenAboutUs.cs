/*
 * Runs an information panel that shows localized labels and the current music and sound settings,
 * and handles its buttons: toggling music or sound, restoring purchases, logging out of the social
 * account and opening the privacy page. The music and sound settings are stored under the
 * "music_enabled" and "sound_enabled" PlayerPrefs keys, where 0 means off and a missing key counts
 * as on. Each toggle writes the key first and then redraws the labels, so they always show the new
 * state.
 */
using Remy.UserInterface;
using TMPro;
using UnityEngine;
using Remy;

public class RYUIScreenAboutUs : Remy.UserInterface.RYUserInterface
{
    [SerializeField]
    private TextMeshProUGUI m_versionText;

    [Header("Localization_Text")]
    [SerializeField]
    private TextMeshProUGUI m_titleText;

    [SerializeField]
    private TextMeshProUGUI m_titleText1;

    [SerializeField]
    private TextMeshProUGUI m_privacyPolicyText;

    [SerializeField]
    private TextMeshProUGUI m_copyrightText;

    [SerializeField]
    private TextMeshProUGUI m_musicByText;

    private string m_versionString;
    private Vector3 m_initialFlyTextPos;

    [SerializeField]
    private GameObject m_cutsceneStringPanel;

    [SerializeField]
    private TextMeshProUGUI m_text_1;

    [SerializeField]
    private TextMeshProUGUI m_text_2;

    [SerializeField]
    private TextMeshProUGUI m_text_3;

    [SerializeField]
    private TextMeshProUGUI m_text_4;

    [SerializeField]
    private TextMeshProUGUI m_text_5;

    [SerializeField]
    private TextMeshProUGUI m_text_6;

    private bool m_isLocalisationScreenShot = false;

    [SerializeField]
    private TextMeshProUGUI m_musicText;

    [SerializeField]
    private TextMeshProUGUI m_soundText;
 
    /// <summary>
    /// Hides the cutscene panel and applies the title material to the main title only. The version
    /// label is built by appending the fixed build number to the localized "version" word.
    /// </summary>
    void Start ()
    {
        m_cutsceneStringPanel.SetActive (false);
        m_isLocalisationScreenShot = false;
        RYLocalizationManager localisationManager = RYLocalizationManager.SharedInstance();
        localisationManager.SetTextMat (m_titleText, Remy.FontMatType.eTitleMat, null);
        m_titleText.text = localisationManager.getLocalizedString("about_us");
        m_titleText1.text = localisationManager.getLocalizedString("about_us");
        m_privacyPolicyText.text = localisationManager.getLocalizedString("privacy_policy");
        m_copyrightText.text = localisationManager.getLocalizedString("copyright");
        m_musicByText.text = localisationManager.getLocalizedString("musicBy");
        m_versionString = localisationManager.getLocalizedString("version");

        m_versionText.text = m_versionString + " 1.8.2";
        UpdateMusicAndSoundTexts();
    }

    /// <summary>
    /// Each label is a localized name, a colon and the localized "on" or "off". For example, a
    /// stored music value of 0 gives the "music" string, then ": ", then the "off" string.
    /// </summary>
    private void UpdateMusicAndSoundTexts ()
    {
        RYLocalizationManager localisationManager = RYLocalizationManager.SharedInstance();
        m_musicText.text = localisationManager.getLocalizedString("music") + ": " + localisationManager.getLocalizedString(PlayerPrefs.GetInt("music_enabled", 1) == 0 ? "off" : "on");
        m_soundText.text = localisationManager.getLocalizedString("sound") + ": " + localisationManager.getLocalizedString(PlayerPrefs.GetInt("sound_enabled", 1) == 0 ? "off" : "on");
    }

    public void OnClickMusic ()
    {
        RYSoundManager.SharedInstance ().PlaySFX(AudioClips.sx_ui_default_tap_01, false);
        // The state is read before it is flipped, so isMusicOn describes the old setting. Turning
        // music off stops all background music; turning it on starts the level map track.
        bool isMusicOn = PlayerPrefs.GetInt("music_enabled", 1) != 0;
        PlayerPrefs.SetInt("music_enabled", isMusicOn ? 0 : 1);
        if (isMusicOn)
        {
            RYSoundManager.SharedInstance().StopAllBGMusic();
        }
        else
        {
            RYSoundManager.SharedInstance().PlayBGMusic(AudioClips.level_map);
        }
        UpdateMusicAndSoundTexts();
    }

    public void OnClickSound ()
    {
        RYSoundManager.SharedInstance ().PlaySFX(AudioClips.sx_ui_default_tap_01, false);
        // Only the stored flag changes here; no sound that is already playing is stopped or
        // started.
        PlayerPrefs.SetInt("sound_enabled", PlayerPrefs.GetInt("sound_enabled", 1) == 0 ? 1 : 0);
        UpdateMusicAndSoundTexts();
    }

    public void OnClickRestorePurchases ()
    {
        RYSoundManager.SharedInstance ().PlaySFX(AudioClips.sx_ui_default_tap_01, false);
        // The result of the restore is only written to the log, and nothing on this screen
        // changes.
        RYInAppManager.SharedInstance().RestorePurchases((bool inSuccess) => RYUtilities.LogText("RYUIScreenAboutUs : RestorePurchases : " + inSuccess));
    }

    public void OnClickFacebookLogout ()
    {
        RYSoundManager.SharedInstance ().PlaySFX(AudioClips.sx_ui_default_tap_01, false);
        RYFacebookManager.SharedInstance().FacebookLogout((bool inSuccess) => RYUtilities.LogText("RYUIScreenAboutUs : FacebookLogout : " + inSuccess));
    }

    public void OnClickPrivacyPolicy ()
    {
        RYSoundManager.SharedInstance ().PlaySFX(AudioClips.sx_ui_default_tap_01, false);

        Application.OpenURL("http://www.games.example/privacypolicy.html");
    }
}
