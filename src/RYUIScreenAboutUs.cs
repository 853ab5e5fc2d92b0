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
    }

    public void OnClickPrivacyPolicy ()
    {
        RYSoundManager.SharedInstance ().PlaySFX(AudioClips.sx_ui_default_tap_01, false);

        Application.OpenURL("http://www.games.example/privacypolicy.html");
    }
}
