/*
 * Renders one chef card: updateCard stores the card and its lock state, then switches overlay,
 * badge, spine material, idle animation and background colour between a locked and an unlocked
 * look, and fills the level text and booster sprite. updateCardColor and SetIsFromGamePlay only
 * store values that updateCard reads, so they must be called before it to take effect.
 * badgeVisibility and animateChef check the lock state left by the last updateCard call.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Spine.Unity;
using Remy;

public class RYCardUI : MonoBehaviour
{
    [SerializeField]
    private Image m_chefBoosterImage;

    [SerializeField]
    private GameObject m_overlay;

    [SerializeField]
    private Image m_chefImage;

    [SerializeField]
    private RYChefUI m_chefUI;

    [SerializeField]
    private TextMeshProUGUI m_chefLevel;

    RYChefCard m_card;
    /// <summary>
    /// Starts true, so animateChef does nothing and the badge stays hidden until updateCard first
    /// unlocks the card.
    /// </summary>
    private bool m_isLocked = true;

    [SerializeField]
    private GameObject m_badge;
    [SerializeField]
    private Material m_grayScaleMat;
    [SerializeField] Image m_cardBackground;
    [SerializeField] Material m_spineDefaultMat;
    /// <summary>
    /// Both colours stay at the default transparent black until updateCardColor runs.
    /// </summary>
    Color m_cardColor;
    Color m_lockedColor;
    bool m_isFromGamePlay = false;

    public RYChefCard CARD { get { return m_card; } }
    public GameObject CHEF_SPINE { get { return m_chefUI.gameObject; } }

    public void animateChef()
    {
        if (!m_isLocked && m_chefUI != null)
            m_chefUI.PlayChefAnimation(ChefAnimationStatus.eBoosterAnim);
    }

    public void badgeVisibility(bool val)
    {
        // A locked card never shows its badge, whatever val is.
        if (m_isLocked) m_badge.SetActive(false);
        else m_badge.SetActive(val);
    }

    public void updateCardColor(Color card , Color locked)
    {
        m_cardColor = card;
        m_lockedColor = locked;
    }

    public void SetIsFromGamePlay(bool val)
    {
        m_isFromGamePlay = val;
    }

    public void updateCard(RYChefCard card, bool isLocked = false)
    {
        // Stored before the null check, so a cleared card still records its lock state.
        m_isLocked = isLocked;
        m_card = card;

        // A null card clears the chef model and returns, leaving the overlay, colours and texts
        // from the previous card.
        if (card == null)
        {
            if (m_chefUI != null)
                m_chefUI.setSkeletonModelNull();
            return;
        }

        if (m_chefUI != null)
            m_chefUI.AssignChefProperties(card.CHEF_ID);

        if (isLocked)
        {
            if (m_overlay != null)
                m_overlay.SetActive(true);

            badgeVisibility(false);
            if (m_chefUI != null)
            {
                m_chefUI.PlayChefAnimation(ChefAnimationStatus.eIdleAnim, false, 0, null, true);
                m_chefUI.gameObject.GetComponent<SkeletonGraphic>().material = m_grayScaleMat;
            }
            // Without an assigned background, the first child's Image is tinted instead; any
            // failure there, such as no child or no Image, is swallowed.
            if(m_cardBackground == null)
            {
                try
                {
                    transform.GetChild(0).GetComponent<Image>().color = m_lockedColor;
                }
                catch (Exception e)
                {

                }
            }
            else
                m_cardBackground.color = m_lockedColor;
        }
        else
        {
            if (m_overlay != null)
                m_overlay.SetActive(false);

            // Low-end devices get the same idle call as the locked path, while others pass true as
            // the second argument.
            if (RYUtilities.IS_LOW_END)
            {
                if (m_chefUI != null)
                    m_chefUI.PlayChefAnimation(ChefAnimationStatus.eIdleAnim, false, 0, null, true);
            }
            else
            {
                if (m_chefUI != null)
                    m_chefUI.PlayChefAnimation(ChefAnimationStatus.eIdleAnim, true);
            }
            if (m_chefUI != null)
            {
                m_chefUI.gameObject.GetComponent<SkeletonGraphic>().material = m_spineDefaultMat;
            }

            if (m_cardBackground == null)
            {
                try
                {
                    transform.GetChild(0).GetComponent<Image>().color = m_cardColor;
                }
                catch(Exception e)
                {

                }
            }
            else
                m_cardBackground.color = m_cardColor;
        }
        // The chef portrait sprite is replaced only for cards shown from gameplay.
        if (m_isFromGamePlay)
        {
            m_chefImage.sprite = RYCellDisplayManager.SharedInstance().getCharacterSprite(card.CHEF_ID, card.CHEF_LEVEL);
        }
        m_chefLevel.text = card.CHEF_LEVEL.ToString();
        // The booster sprite depends on the card's booster, its ingredient and the current level's
        // ingredient set.
        m_chefBoosterImage.sprite = RYCellDisplayManager.SharedInstance().getBoosterSprite(card.CHEF_BOOSTER,card.CHEF_INGREDIENT,RYGridConfigManger.Instance().getCurrentLevelIngredientSet());
        if (m_chefUI != null)
        {
            // Deactivating then reactivating makes Unity run the chef object's OnDisable and
            // OnEnable again after its skeleton, animation and material changed.
            m_chefUI.gameObject.SetActive(false);
            m_chefUI.gameObject.SetActive(true);
        }
    }

    public void UpdateChefLevel(RYChefCard card)
    {
        // The level is recomputed from the saved evolve and upgrade levels; the booster range for
        // those levels is passed to the card with the evolve level, and only the level text is
        // refreshed afterwards.
        int evolveLevel = RYUserConfigManager.SharedInstance().GetChefEvolveLevel((ChefType)card.CHEF_ID);
        int upgradeLevel = RYUserConfigManager.SharedInstance().GetChefUpgradeLevel((ChefType)card.CHEF_ID);
        int boosterRange = RYChefDetailManager.SharedInstance().GetChefUpgradeData(card.CHEF_ID, ChefParam.eBoosterRange, upgradeLevel, evolveLevel);
        card.UpdateChefAfterInGameUpgrad(evolveLevel, boosterRange);
        m_chefLevel.text = card.CHEF_LEVEL.ToString();
    }
}
