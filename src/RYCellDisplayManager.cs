/*
 * Serves as the scene-wide lookup for the board's visuals. It maps ingredient, booster, blocker,
 * goal, chef, journal, reward and theme identifiers to inspector-assigned sprites, materials,
 * particles and colors, to Spine skin and animation names, and to skeleton data assets. Awake
 * stores the component in a static field that SharedInstance returns, so callers can only reach it
 * after this component has awoken. Skeleton assets and special-event sprites are loaded lazily
 * from Resources or asset bundles into private fields and cache lists; clearGridSpines and
 * UnloadSpecialEventAssets drop these references so that the next request reloads them. Animation
 * names are built from an ingredient prefix table plus a suffix chosen by cell type, requested
 * animation, booster bit flags and blocker strength.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Remy;
using Spine.Unity;

public class RYCellDisplayManager : MonoBehaviour {

	/// <summary>
	/// Keys for GetParticles. Each value selects one field of mParticleSystems. The explicit
	/// numbers keep each member's integer value fixed even if members are reordered.
	/// </summary>
	public enum Particles
	{
		ePopOut	=	0,
		eRing	=	1,
		eGoldenSparkles = 2,
		eSpiral	=	3,
		eRotatingBurst = 4,
		eUpgardeBurst = 5
	}
	/// <summary>
	/// Skin names indexed by the integer value of a cell's CELL_INDEX in getSkinName. Entry 0 is
	/// also the fallback for any index outside the array, so only indices 1 to 5 select a colored
	/// skin.
	/// </summary>
	private string[] m_IngridientSkinNames = { "default",
												"red_sb",
												"pink_mt",
												"green_bc",
												"yellow_cz",
												"brown_cl" };

	/// <summary>
	/// Animation-name prefixes indexed by the integer value of IngredientsType; for example,
	/// (int)type 1 gives "red_", and callers append suffixes such as "hb_bounce" or "frame". Entry
	/// 0 is empty, and several builders treat an empty prefix as having no ingredient animation.
	/// getIngridientAnimationNames checks the index against the array length before reading it.
	/// </summary>
	public readonly string[] m_IngridientTypeName = { string.Empty, 
													  "red_",
													  "pink_",
													  "green_",
													  "yellow_",
													  "brown_",
													  "star_", "item_","broom_", "item_", "item_", "item_", "item_", "item_", "item_", "item_", "rainbow_" };

	/// <summary>
	/// Ingredient types that getSkeletonDataForCellFromResource sends to
	/// getNewItemsSpineFromResourceLoad. eBunny is also handled by that method but is not in this
	/// list, so it reaches the method only through a direct call.
	/// </summary>
	List<IngredientsType> mItemsTypes = new List<IngredientsType>() { IngredientsType.eHumptyDumpty, IngredientsType.eGummyBear, IngredientsType.eFrenchFries, IngredientsType.eDonut, IngredientsType.eConeGirl };

	[Header("Special Event Stars")]
	public Sprite m_starsFill;
	public Sprite m_starsEmpty;
	
	[Header("UI Panel Sprites Normal")]
	[SerializeField]Sprite m_titleSpriteNormal;
	[SerializeField]Sprite m_BGSpriteNormal;
	[SerializeField]Sprite m_iapCellPanel;
	[SerializeField]Sprite m_DescriptionPanel;
	
	[Header("UI Panel Sprites SpecialEvent")]
	Sprite m_titleSpriteSpecialEvent;
	Sprite m_BGSpriteSpecialEvent;
	Sprite m_iapCellPanelSpecialEvent;
	/// <summary>
	/// Unlike the three fields above, the special-event description panel is assigned in the
	/// inspector and is kept by UnloadSpecialEventAssets.
	/// </summary>
	[SerializeField]Sprite m_DescriptionPanelSpecialEvent;
	/// <summary>
	/// Platform sprites per ingredient type, searched linearly by GetBaseForIngredient; the first
	/// match wins.
	/// </summary>
	[SerializeField] ChefPlatform[] mPlatforms = null;
	[SerializeField]RYFireBlast mBlastTrail = null;

	[Header("Normal Grid Background Sprites")]
	[SerializeField] Sprite[] mGridBackgroundSprites = null;

	[Header("Special Event Grid Background Sprite")]
	[SerializeField] Sprite[] mSpecialEventGridBackgroundSprite = null;

	[Header("New Splashes sprites")]
	[SerializeField] Sprite[] mSplashesNewTypes = null;

	[Serializable]
	class BlockerParticleInfo {
		[SerializeField] public IngredientBlockers m_blocker;
		[SerializeField] public Material m_material;
	}

	[SerializeField]
	List<BlockerParticleInfo> m_blockerParticlesList;

	[Header("New item Sprites")]
	[SerializeField] ItemsInfo[] mItemsInfo = null;

	[Header("New blocker Particles")]
	[SerializeField] BlockerParticleInfo[] mBlockerParticle = null;

	[Serializable]
	class ItemsInfo {
		[SerializeField] public IngredientsType m_type;
		[SerializeField] public Sprite m_sprite;
	}

	[Header("Stain Info Particles")]
	[SerializeField] StainDropInfo[] mStainInfoList = null;

	[Serializable]
	class StainDropInfo {
		[SerializeField] public IngredientsType m_type;
		[SerializeField] public Material m_material;
	}

	[Header("Side blocker Particles")]
	[SerializeField] SideBlockerParticleInfo[] mSideBlockerParticle = null;

	[Serializable]
	class SideBlockerParticleInfo {
		[SerializeField] public SideBlockerSkin m_skinType;
		[SerializeField] public Material m_material;
	}

	[Header("Masking Skeleton Shader")]
	[SerializeField] Shader m_maskingShader;

	[Header("Normal Skeleton Shader")]
	[SerializeField] Shader m_normalShader;

	[Header(" In Game Booster Images")]
	[SerializeField] VirtualItemDetail[] m_virtualItemDetails = null;
	/// <summary>
	/// Booster image tables, one per ingredient set. Element 0 is the fallback for unknown sets and
	/// the only table used for e3MovesBooster (see getBoosterDetailSprites).
	/// </summary>
	[SerializeField] BoosterDetailNew[] m_boosterDetailsNew = null;
	/// <summary>
	/// Searched by getSpriteForReward; a reward type with no entry gives null.
	/// </summary>
	[SerializeField] RewardDetails[] mRewards;
	
	[Header("Booster Skeleton data")]
	[SerializeField] List<BoosterSkeletonData> mBoosterSkeletonData;

	[Header("Particle System References")]
	[SerializeField] ParticleEffect mParticleSystems;


	[Header("Sound Sprite 1.On 2.Off")]
	public Sprite[] m_soundSprite;
	public Sprite[] m_musicSprite;

	[Header("IAP Sucess Extra Count Sprite")]
	public Sprite m_IAPSucessExtraGoldSprite;
	public Sprite m_IAPSucessExtraStarSprite;

	[Header("Spin Reward Sprites")]
	[SerializeField] SpinRewardDetails[]	mSpinRewards = null;

	[Header("Subscription ICON Sprites")]
	[SerializeField] Sprite[]	mSubscriptionIcons = null;
	
	/// <summary>
	/// Scriptable object loaded lazily by getCharacterSprite and released by UnloadCharacterSprite.
	/// </summary>
	RYAllChefsSpriteScriptableObject	m_allChefsSprite;

	[Serializable]
	class ParticleEffect
	{
		[SerializeField] public ParticleSystem mRingParticle = null;
		[SerializeField] public ParticleSystem mGoldSparkles = null;
		[SerializeField] public ParticleSystem mSpiral = null;
		[SerializeField] public ParticleSystem mPopOut = null;
		[SerializeField] public ParticleSystem mRotatingBurst = null;
		[SerializeField] public ParticleSystem mUpgradeBurst = null;
	}
	
	[Serializable]
	public class IngredientSetDetails
	{
		public IngredientSet	m_ingredientSet;
		public SkeletonDataAsset	m_skeletonData;
		public SkeletonDataAsset	m_flyingData;
	}
	
	[Header("Item Sprites OS specific")]
	[SerializeField] Sprite m_AndroidChefSprite;
	[SerializeField] Sprite m_GingyChefSprite;
	
	[Header("hatStar Sprite")]
	[SerializeField] Sprite m_hatStars;

	[Serializable]
	public class BlockerGoalSprites
	{
		public IngredientBlockers m_blockerType;
		public Sprite m_blockerSprite;
	}
	
	[Serializable]
	public class BoosterDetail
	{
		[SerializeField] public IngredientBoosters m_boosterType;
		[SerializeField] public Sprite[] m_boosterImage;	
	}

	[Serializable]
	public class BoosterDetailNew
	{
		[SerializeField] public IngredientSet m_ingredientSet;
		[SerializeField] public BoosterDetail[] m_boosterDetail;
	}

	[Serializable]
	public class BoosterSkeletonData
	{
		public IngredientBoosters	m_ingredientBooster;
		public SkeletonDataAsset	m_skeletonData;

		public BoosterSkeletonData(IngredientBoosters boost, SkeletonDataAsset data)
		{
			m_ingredientBooster = boost;
			m_skeletonData = data;
		}
	}

	[Serializable]
	public class CollectibleContents
	{
		public Collectibles m_collectibleId;
		public Sprite m_spriteLight;
		public Sprite m_spriteDark;
	}

	[Serializable]
	public class HiddenObjectDetail
	{
		public HiddenObjectVariations mId;
		public Sprite m_sprite;
	}

	[Serializable]
	public class IngredientGoalSprites
	{
		public IngredientSet ingredientSet;
		public Sprite[] m_sprites;
	}
	
	[Serializable]
	public class IngredientGoalMaterials
	{
		public IngredientSet ingredientSet;
		public Material[] m_sprites;
	}

	[Serializable]
	private class VirtualItemDetail {
		[SerializeField] public VirtualPurchaseItems m_item;
		[SerializeField] public Sprite m_itemSprite;
	}

	[Serializable]
	private class RewardDetails {
		[SerializeField] public RewardTypes m_item;
		[SerializeField] public Sprite m_itemSprite;
	}
	
	[Serializable]
	private class ChefPlatform {
		[SerializeField] public IngredientsType mIngredientType;
		[SerializeField] public Sprite mChefPlatform;
	}

	[Serializable]
	class ChefsHints
	{
		[SerializeField] public ChefType mChefType;
		[SerializeField] public Sprite mSprite;
	}
	
	[Serializable]
	private class SpinRewardDetails {
		[SerializeField] public SpinRewards m_item;
		[SerializeField] public Sprite m_itemSprite;
	}

	[Serializable]
	private class IngredientSetResourceLoad
	{
		public IngredientSet m_set;
		public SkeletonDataAsset m_Mainasset;
		public SkeletonDataAsset m_Flyingasset;

		public IngredientSetResourceLoad(IngredientSet inSet, SkeletonDataAsset mainAsset, SkeletonDataAsset flyingAsset)
		{
			m_set = inSet;
			m_Mainasset = mainAsset;
			m_Flyingasset = flyingAsset;
		}
	}

	[Serializable]
	public class BlockerContents
	{
		public IngredientBlockers m_blockerType;
		public SkeletonDataAsset m_skeletonData;

		public BlockerContents(IngredientBlockers type, SkeletonDataAsset asset)
		{
			m_blockerType = type;
			m_skeletonData = asset;
		}
	}

	[Serializable]
	public class AnnoucementIconInfo
	{
		public AnnouncementSubType mSubType;
		public Sprite mDefaultSprite;
	}

	/// <summary>
	/// Searched by getSpriteForCollectible. The field shares its name with the Remy.Collectibles
	/// enum, which getGoalSprites writes with its namespace in its cast.
	/// </summary>
	[SerializeField] public CollectibleContents[] Collectibles;
	/// <summary>
	/// getHiddenObjectSprite(HiddenObjectVariations) falls back to element 0, so this array needs
	/// at least one entry.
	/// </summary>
	[SerializeField] public HiddenObjectDetail[] mHiddenObjectsSprites;
	[SerializeField] public IngredientSetDetails[]	mIngredientSetDetails;
	/// <summary>
	/// Hint sprites per chef type, read by GetHintImage.
	/// </summary>
	[SerializeField] ChefsHints[]	mHintsImages;
	
	/// <summary>
	/// Singleton reference written in Awake and read by SharedInstance. It is null until this
	/// component's Awake has run, and a later instance's Awake overwrites it.
	/// </summary>
	static RYCellDisplayManager m_manger;

	/// <summary>
	/// Holds the gold and star AnimationCurves that valueOnRewardCurve evaluates.
	/// </summary>
	[SerializeField] RewardCreditData rewardCredit;

	[Header(" Recipe Goal Sprite ")]
	[SerializeField] Sprite m_RecipeSprite;

	[Header(" Ingredient Goal Sprite ")]
	[SerializeField] IngredientGoalSprites[] m_IngredientGoalSpritesDetails;

	[Header(" Ingredient pieces  Sprite ")]
	[SerializeField] IngredientGoalMaterials[] m_IngredientPiecesSpritesDetails;
	
	[Header(" Blocker Goal Sprite ")]
	[SerializeField] BlockerGoalSprites[] m_blockerGoalSprites;

	/// <summary>
	/// Chooses between the two inspector sprites: true gives the extra-gold sprite, false the
	/// extra-star sprite.
	/// </summary>
	public Sprite GetIAPSucessExtraCountSprites(bool isGold)
	{
		Sprite pSprite = null;
		if(isGold)
		{
			pSprite = m_IAPSucessExtraGoldSprite;
		}
		else
		{
			pSprite = m_IAPSucessExtraStarSprite;
		}
		return pSprite;
	}

	/// <summary>
	/// Maps the current subscription pack type to icon 0, 1 or 2. Any exception thrown while
	/// reading the subscription info or indexing the array is swallowed and element 0 is returned.
	/// Pack types missing from the switch also return element 0.
	/// </summary>
	public Sprite GetSubscriptionItemSprite()
	{
		Sprite pSprite = mSubscriptionIcons[0];
		try
		{
			// The pack type is read fresh from the subscription manager on every call, so the icon
			// follows the active subscription without any caching here.
			switch(RYSubscriptionManager.SharedInstance().CURRENT_SBCPTN_INFO.PACK_TYPE)
			{
			case SubscriptionPackType.eSmallPack:
				pSprite = mSubscriptionIcons[0];
				break;
			case SubscriptionPackType.eNormalPack:
				pSprite = mSubscriptionIcons[1];
				break;
			case SubscriptionPackType.eLagePack:
				pSprite = mSubscriptionIcons[2];
				break;
			}
		}
		catch
		{}
		return pSprite;
	}

	/// <summary>
	/// Uses the same switch as GetSubscriptionItemSprite but returns a tint. White is returned for
	/// unlisted pack types and when reading the pack type throws. Channels are floats in 0-1; for
	/// example, 0.08235294 is 21/255.
	/// </summary>
	public Color GetSubscriptionIconColor()
	{
		Color col = Color.white;
		try
		{
			switch(RYSubscriptionManager.SharedInstance().CURRENT_SBCPTN_INFO.PACK_TYPE)
			{
			case SubscriptionPackType.eSmallPack:
				col = new Color(0.39215687f, 1f, 0.18431373f, 1f);
				break;
			case SubscriptionPackType.eNormalPack:
				col = new Color(0.08235294f, 0.5803922f, 1f, 1f);
				break;
			case SubscriptionPackType.eLagePack:
				col = new Color(1f, 0f, 0f, 1f);
				break;
			}
		}
		catch
		{}
		return col;
	}
	
	/// <summary>
	/// Linear search: the first entry whose m_item matches wins, and null is returned when none
	/// does.
	/// </summary>
	public Sprite getSpriteForSpinReward(SpinRewards inSpinItem){
		
		Sprite pSprite = null;
		for (int i = 0; i < mSpinRewards.Length; i++) {
			if(mSpinRewards[i].m_item == inSpinItem)
			{
				pSprite = mSpinRewards[i].m_itemSprite;
				break;
			}
		}
		return pSprite;
	}
	
	/// <summary>
	/// Falls back to element 0's sprite when no entry matches, so the array must be non-empty. The
	/// first match found in the loop wins.
	/// </summary>
	public Sprite getSpriteForVirtualItem(VirtualPurchaseItems item) {
		
		Sprite pSprite = m_virtualItemDetails[0].m_itemSprite;
		for (int i = 0; i < m_virtualItemDetails.Length; i++) {
			if(m_virtualItemDetails[i].m_item == item)
			{
				pSprite = m_virtualItemDetails[i].m_itemSprite;
				break;
			}
		}
		return pSprite;
	}

	/// <summary>
	/// Fetches the booster table for the set through getBoosterDetailSprites and finds the entry
	/// for the booster. It then picks the image by ingredient type minus one, so type 2 reads
	/// m_boosterImage[1]. Returns null when the table has no entry for this booster.
	/// </summary>
	public Sprite getBoosterSprite(IngredientBoosters boost, IngredientsType type, IngredientSet inSet)
	{
		Sprite pSprite = null;
		BoosterDetail[] details = getBoosterDetailSprites(boost, type, inSet);
		for (int i = 0; i < details.Length; i++) {
			if(details[i].m_boosterType == boost)
			{
				pSprite = details[i].m_boosterImage[((int)type - 1)];
				break;
			}
		}
		return pSprite;
	}

	/// <summary>
	/// Compares the integer value of each entry's chef type with inChefId. The first match wins,
	/// and null is returned when none matches.
	/// </summary>
	public Sprite GetHintImage(int inChefId)
	{
		Sprite hSprite = null;
		for (int i = 0; i < mHintsImages.Length; i++) {
			if((int)mHintsImages[i].mChefType == inChefId)
			{
				hSprite =  mHintsImages[i].mSprite;
				break;
			}
		}
		return hSprite;
	}
	
	/// <summary>
	/// The first entry with a matching id wins. Otherwise element 0's sprite is returned, so an
	/// unknown variation still shows the first sprite instead of null.
	/// </summary>
	public Sprite getHiddenObjectSprite(HiddenObjectVariations vari) {
		
		Sprite pSprite = mHiddenObjectsSprites[0].m_sprite;
		for (int i = 0; i < mHiddenObjectsSprites.Length; i++) {
			
			if(mHiddenObjectsSprites[i].mId == vari)
			{
				pSprite = mHiddenObjectsSprites[i].m_sprite;
 				break;
			}
		}
		return pSprite;
	}
	/// <summary>
	/// Maps a journal task type to an asset base name without extension;
	/// getJournalTaskSpriteinGeneral appends ".png". Several task types share a name, for example
	/// both rat tasks and both chocolate monster tasks. Any unlisted type falls back to
	/// "Start_basics".
	/// </summary>
	public string getJournalTaskSpriteinGeneralPath(JournalTaskType inTaskType)
	{
		string imagePath = string.Empty;
		switch(inTaskType)
		{
		case Remy.JournalTaskType.eRustleUpDishes:
			imagePath = "rustle_up_dishes";
			break;
		case Remy.JournalTaskType.eCollectIngredients:
			imagePath = "chop_ingredients";
			break;
		case Remy.JournalTaskType.eGetCookies:
			imagePath = "wra_cookies"; 
			break;
		case Remy.JournalTaskType.eCatchYummies:
			imagePath = "catch_yummies";
			break;
		case Remy.JournalTaskType.eCollectStars:
			imagePath = "decorate_cake _stars";
			break;
		case Remy.JournalTaskType.eHatchEggs:
			imagePath = "hatch_eggs_poultry";
			break;
		case Remy.JournalTaskType.eCollectIcePops:
			imagePath ="popsicle_truck";
			break;
		case Remy.JournalTaskType.eCleanUpKitchen:
			imagePath = "clean_up_kitchen";
			break;
		case Remy.JournalTaskType.eTravelNewPlace:
			imagePath = "unlock_world";
			break;
		case Remy.JournalTaskType.eStartFantasticKitchen:
			imagePath = "fantastic_kitchen_opening";
			break;
		case Remy.JournalTaskType.eLearnCookingBasics:
			imagePath = "Start_basics";
			break;
		case Remy.JournalTaskType.eCupcakeTower:
			imagePath = "Complete_Cupcake_Tower";
			break;
		case Remy.JournalTaskType.eRemoveSpiders:
			imagePath = "Cobweb_clearance";
			break;
		case Remy.JournalTaskType.eCollectPumpkins:
			imagePath = "CollectPumpkins";
			break;
		case Remy.JournalTaskType.ePackChocolates:
			imagePath = "Pack_Chocolates";
			break;
		case Remy.JournalTaskType.eRemoveChocolateMonsters:
		case Remy.JournalTaskType.eMonsterIntroduction:
			imagePath = "Remove_Chocolate_Monster";
			break;
		case Remy.JournalTaskType.eCollectCrabs:
			imagePath = "Collect_Crabs";
			break;
		case Remy.JournalTaskType.eCollectBlueberryJam:
			imagePath = "Collect_Blueberry_Jam";
			break;
		case Remy.JournalTaskType.eCollectPizzaSlices:
			imagePath = "Colect_Pizza_Slices";
			break;
		case Remy.JournalTaskType.eFillGroceryBaskets:
			imagePath = "Grocery_Bag_Collection";
			break;
		case Remy.JournalTaskType.eRatControl:
		case Remy.JournalTaskType.eRatIntroduction:
			imagePath = "Rat_Control_Rescue";
			break;
		case Remy.JournalTaskType.eTomatoPlantIntro:
			imagePath = "Tomato_Plant_Intro";
			break;
		case Remy.JournalTaskType.eWobblyJellyCollection:
			imagePath = "Wobbly_Jelly_Collection";
			break;
		case Remy.JournalTaskType.eDonutsCollection:
			imagePath = "Donuts_Collection";
			break;
		case Remy.JournalTaskType.eMagicIngredientsIntro:
			imagePath = "Magic_Ingredients_Intro";
			break;
		case Remy.JournalTaskType.ePotalsIntro: 
			imagePath = "Portal_Cells";
			break;
		case Remy.JournalTaskType.eGroceryBagCollection:
			imagePath = "Grocery_Bag_Collection";
			break;
		case Remy.JournalTaskType.eCollectToaster:
			imagePath = "Collect_Bread";
			break;
		case Remy.JournalTaskType.eCollectPopcorn:
			imagePath = "Collect_Popcorn_Boxes";
			break;
		case Remy.JournalTaskType.ePopcornMachineIntro:
			imagePath = "Popcorn_Machine";
			break;
		case Remy.JournalTaskType.eBreadToasterIntro:
			imagePath = "Bread_Toaster";
			break;
		case Remy.JournalTaskType.eJamJarCollection:
			imagePath = "Jam_Jar";
			break;
		case Remy.JournalTaskType.eMussleCollection:
			imagePath = "Mussle";
			break;
		case Remy.JournalTaskType.eIcingFlower:
			imagePath = "Icing_Flower";
			break;
		case Remy.JournalTaskType.eCarrotCollection:
			imagePath = "Collect_Carrot";
			break;
		case Remy.JournalTaskType.eTableClothCollection:
			imagePath = "Table-Cloth";
			break;
		case Remy.JournalTaskType.eHoneyJar:
			imagePath = "honey";
			break;
		default:
			imagePath = "Start_basics";
			break;
		}
	
		return imagePath;

	}
	/// <summary>
	/// Gets the Journal Task specific Sprite
	/// </summary>
	/// <returns>The journal task sprite general.</returns>
	/// <param name="inTaskType">In task type.</param>
	public Sprite getJournalTaskSpriteinGeneral(JournalTaskType inTaskType)
	{
		Sprite sprite = null;

		// The bundle entry name is the base name plus ".png"; for example, eHatchEggs becomes
		// "hatch_eggs_poultry.png".
		string applebandleName = getJournalTaskSpriteinGeneralPath(inTaskType);		
		applebandleName += ".png";
		// The bundle manager returns a plain object. The as-cast below gives null for a missing
		// entry or a non-texture, and the method then returns null instead of creating a sprite.
		object resTexture =  RYAssetBundleManager.SharedInstance().getAssetFromAssetBundle(RemyAssetBundleType.eJournalAssetBundle,applebandleName);	
		
		Texture2D texture = resTexture as Texture2D;	

		if (texture != null ) 
		{
			// Builds a new Sprite covering the whole texture, with its pivot at the bottom-left
			// corner (Vector2.zero). Every call creates a fresh Sprite object over the same
			// texture.
			sprite = Sprite.Create(resTexture as Texture2D,new Rect(0.0f,0.0f,texture.width,texture.height),Vector2.zero);
		}
		
		return sprite;
	}


	/// <summary>
	/// Maps a chef type to the base name of its discovery image in the journal bundle. Unlisted
	/// chefs get "Start_basics".
	/// </summary>
	public string GetChefDiscoverSpritePath(ChefType inChefType)
	{
		string imagePath = string.Empty;

		switch (inChefType) {
		case Remy.ChefType.eBob:
			imagePath = "discover_chef_bob";
			break;
		case Remy.ChefType.eLeo:
			imagePath = "discover_chef_leo";
			break;
		case Remy.ChefType.eGrandMa:
			imagePath = "discover_chef_granny";
			break;
		case Remy.ChefType.eJake:
			imagePath = "discover_chef_joe";
			break;
		case Remy.ChefType.eBallet:
			imagePath = "discover_chef_bella";
			break;
		case Remy.ChefType.ePirate:
			imagePath = "discover_chef_pirate";
			break;
		case Remy.ChefType.ePainter:
			imagePath = "discover_chef_painter";
			break;
		case Remy.ChefType.eAmy:
			imagePath = "discover_chef_amy";
			break;
		case Remy.ChefType.eViking:
			imagePath = "discover_chef_viking";
			break;
		case Remy.ChefType.eLily:
			imagePath = "discover_chef_lily";
			break;
		case Remy.ChefType.eKhufu:
			imagePath = "discover_chef_kufu";
			break;
		case Remy.ChefType.eNinja:
			imagePath = "Afro_NinjaChef";
			break;
		case Remy.ChefType.eClown:
			imagePath = "Clown_Chef";
			break;
		case Remy.ChefType.eRockstar:
			imagePath = "EltonChops_RockstarChef";
			break;
		case Remy.ChefType.eMagician:
			imagePath = "Harry_MagicianChef";
			break;
		case Remy.ChefType.eTapDancer:
			imagePath = "Juan_TapdancerChef";
			break;
		case Remy.ChefType.eHula:
			imagePath = "Luana_Hula DancerChef";
			break;
		case Remy.ChefType.eWitch:
			imagePath = "Melinda_WitchChef";
			break;
		case Remy.ChefType.eCowBoy:
			imagePath = "Travis_CowboyChef";
			break;
		case Remy.ChefType.eMonk:
			imagePath = "Zoho_MonkChef";
			break;
		case Remy.ChefType.eSumowrestler:
			imagePath = "Eto_SumoChef";
			break;
		case Remy.ChefType.eKung_fu_master:
			imagePath = "Kungfu_chef";
			break;
		case Remy.ChefType.eFootballer:
			imagePath = "Footballer";
			break;
		case Remy.ChefType.eThaikon:
			imagePath = "Thaikon";
			break;
		case Remy.ChefType.eZombie:
			imagePath = "zombie";
			break;
		case Remy.ChefType.eElf:
			imagePath = "elf";
			break;
		default:
			imagePath = "Start_basics";
			break;
		}
		return imagePath;	
	}

	/// <summary>
	/// Uses the same load pattern as getJournalTaskSpriteinGeneral: base name plus ".png", looked
	/// up in the journal asset bundle, then turned into a full-texture sprite. Returns null if the
	/// entry is not a Texture2D.
	/// </summary>
	public Sprite getChefDiscoverSprite(ChefType inChefType)
	{
		Sprite sprite = null;
		
		string applebandleName = GetChefDiscoverSpritePath(inChefType);		
		applebandleName += ".png";
		object resTexture =  RYAssetBundleManager.SharedInstance().getAssetFromAssetBundle(RemyAssetBundleType.eJournalAssetBundle,applebandleName);	

		Texture2D texture = resTexture as Texture2D;	
		
		if (texture != null ) 
		{
			sprite = Sprite.Create(resTexture as Texture2D,new Rect(0.0f,0.0f,texture.width,texture.height),Vector2.zero);
		}
		
		return sprite;
		
	}

	/// <summary>
	/// Only two chef types have upgrade images. Every other chef maps to "Start_basics".
	/// </summary>
	public string getChefUpgradeSpritePath(ChefType inChefType)
	{
		string imagePath = string.Empty;
		
		switch (inChefType) {
		case Remy.ChefType.eBob:
			imagePath = "upgrade_chefs_bob";
			break;
		case Remy.ChefType.eLeo:
			imagePath = "upgrade_chefs_leo";
			break;
		default:
			imagePath = "Start_basics";
			break;
		}
		return imagePath;
	}
	
	/// <summary>
	/// Loads the upgrade image from the journal bundle the same way as getChefDiscoverSprite, and
	/// returns null when no texture is found.
	/// </summary>
	public Sprite getChefUpgradeSprite(ChefType inChefType)
	{
		Sprite sprite = null;
		
		string applebandleName = getChefUpgradeSpritePath(inChefType);		
		applebandleName += ".png";
		object resTexture =  RYAssetBundleManager.SharedInstance().getAssetFromAssetBundle(RemyAssetBundleType.eJournalAssetBundle,applebandleName);	

		Texture2D texture = resTexture as Texture2D;	
		
		if (texture != null ) 
		{
			sprite = Sprite.Create(resTexture as Texture2D,new Rect(0.0f,0.0f,texture.width,texture.height),Vector2.zero);
		}
		
		return sprite;		
	}

	/// <summary>
	/// Resolves the world image name for an exact unlock level through getWorldUnlockSpritePath and
	/// loads it from the journal bundle. Returns null when the entry is missing.
	/// </summary>
	public Sprite getWorldUnlockSprite(int inWorldUnlockLevel)
	{
		Sprite sprite = null;
		
		string applebandleName = getWorldUnlockSpritePath(inWorldUnlockLevel);		
		applebandleName += ".png";
		object resTexture =  RYAssetBundleManager.SharedInstance().getAssetFromAssetBundle(RemyAssetBundleType.eJournalAssetBundle,applebandleName);	
		
		Texture2D texture = resTexture as Texture2D;	
		
		if (texture != null ) 
		{
			sprite = Sprite.Create(resTexture as Texture2D,new Rect(0.0f,0.0f,texture.width,texture.height),Vector2.zero);
		}
		
		return sprite;		
	}

	/// <summary>
	/// Finds the level's position in availableWorlds and reads the configured display order at that
	/// position, then switches on the result. For example, level 41 sits at index 2, so the image
	/// depends on displayOrder[2]; if that entry is 3 the name is "Barcelona_Enchanting_World". A
	/// level not in the list, or a position past the end of displayOrder, leaves worldPosition at
	/// -1 and takes the default.
	/// </summary>
	public string getWorldUnlockSpritePath(int inWorldUnlockLevel)
	{
		string imagePath = string.Empty;
		
		List<int> displayOrder = RYConfigManager.SharedInstance().getCitiesDisplayOrder();
		// Exact unlock levels, one every 20 levels starting at 1. Only these exact values map to a
		// world; for example, IndexOf gives -1 for level 42.
		List<int> availableWorlds = new List<int>() {1,21,41,61,81,101,121,141,161,181,201,221,241,261,281,301,321,341,361,381,401,421,441,461,481,501,521,541,561,581,601,621};
		int index = availableWorlds.IndexOf(inWorldUnlockLevel);
		int worldPosition = -1;
		
		// Guards both ends: IndexOf returns -1 for unknown levels, and the configured order may be
		// shorter than availableWorlds.
		if(index >= 0 && index < displayOrder.Count)
		{
			worldPosition = displayOrder[index];		
		}
		
		switch (worldPosition) {
		case 1:
			imagePath = "Egypt_Mysterious_Pyramids";
			break;
		case 2:
			imagePath = "European_Countryside_Charming_Countryside";
			break;
		case 3:
			imagePath = "Barcelona_Enchanting_World";
			break;
		case 4:
			imagePath = "Mexico_Mexican_Fiesta" ;
			break;
		case 5:
			imagePath = "China_Asian_Delight" ;
			break;
		case 6:
			imagePath = "Hawaii_Tropical_Paradise";
			break;
		case 7:
			imagePath = "Carnival_Magical_Carnival";
			break;
		case 8:
			imagePath = "Japan_Land_of_the_Rising_Sun";
			break;
		case 9:
			imagePath = "Brazil_Country_of_Football";
			break;
		case 10:
			imagePath = "India_Incredible_Flavours";
			break;
		case 11:
			imagePath = "Snowy_map";
			break;
		case 12:
			imagePath = "Thailand_map";
			break;
		case 13:
			imagePath = "Jungle_map";
			break;
		case 14:
			imagePath = "Tribal_map";
			break;
		case 15:
			imagePath = "lava";
			break;
		case 16:
			imagePath = "Turky";
			break;
		case 17:
			imagePath = "modern_japan";
			break;
		case 18:
			imagePath = "Russia";
			break;
		case 19:
			imagePath = "londen";
			break;
		case 20:
			imagePath = "Dubai";
			break;
		case 21:
			imagePath = "Australia";
			break;
		case 22:
			imagePath = "Peru";
			break;
		case 23:
			imagePath = "Traditional Japan";
			break;
		case 24:
			imagePath = "Semi-Forest";
			break;
		case 25:
			imagePath = "Valley";
			break;
		case 26:
			imagePath = "South_india";
			break;
		case 27:
			imagePath = "Hill_side";
			break;
		case 28:
			imagePath = "African-safari";
			break;
		case 29:
			imagePath = "Mexican-Market-icons";
			break;
		case 30:
			imagePath = "Madrid";
			break;
		default:
			imagePath = "Barcelona_Enchanting_World";
			break;
		}
		
		return imagePath;		
	}


	/// <summary>
	/// Scans recipe ids in order and stops at the first id that has a known image. An unknown id
	/// sets "Start_basics" but the scan continues, so [999, 104] and [104, 999] both yield
	/// "mushroom_soup", while [999] alone yields "Start_basics". An empty list leaves the result as
	/// initialised.
	/// </summary>
	public string GetCookNewRecipeSpritePath(List<int> inRecipeId)
	{
		string imagePath = string.Empty;
		
		for(int i = 0; i < inRecipeId.Count; i++)
		{
			switch (inRecipeId[i]) {		
			case 101: // tomato soup
				imagePath = "tomato_soup";
				// Setting i to the list count makes the for condition false after this pass. This
				// ends the loop itself, not just the switch, so later ids cannot overwrite the
				// match.
				i = inRecipeId.Count;
				break;
			case 104: // mushroom soup
				imagePath = "mushroom_soup";
				i = inRecipeId.Count; 
				break;
			case 201:
				imagePath = "fried_chicken";
				i = inRecipeId.Count; 
				break;
			case 301:
				imagePath = "beef_thigh";
				i = inRecipeId.Count;
				break;
			case 801:
				imagePath = "apple_pie";
				i = inRecipeId.Count;
				break;
			case 1001:
			case 1002:
				imagePath = "shake_juice";
				i = inRecipeId.Count;
				break;
			case 1101:
				imagePath = "egg_tart";
				i = inRecipeId.Count;
				break;
				
			case 701:
				imagePath = "ginger_bread_men";
				i = inRecipeId.Count; 
				break;
			case 707:
				imagePath = "pepperoni_pizza";
				i = inRecipeId.Count; 
				break;
			case 602:
				imagePath = "shrimp_grill";
				i = inRecipeId.Count;
				break;
			case 1006:
				imagePath = "pineapple_grill";
				i = inRecipeId.Count;
				break;
			
			
			case 403:
				imagePath = "egyptian_falafel";
				i = inRecipeId.Count; 
				break;
			case 1300:
				imagePath = "roll_sushi";
				i = inRecipeId.Count; 
				break;
			case 1400:
				imagePath = "Steamy_Momos";
				i = inRecipeId.Count;
				break;
				
			case 804:
				imagePath = "Fruit_Cake";
				i = inRecipeId.Count;
				break;
			case 1005:
				imagePath = "Mango_Shake";
				i = inRecipeId.Count;
				break;
			case 1600:
				imagePath = "Chadango_Magician";
				i = inRecipeId.Count;
				break;
			case 1501:
				imagePath = "Hot_Cross_Chicken_Ninja";
				i = inRecipeId.Count;
				break;
			case 1004:
				imagePath = "Kiwi_Juice_Cowboy";
				i = inRecipeId.Count;
				break;
			case 1601:
				imagePath = "Ramen_Noodles_Monk";
				i = inRecipeId.Count;
				break;
			case 1402:
				imagePath = "Rice_Noodle_Rolls_Sumo";
				i = inRecipeId.Count;
				break;
			case 807:
				imagePath = "Twisted_Pasta_Witch";
				i = inRecipeId.Count;
				break;
				
			case 1701:
				imagePath = "Brazilian_Cheese_Breads";
				i = inRecipeId.Count;
				break;
			case 1805:
				imagePath = "Biriyani";
				i = inRecipeId.Count;
				break;
			case 1902:
				imagePath = "Snow_Cake" ;
				i = inRecipeId.Count;
				break;
			case 2003:
				imagePath = "Tom_Kha_Kai";
				i = inRecipeId.Count;
				break;
			case 2101:
				imagePath = "Bamboo_Chicken" ;
				i = inRecipeId.Count;
				break;
			case 2201:
				imagePath = "Leaf_Wrapped_Fish";
				i = inRecipeId.Count;
				break;
			case 2202:
				imagePath = "Tribal_Salad";
				i = inRecipeId.Count;
				break;

			case 2301:
				imagePath = "Sizzling_Brownies";
				i = inRecipeId.Count;
				break;
			case 2304:
				imagePath = "Molten_Lava_Chocolate_Cakes";
				i = inRecipeId.Count;
				break;
			case 202:
				imagePath = "French_Fries";
				i = inRecipeId.Count;
				break;
			case 2401:
				imagePath = "baklva";
				i = inRecipeId.Count;
				break;
			case 2402:
				imagePath = "borek";
				i = inRecipeId.Count;
				break;
			case 2404:
				imagePath = "Pide";
				i = inRecipeId.Count;
				break;
			case 2502:
				imagePath = "Borscht_Red_soup";
				i = inRecipeId.Count;
				break;
			case 2501:
				imagePath = "Golubtsy";
				i = inRecipeId.Count;
				break;
			case 2503:
				imagePath = "Medovik_Honey_Cake";
				i = inRecipeId.Count;
				break;
			case 2602:
				imagePath = "English_Breakfast";
				i = inRecipeId.Count;
				break;
			case 2603:
				imagePath = "Scotch_Egg";
				i = inRecipeId.Count;
				break;
			case 2601:
				imagePath = "Fish_and_Chips";
				i = inRecipeId.Count;
				break;
			case 2701:
				imagePath = "shawarma";
				i = inRecipeId.Count;
				break;
			case 2702:
				imagePath = "Fish_Machboos";
				i = inRecipeId.Count;
				break;
			case 2703:
				imagePath = "Esh_Asarya";
				i = inRecipeId.Count;
				break;
			case 2801:
				imagePath = "Hamburger";
				i = inRecipeId.Count;
				break;
			case 2802:
				imagePath = "meet_pai";
				i = inRecipeId.Count;
				break;
			case 2803:
				imagePath = "Pavlova";
				i = inRecipeId.Count;
				break;
			case 2901:
				imagePath = "Rocoto_Relleno";
				i = inRecipeId.Count;
				break;
			case 2104:
				imagePath = "Vietnamese_Sticky_Rice";
				i = inRecipeId.Count;
				break;
			case 3001:
				imagePath = "Okonomiyaki";
				i = inRecipeId.Count;
				break;
				
			default:
                imagePath = "Start_basics";
				break;
			}
		}
		return imagePath;
	}
	/// <summary>
	/// Loads the image named by GetCookNewRecipeSpritePath from the journal bundle and wraps it in
	/// a full-texture sprite, or returns null if no Texture2D is found.
	/// </summary>
	public Sprite getCookNewRecipeSprite(List<int> inRecipeId, JournalTaskType taskType)
	{
		Sprite sprite = null;
		
		string applebandleName = GetCookNewRecipeSpritePath(inRecipeId);		
		applebandleName += ".png";
		object resTexture =  RYAssetBundleManager.SharedInstance().getAssetFromAssetBundle(RemyAssetBundleType.eJournalAssetBundle,applebandleName);	

		Texture2D texture = resTexture as Texture2D;	
		
		if (texture != null ) 
		{
			sprite = Sprite.Create(resTexture as Texture2D,new Rect(0.0f,0.0f,texture.width,texture.height),Vector2.zero);
		}
		
		return sprite;		
	}
	
	/// <summary>
	/// Maps a feature-callout id to a "{0}.png" name in the journal bundle. Ids 16 and 17, and any
	/// other unlisted id, use "Start_basics.png". Returns null when the entry is not a Texture2D.
	/// </summary>
	public Sprite GetFeatureCalloutSprite(int id)
	{
		
		Sprite sprite = null;
		string applebandleName = "{0}.png";
		string spritePath = string.Empty;
		switch (id) {
		case 1:
			spritePath = string.Format(applebandleName, "popsicle_truck");
			break;
		case 2:
			spritePath = string.Format(applebandleName, "french_friesman");
			break;
		case 3:
			spritePath = string.Format(applebandleName, "Donut");
			break;
		case 4:
			spritePath = string.Format(applebandleName, "Fungus");
			break;
		case 5:
			spritePath = string.Format(applebandleName, "Cone_Girl");
			break;
		case 6:
			spritePath = string.Format(applebandleName, "Rat_Control_Rescue");
			break;
		case 7:
			spritePath = string.Format(applebandleName, "Complete_Cupcake_Tower");
			break;
		case 8:
			spritePath = string.Format(applebandleName, "Cobweb_clearance");
			break;
		case 9:
			spritePath = string.Format(applebandleName, "CollectPumpkins");
			break;
		case 10:
			spritePath = string.Format(applebandleName, "Pack_Chocolates");
			break;
		case 11:
			spritePath = string.Format(applebandleName, "Remove_Chocolate_Monster"); 
			break;
		case 12:
			spritePath = string.Format(applebandleName, "Collect_Crabs");
			break;
		case 13:
			spritePath = string.Format(applebandleName, "Collect_Blueberry_Jam");
			break;
		case 14:
			spritePath = string.Format(applebandleName, "Collect_Pizza_Slices");
			break;
		case 15:
			spritePath = string.Format(applebandleName, "Portal_Cells");
			break;
		case 18:
			spritePath = string.Format(applebandleName, "generic_special_event_icon");
			break;
		case 19:
    		spritePath = string.Format(applebandleName, "Tomato_Plant_Intro");
			break;	
		case 20:
			spritePath = string.Format(applebandleName, "Grocery_Bag_Collection");
			break;
		case 21:
			spritePath = string.Format(applebandleName, "Wobbly_Jelly_Collection");
			break;
		case 22:
			spritePath = string.Format(applebandleName, "Magic_Ingredients_Intro");
			break;
		case 23:
			spritePath = string.Format(applebandleName, "Bread_Toaster");
			break;
		case 24:
			spritePath = string.Format(applebandleName, "Jam_Jar");
			break;
		case 25:
			spritePath = string.Format(applebandleName, "Popcorn_Machine"); 
			break;
		case 26:
			spritePath = string.Format(applebandleName, "Mussle");
			break;
		case 27:
			spritePath = string.Format(applebandleName, "Icing_Flower");
			break;
		case 28:
			spritePath = string.Format(applebandleName, "Collect_Carrot");
			break;
		case 29:
			spritePath = string.Format(applebandleName, "Table-Cloth");
			break;
		default:
			spritePath = string.Format(applebandleName, "Start_basics");
			break;

		}
		
		object resTexture =  RYAssetBundleManager.SharedInstance().getAssetFromAssetBundle(RemyAssetBundleType.eJournalAssetBundle,spritePath);	

		Texture2D texture = resTexture as Texture2D;	

		if (texture != null ) 
		{
			sprite = Sprite.Create(resTexture as Texture2D,new Rect(0.0f,0.0f,texture.width,texture.height),Vector2.zero);
		}

		return sprite;	
	}
	
	/// <summary>
	/// Picks the world image by the 20-level band that contains levelNumber, not by an exact match.
	/// For example, level 57 falls in the band starting at 41 and gets
	/// "Egypt_Mysterious_Pyramids.png", and any level from 581 up gets "Madrid.png". These bands
	/// are fixed and do not consult the configured display order that getWorldUnlockSpritePath
	/// uses.
	/// </summary>
	public Sprite GetWorldUnlockForFeatureCallout(int levelNumber)
	{
		Sprite sprite = null;
		string spritePath = string.Empty;
		string applebandleName = "{0}.png";
		List<int> emptyArea = new List<int>() {1, 21, 41, 61, 81, 101, 121, 141, 161, 181, 201, 221, 241, 261, 281, 301, 321, 341, 361, 381, 401, 421, 441, 461, 481, 501, 521, 541, 561, 581};
		for (int j = 0; j < emptyArea.Count; j++) {
			// A band covers emptyArea[j] up to but not including emptyArea[j + 1]; the last band
			// has no upper bound. Levels below 1 match no band, and spritePath stays as
			// initialised.
			if(levelNumber >= emptyArea[j] && (j + 1 >= emptyArea.Count || levelNumber < emptyArea[j + 1]))
			{
				switch (emptyArea[j]) {
				case 1:
					spritePath = string.Format(applebandleName, "Barcelona_Enchanting_World");
					break;
				case 21:
					spritePath = string.Format(applebandleName, "European_Countryside_Charming_Countryside");
					break;
				case 41:
					spritePath = string.Format(applebandleName, "Egypt_Mysterious_Pyramids");
					break;
				case 61:
					spritePath = string.Format(applebandleName, "China_Asian_Delight");
					break;
				case 81:
					spritePath = string.Format(applebandleName, "Carnival_Magical_Carnival");
					break;
				case 101:
					spritePath = string.Format(applebandleName, "Hawaii_Tropical_Paradise");
					break;
				case 121:
					spritePath = string.Format(applebandleName, "Japan_Land_of_the_Rising_Sun");
					break;
				case 141:
					spritePath = string.Format(applebandleName, "Mexico_Mexican_Fiesta");
					break;
				case 161:
					spritePath = string.Format(applebandleName, "Brazil_Country_of_Football");
					break;
				case 181:
					spritePath = string.Format(applebandleName, "India_Incredible_Flavours");
					break;
				case 201:
					spritePath = string.Format(applebandleName, "Snowy_map");
					break;
				case 221:
					spritePath = string.Format(applebandleName, "Thailand_map");
					break;
				case 241:
					spritePath = string.Format(applebandleName, "Jungle_map");
					break;
				case 261:
					spritePath = string.Format(applebandleName, "Tribal_map");
					break;
				case 281:
					spritePath = string.Format(applebandleName, "lava");
					break;
				case 301:
					spritePath = string.Format(applebandleName, "Turky");
					break;
				case 321:
					spritePath = string.Format(applebandleName, "modern_japan");
					break;
				case 341:
					spritePath = string.Format(applebandleName, "Russia");
					break;
				case 361:
					spritePath = string.Format(applebandleName, "londen");
					break;
				case 381:
					spritePath = string.Format(applebandleName, "Dubai");
					break;
				case 401:
					spritePath = string.Format(applebandleName, "Australia");
					break;
				case 421:
					spritePath =string.Format(applebandleName, "Peru");
					break;
				case 441:
					spritePath = string.Format(applebandleName, "Traditional Japan");
					break;
				case 461:
					spritePath = string.Format(applebandleName, "Semi-Forest");
					break;
				case 481:
					spritePath = string.Format(applebandleName, "Valley");
					break;
				case 501:
					spritePath = string.Format(applebandleName, "South_india");
					break;
				case 521:
					spritePath = string.Format(applebandleName, "Hill_side");
					break;
				case 541:
					spritePath = string.Format(applebandleName, "African-safari");
					break;
				case 561:
					spritePath = string.Format(applebandleName, "Mexican-Market-icons");
					break;
				case 581:
					spritePath = string.Format(applebandleName, "Madrid");
					break;
				default:
					spritePath = string.Format(applebandleName, "unlock_world");
					break;
				}
			}
		}
		object resTexture =  RYAssetBundleManager.SharedInstance().getAssetFromAssetBundle(RemyAssetBundleType.eJournalAssetBundle,spritePath);	
	
		Texture2D texture = resTexture as Texture2D;	

		if (texture != null ) 
		{
			sprite = Sprite.Create(resTexture as Texture2D,new Rect(0.0f,0.0f,texture.width,texture.height),Vector2.zero);
		}

	
		return sprite;
	}

	/// <summary>
	/// Returns the special-event header when a special-event screen is active or the caller forces
	/// it. The header is loaded from Resources on first need and cached until
	/// UnloadSpecialEventAssets clears it.
	/// </summary>
	public Sprite GetUITitlePanlelSprite(bool forceSpecialEventSprite = false)
	{
		Sprite pSprite = null;
		if(RYSpecialEventManager.SharedInstance().IS_SPECIAL_EVENT_SCREEN || forceSpecialEventSprite)
		{
			if(m_titleSpriteSpecialEvent == null)
			{
				// Lazy load: only the first special-event request pays for Resources.Load, and
				// later calls reuse the field.
				m_titleSpriteSpecialEvent = Resources.Load<Sprite>("Sprites/SpecialEventUI/Header");
			}
			pSprite = m_titleSpriteSpecialEvent;
		}
		else
		{
			pSprite = m_titleSpriteNormal;
		}
		return pSprite;
	}

	/// <summary>
	/// Same pattern as GetUITitlePanlelSprite, for the dialogue background: the special-event
	/// version is lazily loaded and the normal one comes from the inspector.
	/// </summary>
	public Sprite GetUIBGPanelSprite(bool forceSpecialEventSprite = false)
	{
		Sprite pSprite = null;
		if(RYSpecialEventManager.SharedInstance().IS_SPECIAL_EVENT_SCREEN || forceSpecialEventSprite)
		{
			if(m_BGSpriteSpecialEvent == null)
			{
				m_BGSpriteSpecialEvent = Resources.Load<Sprite>("Sprites/SpecialEventUI/DialogueBG");
			}
			pSprite = m_BGSpriteSpecialEvent;
		}
		else
		{
			pSprite = m_BGSpriteNormal;
		}
		return pSprite;
	}

	/// <summary>
	/// Like GetUIBGPanelSprite but without a force flag, so only the special-event screen state
	/// decides which IAP cell panel is returned.
	/// </summary>
	public Sprite GetIAPCellPanelSprite()
	{
		Sprite pSprite = null;
		if(RYSpecialEventManager.SharedInstance().IS_SPECIAL_EVENT_SCREEN)
		{
			if(m_iapCellPanelSpecialEvent == null)
			{
				m_iapCellPanelSpecialEvent = Resources.Load<Sprite>("Sprites/SpecialEventUI/iap_panel");
			}
			pSprite = m_iapCellPanelSpecialEvent;
		}
		else
		{
			pSprite = m_iapCellPanel;
		}
		return pSprite;
	}

	/// <summary>
	/// Both description panels come from the inspector, so this getter needs no lazy load, and
	/// UnloadSpecialEventAssets does not affect it.
	/// </summary>
	public Sprite GetDescriptionPanelSprite()
	{
		Sprite pSprite = null;
		if(RYSpecialEventManager.SharedInstance().IS_SPECIAL_EVENT_SCREEN)
		{
			pSprite = m_DescriptionPanelSpecialEvent;
		}
		else
		{
			pSprite = m_DescriptionPanel;
		}
		return pSprite;
	}

	/// <summary>
	/// Drops the three lazily loaded special-event sprites so that the next getter call reloads
	/// them; the inspector-assigned description panel is kept. This only clears references and does
	/// not unload assets by itself.
	/// </summary>
	public void UnloadSpecialEventAssets()
	{
		m_titleSpriteSpecialEvent = null;
		m_BGSpriteSpecialEvent = null;
		m_iapCellPanelSpecialEvent = null;
	}

	/// <summary>
	/// Returns the shared scene particle system for the key, not a copy. A value outside the enum
	/// gives null.
	/// </summary>
	public ParticleSystem GetParticles(Particles inType)
	{
		ParticleSystem pParticle = null;
		switch(inType)
		{
		case Particles.ePopOut:
			pParticle = mParticleSystems.mPopOut;
			break;
		case Particles.eSpiral:
			pParticle = mParticleSystems.mSpiral;
			break;
		case Particles.eGoldenSparkles:
			pParticle = mParticleSystems.mGoldSparkles;
			break;
		case Particles.eRing:
			pParticle = mParticleSystems.mRingParticle;
			break;
		case Particles.eRotatingBurst:
			pParticle = mParticleSystems.mRotatingBurst;
			break;
		case Particles.eUpgardeBurst:
			pParticle = mParticleSystems.mUpgradeBurst;
			break;
		}
		return pParticle;
	}

	/// <summary>
	/// Most normal themes and Halloween share one pink tint parsed from hex. eNormalRed reuses the
	/// grid background color, which itself depends on the special-event state. Desert and grass
	/// have fixed float colors, and anything else is white.
	/// </summary>
	public Color getMovesPanelColor(GridColor colorGrid)
	{
		Color col = Color.white;
		switch(colorGrid)
		{
		case GridColor.eNormalBlue:
		case GridColor.eNormalYellow:
		case GridColor.eNormalGreen:
		case GridColor.eNormalPurple:
		case GridColor.eHalloweenOrange:
			// HexToColor parses "FD959DFF" as r 253, g 149, b 157, a 255, each divided by 255.
			col = HexToColor("FD959DFF");
			break;
		case GridColor.eNormalRed:
			col = getGridBackgroundSpriteColor(colorGrid);
			break;
		case GridColor.eDesertLandBrown:
			col = new Color(0.6117647f, 0.5019608f, 0.28235295f, 1f);
			break;
		case GridColor.eGrassLandGreen:
			col = new Color(0.40784314f, 0.5019608f, 0.24313726f, 1f);
			break;
		default:
			col = Color.white;
			break;
		}
		return col;
	}
	
	[SerializeField] RYRayEffect m_RayEffect;
	
	/// <summary>
	/// Registers this component as the shared instance. Callers that use SharedInstance before this
	/// runs get null.
	/// </summary>
	public void Awake()
	{
		m_manger = this;
	}

	public static RYCellDisplayManager SharedInstance(){
		return m_manger;
	}
	
	/// <summary>
	/// Only normal cells get an ingredient prefix, so other cell types return just "flying". A
	/// normal cell whose index is 1 gives "red_flying".
	/// </summary>
	public string getIngridientFlyingAnimationName(RYCell cell)
	{
		string animName = string.Empty;
		if(cell.CELL_TYPE == CellTypes.eNormal)
		{
			animName = m_IngridientTypeName[(int)cell.CELL_INDEX];
		}
		
		animName = animName + "flying";
		
		return animName;
	}

	/// <summary>
	/// Uses the type's prefix whatever kind of cell it is. Type 0 gives plain "flying" because its
	/// prefix is empty.
	/// </summary>
	public string getIngridientFlyingAnimationName(IngredientsType cell)
	{
		string animName = string.Empty;
		
		animName = m_IngridientTypeName[(int)cell];
		
		animName = animName + "flying";

		
		return animName;
	}

	[SerializeField] SkeletonDataAsset m_BoxSpineAsset;

	/// <summary>
	/// Loads the basket skeleton from Resources when the inspector reference is empty or
	/// clearGridSpines has set it to null; later calls reuse the field.
	/// </summary>
	public SkeletonDataAsset getBoxSpineData()
	{
		if(m_BoxSpineAsset == null)
		{
			
			string animationSkeletonDataName = "GridItems/baskets_SkeletonData";
			m_BoxSpineAsset = Resources.Load(animationSkeletonDataName) as SkeletonDataAsset;
		}	
		return m_BoxSpineAsset;
	}

	[SerializeField] SkeletonDataAsset m_uiSocialGiftSpineAsset;

	public SkeletonDataAsset GetUISocialGiftSpineData()
	{
		return m_uiSocialGiftSpineAsset;
	}

	[SerializeField] SkeletonDataAsset m_uiSocialLoginSpineAsset;

	public SkeletonDataAsset GetUISocialLoginSpineData()
	{
		return m_uiSocialLoginSpineAsset;
	}
	[SerializeField] SkeletonDataAsset m_uiSpecialOfferBOBSpineAsset;
	[SerializeField] SkeletonDataAsset m_uiSpecialOfferMelonSpineAsset;

	public SkeletonDataAsset GetUISpecialOfferBOBSpineData()
	{
		return m_uiSpecialOfferBOBSpineAsset;
	}	
	public SkeletonDataAsset GetUISpecialOfferMelonSpineData()
	{
		return m_uiSpecialOfferMelonSpineAsset;
	}
	
	[SerializeField] SkeletonDataAsset m_UIBobSpineAsset;
	public SkeletonDataAsset getUIBobSpineData()
	{
		return m_UIBobSpineAsset;
	}
	
	/// <summary>
	/// Thin wrappers over the lazy Resources loaders further down, so callers get the cached
	/// skeleton without caring about loading.
	/// </summary>
	public SkeletonDataAsset getStickSkeletonData()
	{
		return getStickSkeletonDataFromResource();
	}
	public SkeletonDataAsset getNapkinSkeletonData()
	{
		return getNapkinSkeletonDataFromResource();
	}

	/// <summary>
	/// Appends a two-digit suffix per box tier; for example, eRareChefBox gives "basket_02". An
	/// unlisted box type returns just "basket_".
	/// </summary>
	public string GetBoxSkinName(ChefBoxes boxType)
	{
		string skinName = "basket_";
		switch(boxType)
		{
		case ChefBoxes.eCommonChefBox:
			skinName += "01";
			break;
		case ChefBoxes.eRareChefBox:
			skinName += "02";
			break;
		case ChefBoxes.eExquisiteChefBox:
			skinName += "03";
			break;
		}
		return skinName;
	}

	/// <summary>
	/// Star-cell skeleton, which getSkeletonDataForCellFromResource returns directly for eStar
	/// instead of caching per set.
	/// </summary>
	[SerializeField]SkeletonDataAsset mStarSpine;
	/// <summary>
	/// Hidden-object sprites. getHiddenObjectSprite() reloads each from Resources whenever it is
	/// null, including after clearGridSpines has cleared it.
	/// </summary>
	[SerializeField] Sprite mMarshamallowSpite;
	[SerializeField] Sprite mCandySpite;

	/// <summary>
	/// The two booster sprite getters index these arrays by ingredient type minus one and fall back
	/// to element 0.
	/// </summary>
	public Sprite[] mHorizontalBoosterIndiviualSprite;
	public Sprite[] mDiagonalBoosterIndiviualSprite;

	/// <summary>
	/// Returns the goal sprite array for the set, or element 0's array when no entry matches. The
	/// details array must be non-empty.
	/// </summary>
	Sprite[] getGoalSpriteForIngredientSet(IngredientSet inSet)
	{
		Sprite[] pFillSprites = m_IngredientGoalSpritesDetails[0].m_sprites;
		for (int i = 0; i < m_IngredientGoalSpritesDetails.Length; i++) {
			if(m_IngredientGoalSpritesDetails[i].ingredientSet == inSet)
			{
				 pFillSprites = m_IngredientGoalSpritesDetails[i].m_sprites;
				break;
			}
		}
		return pFillSprites;
	}

	/// <summary>
	/// Same lookup as getGoalSpriteForIngredientSet, over piece materials instead of sprites.
	/// </summary>
	Material[] getIngredientPiecesForIngredientSet(IngredientSet inSet)
	{
		Material[] pFillSprites = m_IngredientPiecesSpritesDetails[0].m_sprites;
		for (int i = 0; i < m_IngredientPiecesSpritesDetails.Length; i++) 
		{
			if(m_IngredientPiecesSpritesDetails[i].ingredientSet == inSet)
			{
				 pFillSprites = m_IngredientPiecesSpritesDetails[i].m_sprites;
				break;
			}
		}
		return pFillSprites;
	}
	
	/// <summary>
	/// Goal subtypes are 1-based, so subType 1 picks element 0. Out-of-range subtypes throw inside
	/// the try, log a warning and return null.
	/// </summary>
	public Material getIngredientPiecesSprites(int subType,IngredientSet inset)
	{
		Material pSprite = null;
		Material[] pFillSprites = getIngredientPiecesForIngredientSet(inset);
		
		try
		{
			pSprite = pFillSprites[subType - 1];
		}
		catch
		{
			RYUtilities.LogWarning(" OUT OF RANGE ");	
		}
		return pSprite;
	}
	
	/// <summary>
	/// Returns the hat-star sprite whatever the subtype and set.
	/// </summary>
	public Sprite getIngredientBoosterPiecesSprites(int subType,IngredientSet inset)
	{
		return m_hatStars;
	}
	
	/// <summary>
	/// Starts from the recipe sprite and replaces it according to goal type. Ingredient goals split
	/// three ways: item types use mItemsInfo, eItem depends on the grid's gingy type, and other
	/// ingredients read the set's array at subType minus one. Indexing failures are swallowed and
	/// leave the recipe sprite. getSpriteForCollectible can return null, which then replaces the
	/// recipe sprite.
	/// </summary>
	public Sprite getGoalSprites(GoalType type,int subType,IngredientSet inset)
	{
		Sprite pSprite = m_RecipeSprite;
		Sprite[] pFillSprites = getGoalSpriteForIngredientSet(inset);
		if(type == GoalType.eRecipe)
		{
		// Handle Recipe In Diiferent Method ;
		}
		else if(type == GoalType.eIngredients)
		{
			 IngredientsType pType = (IngredientsType)subType;
			// Local list holding the same five item types as mItemsTypes.
			List<IngredientsType> pItemType = new List<IngredientsType>();
			pItemType.Add(IngredientsType.eHumptyDumpty);
			pItemType.Add(IngredientsType.eGummyBear);
			pItemType.Add(IngredientsType.eFrenchFries);
			pItemType.Add(IngredientsType.eDonut);
			pItemType.Add(IngredientsType.eConeGirl);
			if(pItemType.Contains(pType))
			{
				for(int i = 0; i < mItemsInfo.Length; ++i)
				{
					if(mItemsInfo[i].m_type == pType)
					{
						pSprite = mItemsInfo[i].m_sprite;
						break;
					}
				}
			}
			else if(pType == IngredientsType.eItem)
			{
				int iGingyType = RYGridConfigManger.Instance().GetGingyType();
				// Gingy types 0 and 1 both select the Android chef sprite; any other value selects
				// the Gingy sprite.
				if(iGingyType == 0)
				{
					pSprite = m_AndroidChefSprite;
				}
				else if(iGingyType == 1)
				{
					pSprite = m_AndroidChefSprite;
				}
				else
				{
					pSprite = m_GingyChefSprite;
				}
			}
			else
			{
				try
				{
					// Subtypes are 1-based: subType 3 reads element 2. A subtype of 0, or one past
					// the array end, throws, and the empty catch keeps the recipe sprite.
					pSprite = pFillSprites[subType - 1];
				}
				catch
				{}	
			}
		}
		else if(type == GoalType.eBlockers)
		{
			try
			{
				// There is no break here, so when several entries share a blocker type the last
				// one wins.
				for(int i = 0; i < m_blockerGoalSprites.Length; i++)
				{
					if(subType == (int)m_blockerGoalSprites[i].m_blockerType)
					{
						pSprite = m_blockerGoalSprites[i].m_blockerSprite;
					}
				}
			}
			catch
			{}
		}
		else if(type == GoalType.eCollectible)
		{
			try
			{
				// Collectible goal subtypes are cast straight to the Collectibles enum values.
				pSprite = getSpriteForCollectible((Remy.Collectibles)subType);
			}
			catch
			{}
		}
		
		else if(type == GoalType.eHiddenObject)
		{
			try
			{
				// Uses the variation lookup, which falls back to the first hidden-object sprite
				// when the subtype is unknown.
				pSprite = getHiddenObjectSprite((HiddenObjectVariations)subType);
			}
			catch{}
		}
		return pSprite;
	}

	/// <summary>
	/// Takes a free blast piece from the pieces mechanism of the current game scene's grid manager,
	/// so it only works while a game scene with a grid is loaded.
	/// </summary>
	public RYFireBlast getBlastTrail()
	{
		RYFireBlast pBlastTrail = GameSceneManager.SharedInstance().mGridManager.m_piecesMechanism.getAvailableBlastPiece();
		return pBlastTrail;
	}

	/// <summary>
	/// Instantiates a new copy of the ray effect prefab on each call, and the caller owns that
	/// copy.
	/// </summary>
	public RYRayEffect getRayEffect()
	{
		RYRayEffect pRayEffect = GameObject.Instantiate(m_RayEffect) as RYRayEffect;

		return pRayEffect;
	}

	/// <summary>
	/// Classifies an animation name by substring. "selected_loop" and "sliced_loop" are tested
	/// before "selected" and "sliced" because the shorter words are contained in the longer ones;
	/// otherwise "red_selected_loop" would become ePressed. Names that match nothing default to
	/// eIdle.
	/// </summary>
	public CellAnimations getAnimationByName(string animName)
	{
		CellAnimations type = CellAnimations.eIdle;
		if(animName.Contains("selected_loop"))
		{
			type = CellAnimations.ePressedLoop; 
		}
		else if(animName.Contains("sliced_loop"))
		{
			type = CellAnimations.eChopLoop;
		}
		else if(animName.Contains("selected"))
		{
			type = CellAnimations.ePressed;
		}
		else if(animName.Contains("sliced"))
		{
			type = CellAnimations.eChop;
		}
		else if(animName.Contains("bounce"))
		{
			type = CellAnimations.eBounce;
		}
		else if(animName.Contains("transparent"))
		{
			type = CellAnimations.eInActive;
		}		
		else if(animName.Contains("idle"))
		{
			type = CellAnimations.eIdle;
		}
		
		return type;

	}

	/// <summary>
	/// Finds the collectible's entry and returns its light sprite, or the dark one when the current
	/// level's grid color is eNormalYellow. Returns null if the id has no entry.
	/// </summary>
	public Sprite getSpriteForCollectible(Collectibles colId)
	{
		Sprite sprite = null;
		
		GridColor colgrid = RYGridConfigManger.Instance().getGridColorForLevel(RYGamePlayer.SharedInstance().CURRENT_LEVEL);

		for(int i = 0;i< Collectibles.Length;i++)
		{
			if(Collectibles[i].m_collectibleId == colId)
			{
				sprite = Collectibles[i].m_spriteLight;
				if(colgrid == GridColor.eNormalYellow)
				{
					sprite = Collectibles[i].m_spriteDark;
				}
				break;
			}
		}
		
		return sprite;
	}

	/// <summary>
	/// Linear search over mRewards; the first match wins, and null is returned when none matches.
	/// </summary>
	public Sprite getSpriteForReward(RewardTypes colId)
	{
		Sprite sprite = null;
		
		for(int i = 0;i< mRewards.Length;i++)
		{
			if(mRewards[i].m_item == colId)
			{
				sprite = mRewards[i].m_itemSprite;
				break;
			}
		}
		
		return sprite;
	}
	
	/// <summary>
	/// Builds a side-blocker name by placing strength after a literal 0: eChop at strength 2 gives
	/// "sb_lvl_02_break", and strength 10 would give "sb_lvl_010_break". Animations other than
	/// eChop and eIdle format an empty template and return an empty string.
	/// </summary>
	public string getStickAnimationName(SideBlockers id, CellAnimations anim,int strength) {
		string animName = string.Empty;
		
		switch(anim)
		{
		case CellAnimations.eChop:
			animName = "sb_lvl_0{0}_break";
			break;
		case CellAnimations.eIdle:
			animName = "sb_lvl_0{0}_idle";
			break;
		default:
			break;
		}
		
		animName = string.Format(animName, strength);
		
		return animName;
	}

	/// <summary>
	/// Lazy caches filled by getBroomStickSkeletonDataFromResource and getIceSkeletonData, and
	/// cleared by clearGridSpines.
	/// </summary>
	SkeletonDataAsset m_BroomStickSkeletonResourceLoad;
	SkeletonDataAsset m_IceSkeletonResourceLoad;


	/// <summary>
	/// Chooses between the candy and marshmallow sprites by the first hidden-object goal of the
	/// current level. Only a first such goal whose subtype is not eCandy selects marshmallow; a
	/// level with no hidden-object goal gets candy. Each sprite is reloaded from Resources whenever
	/// its field is null.
	/// </summary>
	public Sprite getHiddenObjectSprite()
	{
		bool isCandy = true;

		for(int i = 0; i < RYGamePlayer.SharedInstance().GOAL_DETAILS.Count; ++i)
		{
			GoalDetail pGoal = RYGamePlayer.SharedInstance().GOAL_DETAILS[i];
			// Both sides are compared as integers. The loop stops at the first hidden-object goal
			// whatever its subtype, so later hidden-object goals never affect the choice.
			if((int)pGoal.GOAL_TYPE == (int)GoalType.eHiddenObject)
			{
				HiddenObjectVariations hideType = (HiddenObjectVariations)pGoal.SubType;
				if(hideType != HiddenObjectVariations.eCandy)
				{
					isCandy = false;
				}
				break;
			}
		}


		if(isCandy)
		{
			if(mCandySpite == null)
			{
				mCandySpite = Resources.Load<Sprite>("GridItems/candy_butterscotch");
			}
			return mCandySpite;
		}
		else
		{
			if(mMarshamallowSpite == null)
			{
				mMarshamallowSpite = Resources.Load<Sprite>("GridItems/marshmellow");
			}
			return mMarshamallowSpite;
		}
	}

	/// <summary>
	/// Loads the ice skeleton once and keeps it until clearGridSpines.
	/// </summary>
	public SkeletonDataAsset getIceSkeletonData()
	{
		if(m_IceSkeletonResourceLoad == null)
		{
			string animationSkeletonDataPath = "GridItems/item/ice_SkeletonData";
			m_IceSkeletonResourceLoad = Resources.Load(animationSkeletonDataPath) as SkeletonDataAsset;
		}
		return m_IceSkeletonResourceLoad;
	}

	[Header(" Spawn Indicator Holde sprite ")]
	[SerializeField] BlockerGoalSprites[] m_blockerSpawnIndicatorSprites;

	/// <summary>
	/// Linear search over mPlatforms; the first match wins, and null is returned for an ingredient
	/// type without a platform.
	/// </summary>
	public Sprite GetBaseForIngredient(IngredientsType inType)
	{
		Sprite pSprite = null;
		for (int i = 0; i < mPlatforms.Length; i++) 
		{
			if(mPlatforms[i].mIngredientType == inType)
			{
				pSprite = mPlatforms[i].mChefPlatform;
				break;
			}
		}
		return pSprite;
	}

	/// <summary>
	/// Per-set cache of board and flying skeletons. It is null until the first set is requested and
	/// again after clearGridSpines.
	/// </summary>
	List<IngredientSetResourceLoad> m_IngredientSetResourceLoad;
	/// <summary>
	/// Resolves skeleton data for a cell's ingredient. The checks run in a fixed order: item types,
	/// star, broom stick, eItem, candy types, then the regular per-set assets, so a type matched
	/// earlier never reaches the set cache. isMain picks the board skeleton over the flying one. A
	/// set is loaded in full, both assets, on its first request and reused afterwards.
	/// </summary>
	SkeletonDataAsset getSkeletonDataForCellFromResource(IngredientsType index, IngredientSet inSet, bool isMain)
	{
		// Only eMeat ingredients use the meat set. Any other ingredient in a meat level is drawn
		// from the vegetable set, and that set is what gets cached.
		if(index != IngredientsType.eMeat && inSet == IngredientSet.eMeat)
		{
			inSet = IngredientSet.eVegetable;
		}
		
		SkeletonDataAsset pSkelSet = null;
		
		bool isItemType = false;
		for(int i = 0,count = mItemsTypes.Count; i < count; i++)
		{
			if(index == mItemsTypes[i])
			{
				isItemType = true;
				break;
			}
		}
		
		bool isCandyType =  false;
		
		// Candy types are asked of the game player, so the definition of a candy ingredient lives
		// outside this class.
		isCandyType = RYGamePlayer.SharedInstance().IsCandyTypeIngredient(index);
		
		if(isItemType)
		{
			pSkelSet = getNewItemsSpineFromResourceLoad(index);
		}
		else if(index == IngredientsType.eStar)
		{
			pSkelSet = mStarSpine;
		}
		else if(index == IngredientsType.eBroomStick)
		{
			pSkelSet = getBroomStickSkeletonDataFromResource();
		}
		else if(index == IngredientsType.eItem)
		{
			pSkelSet = getItemSpineFromResourceLoad();
		}
		else if(isCandyType)
		{
			pSkelSet = getCandiesDataFromResource();
		}
		else
		{
			bool set_checked = false;
			if(m_IngredientSetResourceLoad != null && m_IngredientSetResourceLoad.Count > 0)
			{
				for(int i = 0; i < m_IngredientSetResourceLoad.Count; ++i)
				{
					if(inSet == m_IngredientSetResourceLoad[i].m_set)
					{
						set_checked = true;
						
						if(isMain)
						{
							pSkelSet = m_IngredientSetResourceLoad[i].m_Mainasset;
						}
						else
						{
							pSkelSet = m_IngredientSetResourceLoad[i].m_Flyingasset;
						}
						
						break;
					}
				}
			}
			
			// Cache miss: load both assets now, append a new entry, and answer from that last
			// entry. If Resources.Load finds nothing, the entry holds null and stays cached for
			// this set.
			if(!set_checked)
			{
				if(m_IngredientSetResourceLoad == null)
				{
					m_IngredientSetResourceLoad = new List<IngredientSetResourceLoad>();
				}
				
				// getResourcePathForIngredientSet returns an empty path for sets other than
				// fruits, meat and vegetables.
				string animationSkeletonDataPath = getResourcePathForIngredientSet(inSet, true);
				SkeletonDataAsset resourceMainAsset = Resources.Load(animationSkeletonDataPath) as SkeletonDataAsset;
				
				string flyingSkeletonDataPath = getResourcePathForIngredientSet(inSet, false);
				SkeletonDataAsset resourceFlyingAsset = Resources.Load(flyingSkeletonDataPath) as SkeletonDataAsset;
				
				IngredientSetResourceLoad temp = new IngredientSetResourceLoad(inSet, resourceMainAsset, resourceFlyingAsset);
				
				m_IngredientSetResourceLoad.Add(temp);
				
				if(isMain)
				{
					pSkelSet = m_IngredientSetResourceLoad[m_IngredientSetResourceLoad.Count - 1].m_Mainasset;
				}
				else
				{
					pSkelSet = m_IngredientSetResourceLoad[m_IngredientSetResourceLoad.Count - 1].m_Flyingasset;
				}
			}
		}
		return pSkelSet;
	}

	/// <summary>
	/// Maps ingredient type to an index one lower; for example, type 4 reads element 3. An index
	/// outside the array is caught and element 0 is returned.
	/// </summary>
	public Sprite getHorizontalBoosterIndiviualSprites(IngredientsType type)
	{
		int index = (int)type - 1;
		try
		{
			return mHorizontalBoosterIndiviualSprite[index];
		}
		catch
		{
			return mHorizontalBoosterIndiviualSprite[0];
		}
	}

	/// <summary>
	/// Same indexing and fallback as getHorizontalBoosterIndiviualSprites, over the diagonal
	/// booster sprites.
	/// </summary>
	public Sprite getDiagonalBoosterIndiviualSprites(IngredientsType type)
	{
		int index = (int)type - 1;
		try
		{
			return mDiagonalBoosterIndiviualSprite[index];
		}
		catch
		{
			return mDiagonalBoosterIndiviualSprite[0];
		}
	}
	
	/// <summary>
	/// The flying and board variants share getSkeletonDataForCellFromResource and its cache; only
	/// the isMain flag differs.
	/// </summary>
	public SkeletonDataAsset getSkeletonDataForFlying(IngredientsType index, IngredientSet inSet)
	{
		return getSkeletonDataForCellFromResource(index, inSet, false);
	}

	public SkeletonDataAsset getSkeletonDataForCell(IngredientsType index, IngredientSet inSet)
	{
		return getSkeletonDataForCellFromResource(index, inSet, true);
	}

	/// <summary>
	/// Per-blocker cache for getBlockerSkeletonDataFromResource, cleared by clearGridSpines.
	/// </summary>
	List<BlockerContents> m_BlockersResourceLoad;
	
	/// <summary>
	/// Public entry point to the cached blocker loader; repeated calls for the same blocker return
	/// the cached asset.
	/// </summary>
	public SkeletonDataAsset getBlockerSkeletonData(IngredientBlockers blocker)
	{
		return getBlockerSkeletonDataFromResource(blocker);
	}

	/// <summary>
	/// Builds "&lt;name&gt;.asset" from getBlockerResourceName; for example, eFungus gives
	/// "fungus_SkeletonData.asset". It then loads that entry from the bundle the asset-bundle
	/// manager assigns to the blocker. Returns null when the entry is missing or is not a
	/// SkeletonDataAsset.
	/// </summary>
	public SkeletonDataAsset GetBlockerSpineAssetFromAssetBundle(IngredientBlockers inAnimAsset)
	{
		string skeletonData = "{0}.asset";
		
		string actualFile = string.Empty;
		
		string blockerName = getBlockerResourceName(inAnimAsset);
		
		actualFile = string.Format (skeletonData,blockerName);
		
		RemyAssetBundleType assetBundleType = RYAssetBundleManager.SharedInstance().GetAssetBundleType(inAnimAsset);
		
		SkeletonDataAsset blockerAsset = RYAssetBundleManager.SharedInstance().getAssetFromAssetBundle(assetBundleType,actualFile) as SkeletonDataAsset;
		
		return blockerAsset;
	}
	
	SkeletonDataAsset m_BoosterSkeletonResourceLoad;
	
	/// <summary>
	/// Per-booster cache over mBoosterSkeletonData. On a miss the path is chosen by booster type:
	/// the extra-match and rotator boosters share the extra-match skeleton, and everything else
	/// uses the common booster skeleton. The loaded asset is appended under this booster's key.
	/// </summary>
	public SkeletonDataAsset getBoosterSkeletonDataFromResource(IngredientBoosters booster)
	{
		SkeletonDataAsset pSkelSet = null;
		
		// When the list is null it is created with just this booster's entry. The switch below
		// matches the one used on a cache miss.
		if(mBoosterSkeletonData == null)
		{
			mBoosterSkeletonData = new List<BoosterSkeletonData>();
			
			string animationSkeletonDataPath = "Ingredients/Boosters/booster_SkeletonData";
			
			switch(booster)
			{
			case IngredientBoosters.eHorizontalBooster:
			case IngredientBoosters.eVerticalBooster:
			case IngredientBoosters.eConverterBooster:
			case IngredientBoosters.e3MovesBooster:
			case IngredientBoosters.eBomberBooster:
			case IngredientBoosters.eCrossBlaster:
			case IngredientBoosters.eMultipleIngredientConverter:
			case IngredientBoosters.ePestBuster:
			case IngredientBoosters.eDiagonalBooster:
			case IngredientBoosters.eMagicalHatBooster:
			case IngredientBoosters.eElfBooster:
				animationSkeletonDataPath = "Ingredients/Boosters/booster_SkeletonData";
				break;
			case IngredientBoosters.eExtraMatchBooster:
				animationSkeletonDataPath = "Ingredients/Boosters/extramatch_booster_SkeletonData"; 
				break;
			case IngredientBoosters.eIngredientRotator:
				animationSkeletonDataPath = "Ingredients/Boosters/extramatch_booster_SkeletonData"; 
				break;
			default:
				animationSkeletonDataPath = "Ingredients/Boosters/booster_SkeletonData"; 
				break;
			}
			
			SkeletonDataAsset temp = Resources.Load(animationSkeletonDataPath) as SkeletonDataAsset;
			
			mBoosterSkeletonData.Add (new BoosterSkeletonData(booster, temp));
			
			pSkelSet = temp;
		}
		else
		{	
			// The first entry for this booster wins. A stored null counts as a miss, and the block
			// below loads again.
			for(int i = 0; i < mBoosterSkeletonData.Count; ++i)
			{
				if(mBoosterSkeletonData[i].m_ingredientBooster == booster)
				{
					pSkelSet = mBoosterSkeletonData[i].m_skeletonData;
					break;
				}
			}
			
			if(pSkelSet == null)
			{
				string animationSkeletonDataPath = "Ingredients/Boosters/booster_SkeletonData";
				
				switch(booster)
				{
				case IngredientBoosters.eHorizontalBooster:
				case IngredientBoosters.eVerticalBooster:
				case IngredientBoosters.eConverterBooster:
				case IngredientBoosters.e3MovesBooster:
				case IngredientBoosters.eBomberBooster:
				case IngredientBoosters.eCrossBlaster:
				case IngredientBoosters.eMultipleIngredientConverter:
				case IngredientBoosters.ePestBuster:
				case IngredientBoosters.eDiagonalBooster:
				case IngredientBoosters.eMagicalHatBooster:
				case IngredientBoosters.eElfBooster:
					animationSkeletonDataPath = "Ingredients/Boosters/booster_SkeletonData";
					break;
				case IngredientBoosters.eExtraMatchBooster:
					animationSkeletonDataPath = "Ingredients/Boosters/extramatch_booster_SkeletonData"; 
					break;
				case IngredientBoosters.eIngredientRotator:
					animationSkeletonDataPath = "Ingredients/Boosters/extramatch_booster_SkeletonData"; 
					break;
				default:
					animationSkeletonDataPath = "Ingredients/Boosters/booster_SkeletonData"; 
					break;
				} 
				
				SkeletonDataAsset temp = Resources.Load(animationSkeletonDataPath) as SkeletonDataAsset;
				
				mBoosterSkeletonData.Add (new BoosterSkeletonData(booster, temp));
				
				pSkelSet = temp;
			}
		}	
		return pSkelSet;
	}
	
	/// <summary>
	/// For exactly the rotator value, the cell's own ingredient skeleton for the current level's
	/// set is returned. Otherwise boosterIndex is read as a bit mask: boosters are tested in
	/// ascending enum value with the rotator moved last, and the first one sharing a bit with the
	/// mask chooses the skeleton. For example, a mask holding the horizontal and rotator bits uses
	/// the horizontal booster's skeleton. A mask sharing no bit returns null.
	/// </summary>
	public SkeletonDataAsset getBoosterSkeletonData(int boosterIndex, IngredientsType type)
	{
		SkeletonDataAsset pSkelSet = null;
		
		if(boosterIndex == (int)IngredientBoosters.eIngredientRotator)
		{
			pSkelSet = getSkeletonDataForCell(type, RYGridConfigManger.Instance().getCurrentLevelIngredientSet());
		}
		else
		{
			
			List<IngredientBoosters> enumList = new List<IngredientBoosters>();
			
			// Enum.GetValues returns values sorted by their unsigned value, which fixes the test
			// order. The zero value is skipped because it shares no bit with any mask.
			foreach(IngredientBoosters pBoostType in Enum.GetValues(typeof(IngredientBoosters)))
			{
				if((int)pBoostType != 0)
				{
					enumList.Add(pBoostType);
				}
			}
			
			// Removing and re-adding moves the rotator to the end, so it wins only when no other
			// booster bit is set.
			enumList.Remove(IngredientBoosters.eIngredientRotator);
			enumList.Add(IngredientBoosters.eIngredientRotator);
			
			for(int i = 0; i < enumList.Count; ++i)
			{
				if((int)enumList[i] != 0 && (boosterIndex & (int)enumList[i]) != 0)
				{
					pSkelSet = getBoosterSkeletonDataFromResource(enumList[i]);
					break;
				}
			}
		}
		
		return pSkelSet;
	}
	
	SkeletonDataAsset m_TrackSkeletonResourceLoad;

	/// <summary>
	/// Loads the track skeleton once from Resources and keeps it until clearGridSpines.
	/// </summary>
	public SkeletonDataAsset getTrackSkeletonDataFromResource()
	{
		if(m_TrackSkeletonResourceLoad == null)
		{
			string animationSkeletonDataPath = "GridItems/track_SkeletonData";
			m_TrackSkeletonResourceLoad = Resources.Load(animationSkeletonDataPath) as SkeletonDataAsset;
		}
		
		return m_TrackSkeletonResourceLoad;
	}

	/// <summary>
	/// Loads the broom-stick skeleton once. getSkeletonDataForCellFromResource uses it for
	/// eBroomStick cells.
	/// </summary>
	public SkeletonDataAsset getBroomStickSkeletonDataFromResource()
	{
		if(m_BroomStickSkeletonResourceLoad == null)
		{
			string animationSkeletonDataPath = "GridItems/BroomStick/broom_SkeletonData";
			m_BroomStickSkeletonResourceLoad = Resources.Load(animationSkeletonDataPath) as SkeletonDataAsset;
		}

		return m_BroomStickSkeletonResourceLoad;
	}

	SkeletonDataAsset m_CandiesSkeletonResourceLoad;

	/// <summary>
	/// Loads the shared candy skeleton once. getSkeletonDataForCellFromResource uses it for every
	/// candy-type ingredient.
	/// </summary>
	public SkeletonDataAsset getCandiesDataFromResource()
	{		
		if(m_CandiesSkeletonResourceLoad == null)
		{
			string animationSkeletonDataPath = "GridItems/candies/cake_SkeletonData";
			m_CandiesSkeletonResourceLoad = Resources.Load(animationSkeletonDataPath) as SkeletonDataAsset;
		}
		
		return m_CandiesSkeletonResourceLoad;
	}

	/// <summary>
	/// A single cache for the eItem skeleton, whichever gingy variant was loaded first. It is only
	/// replaced after clearGridSpines sets it to null.
	/// </summary>
	SkeletonDataAsset mItemSpineResourceLoad;

	SkeletonDataAsset mStickSpineResourceLoad;

	/// <summary>
	/// Loads the side-blocker skeleton once, until clearGridSpines.
	/// </summary>
	public SkeletonDataAsset getStickSkeletonDataFromResource()
	{		
		if(mStickSpineResourceLoad == null)
		{
			string animationSkeletonDataPath = "GridItems/side_blocker_SkeletonData";
			mStickSpineResourceLoad = Resources.Load(animationSkeletonDataPath) as SkeletonDataAsset;
		}
		
		return mStickSpineResourceLoad;
	}

	SkeletonDataAsset mNapkinSpineResourceLoad;

	/// <summary>
	/// Loads the napkin skeleton from the cookie folder once, until clearGridSpines.
	/// </summary>
	public SkeletonDataAsset getNapkinSkeletonDataFromResource()
	{		
		if(mNapkinSpineResourceLoad == null)
		{
			string animationSkeletonDataPath = "GridItems/cookie/cookie_SkeletonData";
			mNapkinSpineResourceLoad = Resources.Load(animationSkeletonDataPath) as SkeletonDataAsset;
		}
		
		return mNapkinSpineResourceLoad;
	}
	
	/// <summary>
	/// The portal cache is not among the fields clearGridSpines resets, so the portal skeleton
	/// stays referenced across grids.
	/// </summary>
	SkeletonDataAsset mPortalSpineResourceLoad;
	
	SkeletonDataAsset mTableClothSpinrResourceLoad;


	public SkeletonDataAsset getPortalSkeletonData()
	{
		return getPortalSkeletonDataFromResource();
	}
	
	/// <summary>
	/// Loads the portal skeleton once from Resources.
	/// </summary>
	public SkeletonDataAsset getPortalSkeletonDataFromResource()
	{		
		if(mPortalSpineResourceLoad == null)
		{
			string animationSkeletonDataPath = "GridItems/portal_SkeletonData";
			mPortalSpineResourceLoad = Resources.Load(animationSkeletonDataPath) as SkeletonDataAsset;
		}
		
		return mPortalSpineResourceLoad;
	}

	SkeletonDataAsset mHumpyDumpySpineResourceLoad;
	
	SkeletonDataAsset mGummyBearSpineResourceLoad;
	
	SkeletonDataAsset mFrenchFriesSpineResourceLoad;
	
	SkeletonDataAsset mDoNutSpineResourceLoad;
	
	SkeletonDataAsset mConeGirlSpineResourceLoad;

	SkeletonDataAsset mBunnyAssetBundleLoad;

	public SkeletonDataAsset GetTableClothSkeletonData()
	{
		return GetTableClothSkeletonDataFromResource();
	}
	
	/// <summary>
	/// Loads the table-cloth skeleton once, until clearGridSpines.
	/// </summary>
	public SkeletonDataAsset GetTableClothSkeletonDataFromResource()
	{
		if(mTableClothSpinrResourceLoad == null)
		{
			string animationSkeletonDataPath = "GridItems/tableCloth/table_cloth_SkeletonData";
			mTableClothSpinrResourceLoad = Resources.Load(animationSkeletonDataPath) as SkeletonDataAsset;
		}
		
		return mTableClothSpinrResourceLoad;
	}
	
	/// <summary>
	/// Each item type has its own lazy cache. The bunny comes from the jumping-bunny cutscene asset
	/// bundle instead of Resources, and any other type falls through to the eItem skeleton.
	/// </summary>
	public SkeletonDataAsset getNewItemsSpineFromResourceLoad(IngredientsType type)
	{
		if(type == IngredientsType.eHumptyDumpty)
		{
			if(mHumpyDumpySpineResourceLoad == null)
			{
				string animationSkeletonDataPath = "GridItems/item/humpty_SkeletonData";
				mHumpyDumpySpineResourceLoad = Resources.Load(animationSkeletonDataPath) as SkeletonDataAsset;
			}
			return mHumpyDumpySpineResourceLoad;
		}
		else if(type == IngredientsType.eGummyBear)
		{
			if(mGummyBearSpineResourceLoad == null)
			{
				string animationSkeletonDataPath = "GridItems/item/gummy_bear_SkeletonData";
				mGummyBearSpineResourceLoad = Resources.Load(animationSkeletonDataPath) as SkeletonDataAsset;	
			}
			return mGummyBearSpineResourceLoad;	
		}
		else if(type == IngredientsType.eFrenchFries)
		{
			if(mFrenchFriesSpineResourceLoad == null)
			{
				string animationSkeletonDataPath = "GridItems/item/french_fries_SkeletonData";
				mFrenchFriesSpineResourceLoad = Resources.Load(animationSkeletonDataPath) as SkeletonDataAsset;	
			}
			return mFrenchFriesSpineResourceLoad;	
		}
		else if(type == IngredientsType.eDonut)
		{
			if(mDoNutSpineResourceLoad == null)
			{
				string animationSkeletonDataPath = "GridItems/item/doughnut_SkeletonData";
				mDoNutSpineResourceLoad = Resources.Load(animationSkeletonDataPath) as SkeletonDataAsset;	
			}
			return mDoNutSpineResourceLoad;	
		}
		else if(type == IngredientsType.eConeGirl)
		{
			if(mConeGirlSpineResourceLoad == null)
			{
				string animationSkeletonDataPath = "GridItems/item/icecream_SkeletonData";
				mConeGirlSpineResourceLoad = Resources.Load(animationSkeletonDataPath) as SkeletonDataAsset;	
			}
			return mConeGirlSpineResourceLoad;	
		}
		else if(type == IngredientsType.eBunny)
		{
			if(mBunnyAssetBundleLoad == null)
			{
				string animationFile = "bob_bunny_cut_scene_SkeletonData.asset";
				
				// The bundle lookup result is cast with as, so a missing entry or one of another
				// type leaves the cache null and is looked up again on the next call.
				mBunnyAssetBundleLoad = RYAssetBundleManager.SharedInstance().getAssetFromAssetBundle(RemyAssetBundleType.eJumpingBunnyCutscene,animationFile) as SkeletonDataAsset;
			}	
			return mBunnyAssetBundleLoad;	
		}
		return getItemSpineFromResourceLoad();
	}

	/// <summary>
	/// Gingy types 0 and 1 load the Android skeleton and other values the Gingi skeleton, but only
	/// while the shared cache is empty. Once the cache is filled, later calls return it even if the
	/// gingy type has changed.
	/// </summary>
	public SkeletonDataAsset getItemSpineFromResourceLoad()
	{
		int gingyType = RYGridConfigManger.Instance().GetGingyType();

		if(gingyType == 0)
		{
			if(mItemSpineResourceLoad == null)
			{
				string animationSkeletonDataPath = "GridItems/item/android_man_SkeletonData";
				mItemSpineResourceLoad = Resources.Load(animationSkeletonDataPath) as SkeletonDataAsset;
			}
		}
		else if(gingyType == 1)
		{
			if(mItemSpineResourceLoad == null)
			{
				string animationSkeletonDataPath = "GridItems/item/android_man_SkeletonData";
				mItemSpineResourceLoad = Resources.Load(animationSkeletonDataPath) as SkeletonDataAsset;
			}
		}
		else
		{
			if(mItemSpineResourceLoad == null)
			{
				string animationSkeletonDataPath = "GridItems/item/GingiMan_SkeletonData";
				mItemSpineResourceLoad = Resources.Load(animationSkeletonDataPath) as SkeletonDataAsset;
			}
		}
		
		return mItemSpineResourceLoad;
	}
	
	/// <summary>
	/// Resources path of a set's board skeleton (isMain) or flying skeleton. Unlisted sets return
	/// an empty path.
	/// </summary>
	string getResourcePathForIngredientSet(IngredientSet inSet, bool isMain)
	{
		string path = string.Empty;
		switch(inSet)
		{
		case IngredientSet.eFruits:
			if(isMain){
				path = "Ingredients/Fruits/fruity_SkeletonData";
			}
			else
			{	
				path = "Ingredients/Fruits/fruity_flying_SkeletonData";
			}
			break;
		case IngredientSet.eMeat:
			if(isMain){
				path = "Ingredients/Meat/meaty_SkeletonData";
			}
			else
			{	
				path = "Ingredients/Meat/meaty_flying_SkeletonData";
			}
			break;
		case IngredientSet.eVegetable:
			if(isMain){
				path = "Ingredients/Vegetables/ingredients_SkeletonData";
			}
			else
			{	
				path = "Ingredients/Vegetables/ingredients_flying_SkeletonData";
			}
			break;
		}
		return path;
	}

	/// <summary>
	/// Asset names inside bundles, without folder; GetBlockerSpineAssetFromAssetBundle appends
	/// ".asset". Several blockers share one skeleton; for example, all five pots use the spider
	/// skeleton and all counter blockers the counter skeleton. Unlisted blockers return an empty
	/// name.
	/// </summary>
	string getBlockerResourceName(IngredientBlockers block)
	{
		string path = string.Empty;
		switch(block)
		{
		case IngredientBlockers.eBreakableBlocker:
			path = "sink_blocker_SkeletonData";
			break;
		case IngredientBlockers.eOilSpill:
			path = "oilspill_SkeletonData";
			break;
		case IngredientBlockers.eCharcoal:
			path = "charcoal_SkeletonData";
			break;
		case IngredientBlockers.eFungus:
			path = "fungus_SkeletonData";
			break;
		case IngredientBlockers.eSelfSameColorEater:
			path = "eater_rat_SkeletonData";
			break;
		case IngredientBlockers.eColorEater:
			path = "eater_rat_SkeletonData";
			break;
		case IngredientBlockers.eStagnantCounterBlocker:
			path = "counter_blocker_SkeletonData";
			break;
		case IngredientBlockers.eGarabage:
			path = "garbage_blocker_SkeletonData";
			break;
		case IngredientBlockers.eWaterSink4:
			path = "sink_blocker_SkeletonData";
			break;
		case IngredientBlockers.eRedPot:
		case IngredientBlockers.ePinkPot:
		case IngredientBlockers.eGreenPot:
		case IngredientBlockers.eYellowPot:
		case IngredientBlockers.eBrownPot:
			path = "spider_SkeletonData";
			break;
		case IngredientBlockers.eWoodenCrate:
			path = "crab_SkeletonData";
			break;
		case IngredientBlockers.eCrabCrate:
			path = "crab_SkeletonData";
			break;
		case IngredientBlockers.ePlant:
			path = "red_plant_blocker_SkeletonData";
			break;
		case IngredientBlockers.eBreadToaster:
			path = "toaster_SkeletonData";
			break;
		case IngredientBlockers.ePopCornMachine:
			path = "popcorn_machine_SkeletonData";
			break;
		case IngredientBlockers.eChocolateMonster:
			path = "chocolate_eater_SkeletonData";
			break;
		case IngredientBlockers.ePizza:
			path = "pizza_SkeletonData";
			break;
		case IngredientBlockers.eRainbowCake:
			path = "rainbow_donut_SkeletonData";
			break;
		case IngredientBlockers.eEssenceBottle:
			path = "rainbow_donut_SkeletonData";
			break;
		case IngredientBlockers.eJamJarStack:
			path = "jam_jar_stack_SkeletonData";
			break;
		case IngredientBlockers.eJamJarQueue:
			path = "jam_jar_stack_SkeletonData";
			break;
		case IngredientBlockers.eGroceryBag:
			path = "grocery_bag_SkeletonData";
			break;
		case IngredientBlockers.ePumpkin:
			path = "blocker_pumpkin_SkeletonData";
			break;
		case IngredientBlockers.eCandyBasket:
			path = "chocolate_box_SkeletonData";
			break;
		case IngredientBlockers.eStationaryChickenEgg:
			path = "chik_SkeletonData";
			break;
		case IngredientBlockers.eGarden:
			path = "garden_blocker_SkeletonData";
			break;
		case IngredientBlockers.eDesert:
			path = "desert_blocker_SkeletonData";
			break;
		case IngredientBlockers.eBread:
			path = "bread_SkeletonData";
			break;
		case IngredientBlockers.ePopCorn:
			path = "popcorn_SkeletonData";
			break;
		case IngredientBlockers.eGrinder:
			path = "desert_blocker_SkeletonData";
			break;
		case IngredientBlockers.eNormalCounterBlocker:
			path = "counter_blocker_SkeletonData";
			break;
		case IngredientBlockers.eMovingCounterBlocker:
			path = "counter_blocker_SkeletonData";
			break;
		case IngredientBlockers.eColorStagnantCounterBlocker:
			path = "counter_blocker_SkeletonData";
			break;
		case IngredientBlockers.eColorNormalCounterBlocker:
			path = "counter_blocker_SkeletonData";
			break;
		case IngredientBlockers.eColorMovingCounterBlocker:
			path = "counter_blocker_SkeletonData";
			break;
		case IngredientBlockers.eBlueberry:
			path = "blue_berry_SkeletonData";
			break;
		case IngredientBlockers.eJumpingChocolateMonster:
			path = "chocolate_eater_SkeletonData";
			break;
		case IngredientBlockers.eWobblyJelly:
			path = "wobbly_jelly_SkeletonData";
			break;
		case IngredientBlockers.eMussels:
			path = "mussels_SkeletonData";
			break;
		case IngredientBlockers.eIcingFlowers:
			path = "icy_flower_SkeletonData";
			break;
		case IngredientBlockers.eJumpingBunny:
			path = "bunny_SkeletonData";
			break;
		case IngredientBlockers.eHoneyJar:
			path = "honey_jar_SkeletonData";
			break;
		case IngredientBlockers.eHoney:
			path = "honey_jar_SkeletonData";
			break;
		case IngredientBlockers.eIceCube:
			path = "ice-cube_SkeletonData";
			break;
		}
		return path;
	}
	
	/// <summary>
	/// Resources paths under "Blockers/" for blockers not served from a bundle. This mirrors
	/// getBlockerResourceName, except that ePumpkin has no entry here and eMussels points at the
	/// desert blocker skeleton.
	/// </summary>
	string getResourcePathForBlocker(IngredientBlockers block)
	{
		string path = string.Empty;
		switch(block)
		{
		case IngredientBlockers.eBreakableBlocker:
			path = "Blockers/sink_blocker_SkeletonData";
			break;
		case IngredientBlockers.eOilSpill:
			path = "Blockers/oilspill_SkeletonData";
			break;
		case IngredientBlockers.eCharcoal:
			path = "Blockers/charcoal_SkeletonData";
			break;
		case IngredientBlockers.eFungus:
			path = "Blockers/fungus_SkeletonData";
			break;
		case IngredientBlockers.eSelfSameColorEater:
			path = "Blockers/eater_rat_SkeletonData";
			break;
		case IngredientBlockers.eColorEater:
			path = "Blockers/eater_rat_SkeletonData";
			break;
		case IngredientBlockers.eStagnantCounterBlocker:
			path = "Blockers/counter_blocker_SkeletonData";
			break;
		case IngredientBlockers.eGarabage:
			path = "Blockers/garbage_blocker_SkeletonData";
			break;
		case IngredientBlockers.eWaterSink4:
			path = "Blockers/sink_blocker_SkeletonData";
			break;
		case IngredientBlockers.eRedPot:
		case IngredientBlockers.ePinkPot:
		case IngredientBlockers.eGreenPot:
		case IngredientBlockers.eYellowPot:
		case IngredientBlockers.eBrownPot:
			path = "Blockers/spider_SkeletonData";
			break;
		case IngredientBlockers.eWoodenCrate:
			path = "Blockers/crab_SkeletonData";
			break;
		case IngredientBlockers.eCrabCrate:
			path = "Blockers/crab_SkeletonData";
			break;
		case IngredientBlockers.ePlant:
			path = "Blockers/red_plant_blocker_SkeletonData";
			break;
		case IngredientBlockers.eBreadToaster:
			path = "Blockers/toaster_SkeletonData";
			break;
		case IngredientBlockers.ePopCornMachine:
			path = "Blockers/popcorn_machine_SkeletonData";
			break;
		case IngredientBlockers.eChocolateMonster:
			path = "Blockers/chocolate_eater_SkeletonData";
			break;
		case IngredientBlockers.ePizza:
			path = "Blockers/pizza_SkeletonData";
			break;
		case IngredientBlockers.eRainbowCake:
			path = "Blockers/rainbow_donut_SkeletonData";
			break;
		case IngredientBlockers.eEssenceBottle:
			path = "Blockers/rainbow_donut_SkeletonData";
			break;
		case IngredientBlockers.eJamJarStack:
			path = "Blockers/jam_jar_stack_SkeletonData";
			break;
		case IngredientBlockers.eJamJarQueue:
			path = "Blockers/jam_jar_stack_SkeletonData";
			break;
		case IngredientBlockers.eGroceryBag:
			path = "Blockers/grocery_bag_SkeletonData";
			break;
		case IngredientBlockers.eCandyBasket:
			path = "Blockers/chocolate_box_SkeletonData";
			break;
		case IngredientBlockers.eStationaryChickenEgg:
			path = "Blockers/chik_SkeletonData";
			break;
		case IngredientBlockers.eGarden:
			path = "Blockers/garden_blocker_SkeletonData";
			break;
		case IngredientBlockers.eDesert:
			path = "Blockers/desert_blocker_SkeletonData";
			break;
		case IngredientBlockers.eBread:
			path = "Blockers/bread_SkeletonData";
			break;
		case IngredientBlockers.ePopCorn:
			path = "Blockers/popcorn_SkeletonData";
			break;
		case IngredientBlockers.eGrinder:
			path = "Blockers/desert_blocker_SkeletonData";
			break;
		case IngredientBlockers.eNormalCounterBlocker:
			path = "Blockers/counter_blocker_SkeletonData";
			break;
		case IngredientBlockers.eMovingCounterBlocker:
			path = "Blockers/counter_blocker_SkeletonData";
			break;
		case IngredientBlockers.eColorStagnantCounterBlocker:
			path = "Blockers/counter_blocker_SkeletonData";
			break;
		case IngredientBlockers.eColorNormalCounterBlocker:
			path = "Blockers/counter_blocker_SkeletonData";
			break;
		case IngredientBlockers.eColorMovingCounterBlocker:
			path = "Blockers/counter_blocker_SkeletonData";
			break;
		case IngredientBlockers.eBlueberry:
			path = "Blockers/blue_berry_SkeletonData";
			break;
		case IngredientBlockers.eJumpingChocolateMonster:
			path = "Blockers/chocolate_eater_SkeletonData";
			break;
		case IngredientBlockers.eWobblyJelly:
			path = "Blockers/wobbly_jelly_SkeletonData";
			break;
		case IngredientBlockers.eMussels:
			path = "Blockers/desert_blocker_SkeletonData";
			break;
		case IngredientBlockers.eIcingFlowers:
			path = "Blockers/icy_flower_SkeletonData";
			break;
		case IngredientBlockers.eJumpingBunny:
			path = "Blockers/bunny_SkeletonData";
			break;
		case IngredientBlockers.eHoneyJar:
			path = "Blockers/honey_jar_SkeletonData";
			break;
		case IngredientBlockers.eHoney:
			path = "Blockers/honey_jar_SkeletonData";
			break;
		case IngredientBlockers.eIceCube:
			path = "Blockers/ice-cube_SkeletonData";
			break;
		}
		return path;
	}

	/// <summary>
	/// Drops every lazily cached skeleton and sprite, including the per-set, per-blocker and
	/// per-booster lists, then asks Unity to unload assets that are no longer referenced. The
	/// references are cleared first because UnloadUnusedAssets keeps anything still referenced.
	/// Inspector fields cleared here, such as the basket skeleton and the candy and marshmallow
	/// sprites, are reloaded later from their Resources paths.
	/// </summary>
	public void clearGridSpines()
	{
		m_BlockersResourceLoad = null;
		m_IngredientSetResourceLoad = null;
		m_BoosterSkeletonResourceLoad = null;
		m_TrackSkeletonResourceLoad = null;
		m_BoxSpineAsset = null;
		m_BroomStickSkeletonResourceLoad = null;
		m_IceSkeletonResourceLoad = null;
		mItemSpineResourceLoad = null;
		mStickSpineResourceLoad = null;
		mNapkinSpineResourceLoad = null;
		mHumpyDumpySpineResourceLoad = null;
		mGummyBearSpineResourceLoad = null;
		mFrenchFriesSpineResourceLoad = null;
		mDoNutSpineResourceLoad = null;
		mConeGirlSpineResourceLoad = null;
		mBunnyAssetBundleLoad = null;
		m_CandiesSkeletonResourceLoad = null;
		mBoosterSkeletonData = null;
		mCandySpite = null;
		mMarshamallowSpite = null;
		mTableClothSpinrResourceLoad = null;
		// Resources.UnloadUnusedAssets runs asynchronously and returns an AsyncOperation, which is
		// not awaited here.
		Resources.UnloadUnusedAssets();
	}
	
	public void unloadUnusedAssetsSmartly()
	{
	}
	
	
	
	/// <summary>
	/// Preloads the skeleton data the current level needs: blockers in the initial cell layout, the
	/// common booster skeleton, blockers listed in the dynamic blocker config, and the flying
	/// skeleton for the level's ingredient set. Calling GetAnimationStateData makes Spine build the
	/// skeleton and animation-state data now instead of on first display, and the loaders keep the
	/// assets in their caches.
	/// </summary>
	public void loadsAssetsSmartly()
	{
		RYCellDetails[,] pConfig = RYGridConfigManger.Instance().getIntialCellLayoutForLevel(RYGamePlayer.SharedInstance().CURRENT_LEVEL);
		
		SkeletonDataAsset pData = null;
		if(pConfig != null)
		{
			// Loops over the configured row and column counts for the current level, so the
			// initial layout array must be at least that large.
			for(int i = 0; i < RYGridConfigManger.Instance().gridMaxRowCount(RYGamePlayer.SharedInstance().CURRENT_LEVEL); ++i)
			{	for(int j = 0; j < RYGridConfigManger.Instance().gridMaxColumnCount(RYGamePlayer.SharedInstance().CURRENT_LEVEL); ++j)
				{
					if(pConfig[i, j] != null)
					{
						// eStayInPlace cells are not looked up as blockers.
						if(pConfig[i, j].INGREDIENT_BLOCKER != IngredientBlockers.eStayInPlace)
						{
							pData = getBlockerSkeletonData(pConfig[i, j].INGREDIENT_BLOCKER);
						}
						
						if(pData != null)
						{
							pData.GetAnimationStateData();
						}
					}
				}
			}
		}
		
		// The horizontal booster resolves through the bit-mask path of getBoosterSkeletonData to
		// the common booster skeleton.
		pData = getBoosterSkeletonData((int)IngredientBoosters.eHorizontalBooster, IngredientsType.eVeggies);
		pData.GetAnimationStateData();
		
		List<object> pDynBlockers = RYGridConfigManger.Instance().getDynamicBlockerConfig();
		if(pDynBlockers != null)
		{
			for(int i = 0; i < pDynBlockers.Count; ++i)
			{
				List<object> pBlockerConfig = pDynBlockers[i] as List<object>;
				
				// The blocker type is the first value divided by 10 with integer division, which
				// drops its last digit; for example, 123 gives blocker 12.
				IngredientBlockers pBlockerType = (IngredientBlockers)(Convert.ToInt32(pBlockerConfig[0]) / 10);
				
				pData = getBlockerSkeletonData(pBlockerType);
				
				if(pData != null)
				{
					pData.GetAnimationStateData();
				}
			}
		}
		
		// A cache miss in the per-set branch loads both the board and flying assets of the level's
		// set, so this single request warms both.
		pData = getSkeletonDataForFlying(IngredientsType.eFruits, RYGridConfigManger.Instance().getCurrentLevelIngredientSet());
		
		if(pData != null)
		{
			pData.GetAnimationStateData();
		}
	}

	
	/// <summary>
	/// Channels are written as 0-255 values divided by 255. Ingredient types not listed score in
	/// white.
	/// </summary>
	public Color getScoreTextColor(IngredientsType type)
	{
		Color col = Color.white;
		switch(type)
		{
		case IngredientsType.eSpices:
			col = new Color(218.0f/255.0f, 112.0f/255.0f, 0.0f/255.0f);
			break;
		case IngredientsType.eVeggies:
			col = new Color(65.0f/255.0f, 142.0f/255.0f, 27.0f/255.0f);
			break;
		case IngredientsType.eFruits:
			col = Color.red;
			break;
		case IngredientsType.eMilkProducts:
			col = Color.yellow;
			break;
		case IngredientsType.eMeat:
			col = new Color(245.0f/255.0f, 115.0f/255.0f, 136.0f/255.0f);
			break;
		}
		return col;
	}

	/// <summary>
	/// Searches the mBlockerParticle array; GetMaterialForBlocker searches the separate
	/// m_blockerParticlesList. The first match wins, and none gives null.
	/// </summary>
	public Material getBlockerParticlematerial(IngredientBlockers blocker)
	{
		Material pMaterial = null;
		for(int i = 0; i < mBlockerParticle.Length; ++i)
		{
			if(mBlockerParticle[i].m_blocker == blocker)
			{
				pMaterial = mBlockerParticle[i].m_material;
				break;
			}
		}
		return pMaterial;
	}

	/// <summary>
	/// Linear search over mStainInfoList; the first match wins, and null is returned for types
	/// without a stain.
	/// </summary>
	public Material getStainDropmaterial(IngredientsType type)
	{
		Material drop = null;
		for(int i = 0; i < mStainInfoList.Length; ++i)
		{
			if(mStainInfoList[i].m_type == type)
			{
				drop = mStainInfoList[i].m_material;
				break;
			}
		}

		return drop;
	}
	
	public Shader getMaskingShader()
	{
		return m_maskingShader;
	}

	public Shader getNormalShader()
	{
		return m_normalShader;
	}

	/// <summary>
	/// Linear search by side-blocker skin; the first match wins, and none gives null.
	/// </summary>
	public Material getSideBlockerMaterial(SideBlockerSkin inSkin)
	{
		Material pMaterial = null;
		for(int i = 0; i < mSideBlockerParticle.Length; ++i)
		{
			if(mSideBlockerParticle[i].m_skinType == inSkin)
			{
				pMaterial = mSideBlockerParticle[i].m_material;
				break;
			}
		}
		return pMaterial;
	}

	[SerializeField] Sprite[] m_HoneyBGSprite;

	/// <summary>
	/// Prefab component cached by GetIngredientBottle; each call instantiates a new copy from it.
	/// </summary>
	RYIngredientBottle mIngredientBottle;

	/// <summary>
	/// Starts from table 0, which is kept for e3MovesBooster whatever the set. Other boosters use
	/// the table of the matching set, or table 0 when no set matches, so m_boosterDetailsNew must
	/// be non-empty.
	/// </summary>
	BoosterDetail[] getBoosterDetailSprites(IngredientBoosters boost, IngredientsType type, IngredientSet inset)
	{
		BoosterDetail[] details = m_boosterDetailsNew[0].m_boosterDetail;
		
		if(boost != IngredientBoosters.e3MovesBooster)
		{
			for (int i = 0; i < m_boosterDetailsNew.Length; i++) {
				if(m_boosterDetailsNew[i].m_ingredientSet == inset)
				{
					details = m_boosterDetailsNew[i].m_boosterDetail;
					break;
				}
			}
		}
		else
		{
			// for 3 moves booster it is same irrespective of set
			details = m_boosterDetailsNew[0].m_boosterDetail;
		}
		return details;
	}

	/// <summary>
	/// Special events of type 1 use the two-sprite array: blue, green and purple map to 0, and
	/// yellow, red and desert map to 1. Otherwise the normal array is used: blue, yellow and red
	/// take 0, green and grass take 1, desert takes 2, purple takes 3, and any other theme takes 1.
	/// </summary>
	public Sprite getGridBackgroundSprite(GridColor colorGrid)
	{
		Sprite sprite = null;
		// The event type is read as a parameter and converted with Convert.ToInt32; only the value
		// 1 switches to the special backgrounds.
		if(RYSpecialEventManager.SharedInstance().IS_SPECIAL_EVENT_SCREEN && System.Convert.ToInt32(RYSpecialEventDetailManager.SharedInstance().GetDataFromParam(SpecialEventParam.eEventtype)) == 1)
		{
			int spriteIndex = 0;
			switch(colorGrid)
			{
			case GridColor.eNormalBlue:
			case GridColor.eNormalGreen:
			case GridColor.eNormalPurple:
				spriteIndex = 0;
				break;
			case GridColor.eNormalYellow:
			case GridColor.eNormalRed:
			case GridColor.eDesertLandBrown:
				spriteIndex = 1;
				break;
			default:
				spriteIndex = 0;
				break;
			};
			
			sprite = mSpecialEventGridBackgroundSprite[spriteIndex];
		}
		else
		{
			int spriteIndex = 0;
			switch(colorGrid)
			{
			case GridColor.eNormalBlue:
			case GridColor.eNormalYellow:
			case GridColor.eNormalRed:
				spriteIndex = 0;
				break;
			case GridColor.eNormalGreen:
				spriteIndex = 1;
				break;
			case GridColor.eNormalPurple:
				spriteIndex = 3;
				break;
			case GridColor.eDesertLandBrown:
				spriteIndex = 2;
				break;
			case GridColor.eGrassLandGreen:
				spriteIndex = 1;
				break;
			default:
				spriteIndex = 1;
				break;
			};
			sprite = mGridBackgroundSprites[spriteIndex];
		}
		return sprite;
	}

	/// <summary>
	/// UnityEngine.Random.Range with int arguments excludes the maximum, so any index from 0 to
	/// Length - 1 can result.
	/// </summary>
	public Sprite getSplashesSprite()
	{
		int index = UnityEngine.Random.Range(0, mSplashesNewTypes.Length);
		return mSplashesNewTypes[index];
	}

	/// <summary>
	/// Parses "RRGGBB" or "RRGGBBAA" after removing any '#'. For example, "308a88" gives 48, 138
	/// and 136, each divided by 255, with alpha 1. Strings shorter than six characters return
	/// magenta, and byte.Parse throws on non-hex digits.
	/// </summary>
	public Color HexToColor(string hex)
	{
		if(hex.Length < 6)
		{
			return Color.magenta;
		}
		
		hex = hex.Replace ("#","");
		string r = hex.Substring(0,2);
		string g = hex.Substring(2,2);
		string b = hex.Substring(4,2);
		
		byte r1 = byte.Parse(r,System.Globalization.NumberStyles.HexNumber);
		byte g1 = byte.Parse(g,System.Globalization.NumberStyles.HexNumber);
		byte b1 = byte.Parse(b,System.Globalization.NumberStyles.HexNumber);
		
		byte a1 = 255;
		
		// Only an exact eight-character string supplies alpha. Otherwise alpha stays 255, so a
		// seventh character on its own is ignored.
		if(hex.Length == 8)
		{
			string a = hex.Substring(6,2);
			a1 = byte.Parse(a,System.Globalization.NumberStyles.HexNumber);
		}
		
		Color newCol = new Color((float)r1/255.0f, (float)g1/255.0f, (float)b1/255.0f, (float)a1/255.0f);
		return newCol;
	}
	
	/// <summary>
	/// During a special event of type 1 the colors match the normal table, except that
	/// eHalloweenOrange also gets a color. Outside such an event, Halloween and other unlisted
	/// themes stay white.
	/// </summary>
	public Color getGridBackgroundSpriteColor(GridColor colorGrid)
	{
		Color col = Color.white;
		
		if(RYSpecialEventManager.SharedInstance().IS_SPECIAL_EVENT_SCREEN && System.Convert.ToInt32(RYSpecialEventDetailManager.SharedInstance().GetDataFromParam(SpecialEventParam.eEventtype)) == 1)
		{
			switch(colorGrid)
			{
			case GridColor.eNormalBlue:
				col = HexToColor("308a88");
				break;
			case GridColor.eDesertLandBrown:
				col = HexToColor("ca874a");
				break;
			case GridColor.eNormalGreen:
				col = HexToColor("cdf096");
				break;
			case GridColor.eGrassLandGreen:
				col = HexToColor("cdf096");
				break;
			case GridColor.eNormalRed:
				col = HexToColor("d9555f");
				break;
			case GridColor.eNormalYellow:
				col = HexToColor("acb248");
				break;
			case GridColor.eNormalPurple:
				col = HexToColor("FFD8DBFF");
				break;
			case GridColor.eHalloweenOrange:
				col = HexToColor("D97831FF");
				break;
			};
		}
		else
		{
			switch(colorGrid)
			{
			case GridColor.eNormalBlue:
				col = HexToColor("308a88"); //blue
				break;
			case GridColor.eDesertLandBrown:
				col = HexToColor("ca874a"); //brown
				break;
			case GridColor.eNormalGreen:
				col = HexToColor("cdf096");
				break;
			case GridColor.eGrassLandGreen:
				col = HexToColor("cdf096");
				break;
			case GridColor.eNormalRed:
				col = HexToColor("d9555f"); //red
				break;
			case GridColor.eNormalYellow:
				col = HexToColor("acb248");
				break;
			case GridColor.eNormalPurple:
				col = HexToColor("FFD8DBFF");
				break;
			};
		}
		return col;
	}
	
	/// <summary>
	/// Theme shadow colors parsed from hex; unlisted themes give white.
	/// </summary>
	public Color getGridColorByTheme(GridColor theme)
	{
		Color col = Color.white;
		
		// New Shadow colors
		switch(theme)
		{
		case GridColor.eNormalBlue:
			col = HexToColor("3ac0c2");
			break;
		case GridColor.eDesertLandBrown:
			col = HexToColor("f1b37f");
			break;
		case GridColor.eNormalGreen:
			col = HexToColor("a6d470");
			break;
		case GridColor.eGrassLandGreen:
			col = HexToColor("a6d470");
			break;
		case GridColor.eNormalRed:
			col = HexToColor("feaca8");
			break;
		case GridColor.eNormalYellow:
			col = HexToColor("eade81");
			break;
		case GridColor.eNormalPurple:
			col = HexToColor("ffb3c0");
			break;
		case GridColor.eHalloweenOrange:
			col = HexToColor("F4CFB5FF");
			break;
		}
		return col;
	}

	/// <summary>
	/// Overlay colors per theme. eNormalRed is written directly as floats instead of hex; unlisted
	/// themes give white.
	/// </summary>
	public Color getGridOverlayColorByTheme(GridColor theme)
	{
		Color col = Color.white;
		switch(theme)
		{
		case GridColor.eNormalBlue:
			col = HexToColor("053A5AFF");
			break;
		case GridColor.eDesertLandBrown:
			col = HexToColor("B2523CFF");
			break;
		case GridColor.eGrassLandGreen:
			col = HexToColor("138063FF");
			break;
		case GridColor.eNormalGreen:
			col = HexToColor("138063FF");
			break;
		case GridColor.eNormalRed:
			col = new Color(0.52156866f,0.22352941f,0.38431373f,1);
			break;
		case GridColor.eNormalYellow:
			col = HexToColor("9D7623");
			break;
		case GridColor.eNormalPurple:
			col = HexToColor("F988AEFF");
			break;
		case GridColor.eHalloweenOrange:
			col = HexToColor("422815FF");
			break;
		}
		return col;
	}

	/// <summary>
	/// Alternate base colors per theme; grass and normal green share one value, and unlisted themes
	/// give white.
	/// </summary>
	public Color getAlternateBaseColorByTheme(GridColor theme)
	{
		Color col = Color.white;
		
		// Alternative base colors
		switch(theme)
		{
		case GridColor.eNormalBlue:
			col = HexToColor("3faab1");
			break;
		case GridColor.eDesertLandBrown:
			col = HexToColor("DB945AFF");
			break;
		case GridColor.eNormalGreen:
			col = HexToColor("85b44e");
			break;
		case GridColor.eGrassLandGreen:
			col = HexToColor("85b44e");
			break;
		case GridColor.eNormalRed:
			col = HexToColor("ee7d93");
			break;
		case GridColor.eNormalYellow:
			col = HexToColor("dfc461");
			break;
		case GridColor.eNormalPurple:
			col = HexToColor("fb98b9");
			break;
		case GridColor.eHalloweenOrange:
			col = HexToColor("D89869FF");
			break;
		};
		return col;
	}

	/// <summary>
	/// Loads the scriptable object holding all chef sprites on the first call, then asks it for the
	/// sprite of the chef type cast from id.
	/// </summary>
	public Sprite getCharacterSprite(int id,int level = 1) {
		
		Sprite pSprite = null;
		
		if(m_allChefsSprite == null)
		{
			m_allChefsSprite = (RYAllChefsSpriteScriptableObject)Resources.Load("Chef_Sprites/All_Chef_Sprites");
		}
		
		pSprite = m_allChefsSprite.GetSpriteForChef((ChefType)id);
		
		return pSprite;
	}
	
	/// <summary>
	/// Unloads the scriptable object from memory and clears the reference, so the next
	/// getCharacterSprite call loads it again.
	/// </summary>
	public void UnloadCharacterSprite()
	{
		if(m_allChefsSprite != null)
		{
			Resources.UnloadAsset(m_allChefsSprite);	
		}
		m_allChefsSprite = null;
	}

	/// <summary>
	/// Gold bars read the gold curve; every other currency reads the star curve.
	/// </summary>
	public float valueOnRewardCurve(float value, CurrencyType currency)
	{
		if(currency == CurrencyType.eGoldBars)
			return rewardCredit.goldRewardCurve.Evaluate(value);

		return rewardCredit.starRewardCurve.Evaluate(value);
	}

	/// <summary>
	/// Builds the animation name from the ingredient prefix plus a suffix chosen by the requested
	/// animation and the cell's booster bit flags. Within each animation the booster tests run in a
	/// fixed order and the first flag found wins, so a cell holding two boosters shows the earlier
	/// one. Candy-type ingredients get "candy_frame", and an ingredient with an empty prefix
	/// returns an empty name.
	/// </summary>
	public string getExplicityIngredientAnimationNames(RYCell cell, CellAnimations cellAnim)
	{
		int boosterStrengthMultiple = cell.CELL_BOOSTER_RANGE;
		string animName = string.Empty;

		if(RYGamePlayer.SharedInstance().IsCandyTypeIngredient(cell.CELL_INDEX))
		{
			animName = "candy_frame";
		}
		else
		{
			// All three locals read the same CELL_BOOSTER_RANGE value; they only name where it is
			// used in each suffix.
			int m3BoosterRange = cell.CELL_BOOSTER_RANGE;
			int boosterRange = cell.CELL_BOOSTER_RANGE;
			int boosterType = cell.CELL_BOOSTER;

			// The prefix comes straight from CELL_INDEX; for example, index 1 gives "red_".
			animName = m_IngridientTypeName[(int)cell.CELL_INDEX];

			if(animName != string.Empty)
			{
				switch(cellAnim)
				{
				case CellAnimations.ePain:
					animName = animName + "sad";
					break;
				case CellAnimations.eHorizontalBoosterAffected:
					animName = animName + "indicator";
					break;
				case CellAnimations.eBounce:
					// Flags are tested with (boosterType & flag) == flag, so only each booster's
					// own bits need to be set. For example, a red cell with the horizontal booster
					// gives "red_hb_bounce".
					if((boosterType & (int)IngredientBoosters.eHorizontalBooster) == (int)IngredientBoosters.eHorizontalBooster)
					{
						animName = animName + "hb_bounce";
					}
					else if((boosterType & (int)IngredientBoosters.eVerticalBooster) == (int)IngredientBoosters.eVerticalBooster)
					{
						animName = animName + "vb_bounce";
					}
					else if((boosterType & (int)IngredientBoosters.eConverterBooster) == (int)IngredientBoosters.eConverterBooster)
					{
						animName = animName + "cb_bounce";
					}
					else if((boosterType & (int)IngredientBoosters.e3MovesBooster) == (int)IngredientBoosters.e3MovesBooster)
					{
						// The 3-moves and multi-converter names embed the booster range; range 3
						// gives "m3_bounce".
						animName = animName + string.Format("m{0}_bounce", m3BoosterRange);
					}
					else if((boosterType & (int)IngredientBoosters.eExtraMatchBooster) == (int)IngredientBoosters.eExtraMatchBooster)
					{
						animName = animName + string.Format("ex{0}", boosterRange);
					}
					else if((boosterType & (int)IngredientBoosters.eBomberBooster) == (int)IngredientBoosters.eBomberBooster)
					{
						animName = animName + "bb_bounce";
					}
					else if((boosterType & (int)IngredientBoosters.eCrossBlaster) == (int)IngredientBoosters.eCrossBlaster)
					{
						animName = animName + "cross_bounce";
					}
					else if((boosterType & (int)IngredientBoosters.eDiagonalBooster) == (int)IngredientBoosters.eDiagonalBooster)
					{
						animName = animName + "diagonal_bounce";
					}
					else if((boosterType & (int)IngredientBoosters.eMultipleIngredientConverter) == (int)IngredientBoosters.eMultipleIngredientConverter)
					{
						animName = animName + string.Format("mul{0}", boosterStrengthMultiple);
					}
					else if((boosterType & (int)IngredientBoosters.eMagicalHatBooster) == (int)IngredientBoosters.eMagicalHatBooster)
					{
						animName = animName + "hat";
					}
					else if((boosterType & (int)IngredientBoosters.eElfBooster) == (int)IngredientBoosters.eElfBooster)
					{
						animName = animName + "elf_bag";
					}
					else if((boosterType & (int)IngredientBoosters.ePestBuster) == (int)IngredientBoosters.ePestBuster)
					{
						animName = animName + "pest";
					}
					else if((boosterType & (int)IngredientBoosters.eIngredientRotator) == (int)IngredientBoosters.eIngredientRotator)
					{
						animName = animName + "rt_idle";
					}
					else
					{
						animName = animName + "bounce";
					}
					break;
				// For eChop the rotator is tested first, unlike the other animations, where it
				// comes last.
				case CellAnimations.eChop:
					if((boosterType & (int)IngredientBoosters.eIngredientRotator) == (int)IngredientBoosters.eIngredientRotator)
					{
						animName = animName + "rt_idle";
					}
					else if((boosterType & (int)IngredientBoosters.eHorizontalBooster) == (int)IngredientBoosters.eHorizontalBooster)
					{
						animName = animName + "hb_selected";
					}
					else if((boosterType & (int)IngredientBoosters.eCrossBlaster) == (int)IngredientBoosters.eCrossBlaster)
					{
						animName = animName + "cross_selected";
					}
					else if((boosterType & (int)IngredientBoosters.eDiagonalBooster) == (int)IngredientBoosters.eDiagonalBooster)
					{
						animName = animName + "diagonal_selected";
					}
					else if((boosterType & (int)IngredientBoosters.eMultipleIngredientConverter) == (int)IngredientBoosters.eMultipleIngredientConverter)
					{
						animName = animName + string.Format("mul{0}_selected", boosterStrengthMultiple);
					}
					else if((boosterType & (int)IngredientBoosters.eVerticalBooster) == (int)IngredientBoosters.eVerticalBooster)
					{
						animName = animName + "vb_selected";
					}
					else if((boosterType & (int)IngredientBoosters.eBomberBooster) == (int)IngredientBoosters.eBomberBooster)
					{
						animName = animName + "bb_selected";
					}
					else if((boosterType & (int)IngredientBoosters.e3MovesBooster) == (int)IngredientBoosters.e3MovesBooster)
					{
						animName = animName + string.Format("m{0}_selected", m3BoosterRange);
					}
					else if((boosterType & (int)IngredientBoosters.eExtraMatchBooster) == (int)IngredientBoosters.eExtraMatchBooster)
					{
						// The extra-match selected name replaces the whole string instead of
						// appending, so it carries no ingredient prefix: range 2 gives
						// "ex2_selected".
						animName = string.Format("ex{0}_selected", boosterRange);
					}
					else if((boosterType & (int)IngredientBoosters.ePestBuster) == (int)IngredientBoosters.ePestBuster)
					{
						animName = animName + "pest_selected";
					}
					else if((boosterType & (int)IngredientBoosters.eMagicalHatBooster) == (int)IngredientBoosters.eMagicalHatBooster)
					{
						animName = animName + "hat_selected";
					}
					else if((boosterType & (int)IngredientBoosters.eElfBooster) == (int)IngredientBoosters.eElfBooster)
					{
						animName = animName + "elf_bag_selected";
					}
					else if((boosterType & (int)IngredientBoosters.eConverterBooster) == (int)IngredientBoosters.eConverterBooster)
					{
						animName = animName + "cb_selected";
					}
					else
					{
						animName = animName + "sliced";
					}
					break;
				case CellAnimations.eIdle:
					if((boosterType & (int)IngredientBoosters.eHorizontalBooster) == (int)IngredientBoosters.eHorizontalBooster)
					{
						animName = animName + "hb";
					}
					else if((boosterType & (int)IngredientBoosters.eVerticalBooster) == (int)IngredientBoosters.eVerticalBooster)
					{
						animName = animName + "vb";
					}
					else if((boosterType & (int)IngredientBoosters.eConverterBooster) == (int)IngredientBoosters.eConverterBooster)
					{
						animName = animName + "cb";
					}
					else if((boosterType & (int)IngredientBoosters.e3MovesBooster) == (int)IngredientBoosters.e3MovesBooster)
					{
						animName = animName + string.Format("m{0}", m3BoosterRange);
					}
					else if((boosterType & (int)IngredientBoosters.eExtraMatchBooster) == (int)IngredientBoosters.eExtraMatchBooster)
					{
						animName = animName + string.Format("ex{0}", boosterRange);
					}
					else if((boosterType & (int)IngredientBoosters.eBomberBooster) == (int)IngredientBoosters.eBomberBooster)
					{
						animName = animName + "bb";
					}
					else if((boosterType & (int)IngredientBoosters.eCrossBlaster) == (int)IngredientBoosters.eCrossBlaster)
					{
						animName = animName + "cross";
					}
					else if((boosterType & (int)IngredientBoosters.eDiagonalBooster) == (int)IngredientBoosters.eDiagonalBooster)
					{
						animName = animName + "diagonal";
					}
					else if((boosterType & (int)IngredientBoosters.eMultipleIngredientConverter) == (int)IngredientBoosters.eMultipleIngredientConverter)
					{
						animName = animName + string.Format("mul{0}", boosterStrengthMultiple);
					}
					else if((boosterType & (int)IngredientBoosters.ePestBuster) == (int)IngredientBoosters.ePestBuster)
					{
						animName = animName + "pest";
					}
					else if((boosterType & (int)IngredientBoosters.eMagicalHatBooster) == (int)IngredientBoosters.eMagicalHatBooster)
					{
						animName = animName + "hat";
					}
					else if((boosterType & (int)IngredientBoosters.eElfBooster) == (int)IngredientBoosters.eElfBooster)
					{
						animName = animName + "elf_bag";
					}
					else if((boosterType & (int)IngredientBoosters.eIngredientRotator) == (int)IngredientBoosters.eIngredientRotator)
					{
						animName = animName + "rt_idle";
					}
					else if(RYGamePlayer.SharedInstance().kItemTypesIngredients.Contains(cell.CELL_INDEX))
					{
						animName = animName + "idle";
					}
					else
					{
						animName = animName + "frame";
					}
					break;
				// ePressed adds a booster part ending in '_' (or nothing) and then "selected",
				// giving for example "red_vb_selected" or plain "red_selected". The pest, hat and
				// elf parts have no underscore, so they give names such as "red_pestselected".
				case CellAnimations.ePressed:
					if((boosterType & (int)IngredientBoosters.eHorizontalBooster) == (int)IngredientBoosters.eHorizontalBooster)
					{
						animName = animName + "hb_";
					}
					else if((boosterType & (int)IngredientBoosters.eVerticalBooster) == (int)IngredientBoosters.eVerticalBooster)
					{
						animName = animName + "vb_";
					}
					else if((boosterType & (int)IngredientBoosters.eConverterBooster) == (int)IngredientBoosters.eConverterBooster)
					{
						animName = animName + "cb_";
					}
					else if((boosterType & (int)IngredientBoosters.e3MovesBooster) == (int)IngredientBoosters.e3MovesBooster)
					{
						animName = animName + string.Format("m{0}_", m3BoosterRange);
					}
					else if((boosterType & (int)IngredientBoosters.eExtraMatchBooster) == (int)IngredientBoosters.eExtraMatchBooster)
					{
						animName = animName + string.Format("ex{0}_", boosterRange);
					}
					else if((boosterType & (int)IngredientBoosters.ePestBuster) == (int)IngredientBoosters.ePestBuster)
					{
						animName = animName + "pest";
					}
					else if((boosterType & (int)IngredientBoosters.eBomberBooster) == (int)IngredientBoosters.eBomberBooster)
					{
						animName = animName + "bb_";
					}
					else if((boosterType & (int)IngredientBoosters.eCrossBlaster) == (int)IngredientBoosters.eCrossBlaster)
					{
						animName = animName + "cross_";
					}
					else if((boosterType & (int)IngredientBoosters.eDiagonalBooster) == (int)IngredientBoosters.eDiagonalBooster)
					{
						animName = animName + "diagonal_";
					}
					else if((boosterType & (int)IngredientBoosters.eMultipleIngredientConverter) == (int)IngredientBoosters.eMultipleIngredientConverter)
					{
						animName = animName + string.Format("mul{0}_", boosterStrengthMultiple);
					}
					else if((boosterType & (int)IngredientBoosters.eMagicalHatBooster) == (int)IngredientBoosters.eMagicalHatBooster)
					{
						animName = animName + "hat";
					}
					else if((boosterType & (int)IngredientBoosters.eElfBooster) == (int)IngredientBoosters.eElfBooster)
					{
						animName = animName + "elf_bag";
					}
					else if((boosterType & (int)IngredientBoosters.eIngredientRotator) == (int)IngredientBoosters.eIngredientRotator)
					{
						animName = animName + "rt_";
					}

					animName = animName + "selected";
					break;
				// Without a booster the loop name is "selected_loop"; booster cases reuse their
				// *_selected names.
				case CellAnimations.ePressedLoop:
					if((boosterType & (int)IngredientBoosters.eHorizontalBooster) == (int)IngredientBoosters.eHorizontalBooster)
					{
						animName = animName + "hb_selected";
					}
					else if((boosterType & (int)IngredientBoosters.eVerticalBooster) == (int)IngredientBoosters.eVerticalBooster)
					{
						animName = animName + "vb_selected";
					}
					else if((boosterType & (int)IngredientBoosters.eConverterBooster) == (int)IngredientBoosters.eConverterBooster)
					{
						animName = animName + "cb_selected";
					}
					else if((boosterType & (int)IngredientBoosters.e3MovesBooster) == (int)IngredientBoosters.e3MovesBooster)
					{
						animName = animName + string.Format("m{0}_selected", m3BoosterRange);
					}
					else if((boosterType & (int)IngredientBoosters.eExtraMatchBooster) == (int)IngredientBoosters.eExtraMatchBooster)
					{
						animName = string.Format("ex{0}_selected", boosterRange);
					}
					else if((boosterType & (int)IngredientBoosters.ePestBuster) == (int)IngredientBoosters.ePestBuster)
					{
						animName = animName + "pest_selected";
					}
					else if((boosterType & (int)IngredientBoosters.eBomberBooster) == (int)IngredientBoosters.eBomberBooster)
					{
						animName = animName + "bb_selected";
					}
					else if((boosterType & (int)IngredientBoosters.eCrossBlaster) == (int)IngredientBoosters.eCrossBlaster)
					{
						animName = animName + "cross_selected";
					}
					else if((boosterType & (int)IngredientBoosters.eDiagonalBooster) == (int)IngredientBoosters.eDiagonalBooster)
					{
						animName = animName + "diagonal_selected";
					}
					else if((boosterType & (int)IngredientBoosters.eMultipleIngredientConverter) == (int)IngredientBoosters.eMultipleIngredientConverter)
					{
						animName = animName + string.Format("mul{0}_selected", boosterStrengthMultiple);
					}
					else if((boosterType & (int)IngredientBoosters.eIngredientRotator) == (int)IngredientBoosters.eIngredientRotator)
					{
						animName = animName + "rt_idle";
					}
					else if((boosterType & (int)IngredientBoosters.eMagicalHatBooster) == (int)IngredientBoosters.eMagicalHatBooster)
					{
						animName = animName + "hat_selected";
					}
					else if((boosterType & (int)IngredientBoosters.eElfBooster) == (int)IngredientBoosters.eElfBooster)
					{
						animName = animName + "elf_bag_selected";
					}
					else
					{
						animName = animName + "selected_loop";
					}
					break;
				// Without a booster the loop name is "sliced_loop". Booster cases reuse the
				// selected names, and the rotator keeps "rt_idle".
				case CellAnimations.eChopLoop:
					if((boosterType & (int)IngredientBoosters.eHorizontalBooster) == (int)IngredientBoosters.eHorizontalBooster)
					{
						animName = animName + "hb_selected";
					}
					else if((boosterType & (int)IngredientBoosters.eVerticalBooster) == (int)IngredientBoosters.eVerticalBooster)
					{
						animName = animName + "vb_selected";
					}
					else if((boosterType & (int)IngredientBoosters.eBomberBooster) == (int)IngredientBoosters.eBomberBooster)
					{
						animName = animName + "bb_selected";
					}
					else if((boosterType & (int)IngredientBoosters.e3MovesBooster) == (int)IngredientBoosters.e3MovesBooster)
					{
						animName = animName + string.Format("m{0}_selected", m3BoosterRange);
					}
					else if((boosterType & (int)IngredientBoosters.eExtraMatchBooster) == (int)IngredientBoosters.eExtraMatchBooster)
					{
						animName = string.Format("ex{0}_selected", boosterRange);
					}
					else if((boosterType & (int)IngredientBoosters.ePestBuster) == (int)IngredientBoosters.ePestBuster)
					{
						animName = animName + "pest_selected";
					}
					else if((boosterType & (int)IngredientBoosters.eMagicalHatBooster) == (int)IngredientBoosters.eMagicalHatBooster)
					{
						animName = animName + "hat_selected";
					}
					else if((boosterType & (int)IngredientBoosters.eElfBooster) == (int)IngredientBoosters.eElfBooster)
					{
						animName = animName + "elf_bag_selected";
					}
					else if((boosterType & (int)IngredientBoosters.eCrossBlaster) == (int)IngredientBoosters.eCrossBlaster)
					{
						animName = animName + "cross_selected";
					}
					else if((boosterType & (int)IngredientBoosters.eDiagonalBooster) == (int)IngredientBoosters.eDiagonalBooster)
					{
						animName = animName + "diagonal_selected";
					}
					else if((boosterType & (int)IngredientBoosters.eMultipleIngredientConverter) == (int)IngredientBoosters.eMultipleIngredientConverter)
					{
						animName = animName + string.Format("mul{0}_selected", boosterStrengthMultiple);
					}
					else if((boosterType & (int)IngredientBoosters.eIngredientRotator) == (int)IngredientBoosters.eIngredientRotator)
					{
						animName = animName + "rt_idle";
					}
					else
					{
						animName = animName + "sliced_loop";
					}
					break;
				// Without a booster the name ends in "transparent", which getAnimationByName maps
				// back to eInActive.
				case CellAnimations.eInActive:
					if((boosterType & (int)IngredientBoosters.eHorizontalBooster) == (int)IngredientBoosters.eHorizontalBooster)
					{
						animName = animName + "hb";
					}
					else if((boosterType & (int)IngredientBoosters.eVerticalBooster) == (int)IngredientBoosters.eVerticalBooster)
					{
						animName = animName + "vb";
					}
					else if((boosterType & (int)IngredientBoosters.e3MovesBooster) == (int)IngredientBoosters.e3MovesBooster)
					{
						animName = animName + string.Format("m{0}", m3BoosterRange);
					}
					else if((boosterType & (int)IngredientBoosters.ePestBuster) == (int)IngredientBoosters.ePestBuster)
					{
						animName = animName + "pest";
					}
					else if((boosterType & (int)IngredientBoosters.eMagicalHatBooster) == (int)IngredientBoosters.eMagicalHatBooster)
					{
						animName = animName + "hat";
					}
					else if((boosterType & (int)IngredientBoosters.eElfBooster) == (int)IngredientBoosters.eElfBooster)
					{
						animName = animName + "elf_bag";
					}
					else if((boosterType & (int)IngredientBoosters.eExtraMatchBooster) == (int)IngredientBoosters.eExtraMatchBooster)
					{
						animName = animName + string.Format("ex{0}", boosterRange);
					}
					else if((boosterType & (int)IngredientBoosters.eConverterBooster) == (int)IngredientBoosters.eConverterBooster)
					{
						animName = animName + "cb";
					}
					else if((boosterType & (int)IngredientBoosters.eBomberBooster) == (int)IngredientBoosters.eBomberBooster)
					{
						animName = animName + "bb";
					}

					else if((boosterType & (int)IngredientBoosters.eCrossBlaster) == (int)IngredientBoosters.eCrossBlaster)
					{
						animName = animName + "cross";
					}
					else if((boosterType & (int)IngredientBoosters.eDiagonalBooster) == (int)IngredientBoosters.eDiagonalBooster)
					{
						animName = animName + "diagonal";
					}

					else if((boosterType & (int)IngredientBoosters.eMultipleIngredientConverter) == (int)IngredientBoosters.eMultipleIngredientConverter)
					{
						animName = animName + string.Format("mul{0}", boosterStrengthMultiple);
					}
					else if((boosterType & (int)IngredientBoosters.eIngredientRotator) == (int)IngredientBoosters.eIngredientRotator)
					{
						animName = animName + "rt_idle";
					}
					else
					{
						animName = animName + "transparent";
					}
					break;
				// eNone gives the static frame, or the booster's static name when a booster is
				// present.
				case CellAnimations.eNone:
					if((boosterType & (int)IngredientBoosters.eHorizontalBooster) == (int)IngredientBoosters.eHorizontalBooster)
					{
						animName = animName + "hb";
					}
					else if((boosterType & (int)IngredientBoosters.eVerticalBooster) == (int)IngredientBoosters.eVerticalBooster)
					{
						animName = animName + "vb";
					}
					else if((boosterType & (int)IngredientBoosters.eConverterBooster) == (int)IngredientBoosters.eConverterBooster)
					{
						animName = animName + "cb";
					}
					else if((boosterType & (int)IngredientBoosters.e3MovesBooster) == (int)IngredientBoosters.e3MovesBooster)
					{
						animName = animName + string.Format("m{0}", m3BoosterRange);
					}
					else if((boosterType & (int)IngredientBoosters.eExtraMatchBooster) == (int)IngredientBoosters.eExtraMatchBooster)
					{
						animName = animName + string.Format("ex{0}", boosterRange);
					}
					else if((boosterType & (int)IngredientBoosters.ePestBuster) == (int)IngredientBoosters.ePestBuster)
					{
						animName = animName + "pest";
					}
					else if((boosterType & (int)IngredientBoosters.eMagicalHatBooster) == (int)IngredientBoosters.eMagicalHatBooster)
					{
						animName = animName + "hat";
					}
					else if((boosterType & (int)IngredientBoosters.eElfBooster) == (int)IngredientBoosters.eElfBooster)
					{
						animName = animName + "elf_bag";
					}
					else if((boosterType & (int)IngredientBoosters.eBomberBooster) == (int)IngredientBoosters.eBomberBooster)
					{
						animName = animName + "bb";
					}
					else if((boosterType & (int)IngredientBoosters.eCrossBlaster) == (int)IngredientBoosters.eCrossBlaster)
					{
						animName = animName + "cross";
					}
					else if((boosterType & (int)IngredientBoosters.eDiagonalBooster) == (int)IngredientBoosters.eDiagonalBooster)
					{
						animName = animName + "diagonal";
					}
					else if((boosterType & (int)IngredientBoosters.eMultipleIngredientConverter) == (int)IngredientBoosters.eMultipleIngredientConverter)
					{
						animName = animName + string.Format("mul{0}", boosterStrengthMultiple);
					}
					else if((boosterType & (int)IngredientBoosters.eIngredientRotator) == (int)IngredientBoosters.eIngredientRotator)
					{
						animName = animName + "rt_idle";
					}
					else
					{
						animName = animName + "frame";
					}
					break;
				// Any other animation returns an empty name.
				default:
					animName = string.Empty;
					break;
				}
			}
		}
		return animName;
	}

	/// <summary>
	/// Gives the name for previewing a booster on an ingredient, independent of any board cell.
	/// When inRange is -1, the range comes from the chef's upgrade data at the stored upgrade and
	/// evolve levels for that chef; otherwise inRange is used as given. For example, a red
	/// ingredient with e3MovesBooster and range 2 gives "red_m2".
	/// </summary>
	public string getIngredientBoosterAnimationNames(int chefID, IngredientsType inType, IngredientBoosters inBooster, int inRange = -1)
	{
		string animName = string.Empty;
		int upgradeLevel = RYUserConfigManager.SharedInstance().GetChefUpgradeLevel((ChefType)chefID);
		int evolveLevel = RYUserConfigManager.SharedInstance().GetChefEvolveLevel((ChefType)chefID);
		// Convert.ToInt16 converts the config value and throws if it is not numeric or does not
		// fit in Int16.
		int boosterRange = inRange == -1 ? Convert.ToInt16(RYChefDetailManager.SharedInstance().GetChefUpgradeData(chefID, ChefParam.eBoosterRange, upgradeLevel, evolveLevel)) : inRange;

		animName = m_IngridientTypeName[(int)inType];
		if(animName != string.Empty)
		{
			switch(inBooster)
			{
			case IngredientBoosters.eHorizontalBooster:
				animName = animName + "hb";
				break;
			case IngredientBoosters.eVerticalBooster:
				animName = animName + "vb";
				break;
			case IngredientBoosters.eBomberBooster:
				animName = animName + "bb";
				break;
			case IngredientBoosters.eConverterBooster:
				animName = animName + "cb";
				break;
			case IngredientBoosters.e3MovesBooster:
				animName = animName + string.Format("m{0}", boosterRange);
				break;
			case IngredientBoosters.eExtraMatchBooster:
				animName = animName + string.Format("ex{0}", boosterRange);
				break;
			case IngredientBoosters.ePestBuster:
				animName = animName + "pest";
				break;
			case IngredientBoosters.eMagicalHatBooster:
				animName = animName + "hat";
				break;
			case IngredientBoosters.eElfBooster:
				animName = animName + "elf_bag";
				break;
			case IngredientBoosters.eCrossBlaster:
				animName = animName + "cross";
				break;
			case IngredientBoosters.eDiagonalBooster:
				animName = animName + "diagonal";
				break;
			case IngredientBoosters.eMultipleIngredientConverter:
				animName = animName + string.Format("mul{0}", boosterRange);
				break;
			// The rotator reuses the extra-match "ex{range}" form here.
			case IngredientBoosters.eIngredientRotator:
				animName = animName + string.Format("ex{0}", boosterRange);
				break;
			// Unlisted boosters give the prefix followed by "idle".
			default:
				animName = animName + "idle";
				break;
			}
		}
		return animName;
	}

	/// <summary>
	/// Static frame names for blockers in the popper. The breakable blocker zero-pads its level
	/// ("b_lvl_02_idle" for strength 2), while most others do not ("b_lvl_2_idle"). The candy
	/// basket switches to its second idle once chocolate has been collected, and unlisted blockers
	/// return empty.
	/// </summary>
	public string getBlockerFrameNameForPopper(IngredientBlockers type, int strength)
	{
		string frameName = string.Empty;
		switch(type)
		{
		case IngredientBlockers.eBreakableBlocker:
			frameName = string.Format("b_lvl_0{0}_idle", strength);
			break;
		case IngredientBlockers.eWaterSink4:
		case IngredientBlockers.eRedPot:
		case IngredientBlockers.ePinkPot:
		case IngredientBlockers.eGreenPot:
		case IngredientBlockers.eYellowPot:
		case IngredientBlockers.eBrownPot:
		case IngredientBlockers.eWoodenCrate:
		case IngredientBlockers.eCrabCrate:
		case IngredientBlockers.ePlant:
		case IngredientBlockers.eBreadToaster:
		case IngredientBlockers.ePopCornMachine:
		case IngredientBlockers.eStationaryChickenEgg:
		case IngredientBlockers.eMussels:
		case IngredientBlockers.eGarabage:
		case IngredientBlockers.eGrinder:
		case IngredientBlockers.eGarden:
		case IngredientBlockers.eDesert:
		case IngredientBlockers.eBread:
		case IngredientBlockers.ePopCorn:
		case IngredientBlockers.eBlueberry:
		case IngredientBlockers.eWobblyJelly:
		case IngredientBlockers.eHoneyJar:
		case IngredientBlockers.eIceCube:
			frameName = string.Format("b_lvl_{0}_idle", strength);
			break;
		case IngredientBlockers.eChocolateMonster:
		case IngredientBlockers.eJumpingChocolateMonster:
			frameName = string.Format("choco_eater_{0}_idle", strength);
			break;
		case IngredientBlockers.ePumpkin:
			frameName = "pumpkin_idle";
			break;
		case IngredientBlockers.eJumpingBunny:
			frameName = "idle";
			break;
		case IngredientBlockers.eCandyBasket:
			frameName = "basket_idle";
			if(RYGamePlayer.SharedInstance().CHOCOLATE_COLLECTED)
			{
				frameName = "basket_idle2";
			}
			break;
		case IngredientBlockers.eHoney:
			frameName = "b_lvl_4_idle";
			break;
		default:
			frameName = string.Empty;
			break;
		}
		return frameName;
	}

	/// <summary>
	/// Only the five basic ingredient types have popper frames; for example, eFruits gives its
	/// prefix plus "frame". Other types return empty.
	/// </summary>
	public string getIngridientFrameNameForPopper(IngredientsType type)
	{
		string frameName = string.Empty;
		switch(type)
		{
		case IngredientsType.eFruits:
		case IngredientsType.eVeggies:
		case IngredientsType.eMilkProducts:
		case IngredientsType.eSpices:
		case IngredientsType.eMeat:
			frameName = m_IngridientTypeName[(int)type];
			frameName = frameName + "frame";
			break;
		default:
			frameName = string.Empty;
			break;
		}
		return frameName;
	}

	/// <summary>
	/// Main animation-name builder for a board cell, dispatching on cell type. Normal and star
	/// cells combine the ingredient prefix with an animation and booster suffix, much like
	/// getExplicityIngredientAnimationNames. Blocker-style cell types format templates with their
	/// strength. Wobbly-jelly blockers are matched by blocker after all cell types; other unhandled
	/// cells, and animations a branch does not list, return an empty name.
	/// </summary>
	public string getIngridientAnimationNames(RYCell cell, CellAnimations cellAnim, bool withlidForHoney = false)
	{
		string animName = string.Empty;
		
			
		int boosterType = cell.CELL_BOOSTER;
		
		CellTypes cellType = cell.CELL_TYPE;
								
		// Used in the breakable-blocker branch to give color-specific blockers the level
		// templates.
		bool isColorSpecificBlocker = RYGamePlayer.SharedInstance().IsColorSpecificBlocker(cell.CELL_BLOCKER);

		int boosterStrengthMultiple = cell.CELL_BOOSTER_RANGE;
		int boosterRange = cell.CELL_BOOSTER_RANGE;
		int m3BoosterRange = cell.CELL_BOOSTER_RANGE;

		if(cell.CELL_TYPE == CellTypes.eNormal || cell.CELL_TYPE == CellTypes.eStar)
		{
			// Indices past the prefix table get the prefix "exception_" instead of throwing, which
			// gives names such as "exception_idle".
			if ((int)cell.CELL_INDEX >= m_IngridientTypeName.Length) {
				animName = "exception_";	
			}else {
				animName = m_IngridientTypeName[(int)cell.CELL_INDEX];	
			}

			if(animName != string.Empty)
			{
				switch(cellAnim)
				{
				case CellAnimations.eHorizontalBoosterAffected:
					animName = animName +  "indicator";
					break;
				case CellAnimations.ePain:
					animName = animName +  "sad";
					break;
				case CellAnimations.eBounce:
					// A 3-moves rainbow cell is checked before every other booster and gets
					// "m{range}" with no bounce part; at range 2 that is the prefix plus "m2".
					if((boosterType & (int)IngredientBoosters.e3MovesBooster) == (int)IngredientBoosters.e3MovesBooster && cell.CELL_INDEX == IngredientsType.eRainbow)
					{
						animName = animName + string.Format("m{0}",m3BoosterRange);
					}
					else if((boosterType & (int)IngredientBoosters.eHorizontalBooster) == (int)IngredientBoosters.eHorizontalBooster)
					{
						animName = animName +  "hb_bounce";
					}
					else if((boosterType & (int)IngredientBoosters.eVerticalBooster) == (int)IngredientBoosters.eVerticalBooster)
					{
						animName = animName +  "vb_bounce";
					}
					else if((boosterType & (int)IngredientBoosters.eConverterBooster) == (int)IngredientBoosters.eConverterBooster)
					{	
						animName = animName +  "cb_bounce";
					}

					else if((boosterType & (int)IngredientBoosters.eBomberBooster) == (int)IngredientBoosters.eBomberBooster)
					{	
						animName = animName + "bb_bounce";
					}
					else if((boosterType & (int)IngredientBoosters.e3MovesBooster) == (int)IngredientBoosters.e3MovesBooster)
					{
						animName = animName + string.Format("m{0}_bounce",m3BoosterRange);
					}
					else if((boosterType & (int)IngredientBoosters.eExtraMatchBooster) == (int)IngredientBoosters.eExtraMatchBooster)
					{	
						animName = animName + string.Format("ex{0}",boosterRange); 
					}
					else if((boosterType & (int)IngredientBoosters.ePestBuster) == (int)IngredientBoosters.ePestBuster)
					{
						animName = animName + "pest"; 
					}
					else if((boosterType & (int)IngredientBoosters.eMagicalHatBooster) == (int)IngredientBoosters.eMagicalHatBooster)
					{
						animName = animName + "hat"; 
					}
					else if((boosterType & (int)IngredientBoosters.eElfBooster) == (int)IngredientBoosters.eElfBooster)
					{
						animName = animName + "elf_bag"; 
					}
					else if((boosterType & (int)IngredientBoosters.eCrossBlaster) == (int)IngredientBoosters.eCrossBlaster)
					{
						animName = animName + "cross_bounce"; 
					}
					else if((boosterType & (int)IngredientBoosters.eDiagonalBooster) == (int)IngredientBoosters.eDiagonalBooster)
					{
						animName = animName + "diagonal_bounce"; 
					}
					else if((boosterType & (int)IngredientBoosters.eMultipleIngredientConverter) == (int)IngredientBoosters.eMultipleIngredientConverter)
					{
						// The multi-converter bounce reuses its selected animation; for example,
						// range 2 gives "mul2_selected".
						animName = animName + string.Format("mul{0}_selected", boosterStrengthMultiple);
					}
					else if((boosterType & (int)IngredientBoosters.eIngredientRotator) == (int)IngredientBoosters.eIngredientRotator)
					{
						animName = animName + "rt_idle"; 
					}
					else
					{
						// Both branches append "bounce", so star cells bounce like normal cells.
						if(cell.CELL_TYPE == CellTypes.eStar)
						{
							animName = animName + "bounce";	
						}
						else
						{
							animName = animName +  "bounce";
						}
					}
					break;
				case CellAnimations.eChop:
					if((boosterType & (int)IngredientBoosters.e3MovesBooster) == (int)IngredientBoosters.e3MovesBooster && cell.CELL_INDEX == IngredientsType.eRainbow)
					{
						animName = animName + string.Format("m{0}_selected",m3BoosterRange);
					}
					else if((boosterType & (int)IngredientBoosters.eHorizontalBooster) == (int)IngredientBoosters.eHorizontalBooster)
					{
						animName = animName + "hb_selected";
					}
					else if((boosterType & (int)IngredientBoosters.eCrossBlaster) == (int)IngredientBoosters.eCrossBlaster)
					{
						animName = animName + "cross_selected"; 
					}
					else if((boosterType & (int)IngredientBoosters.eDiagonalBooster) == (int)IngredientBoosters.eDiagonalBooster)
					{
						animName = animName + "diagonal_selected"; 
					}
					else if((boosterType & (int)IngredientBoosters.eConverterBooster) == (int)IngredientBoosters.eConverterBooster)
					{	
						animName = animName + "cb_selected";
					}
					else if((boosterType & (int)IngredientBoosters.eMultipleIngredientConverter) == (int)IngredientBoosters.eMultipleIngredientConverter)
					{
						animName = animName + string.Format("mul{0}_selected", boosterStrengthMultiple);
					}
					else if((boosterType & (int)IngredientBoosters.eBomberBooster) == (int)IngredientBoosters.eBomberBooster)
					{	
						animName = animName + "bb_selected";
					}
					else if((boosterType & (int)IngredientBoosters.e3MovesBooster) == (int)IngredientBoosters.e3MovesBooster)
					{
						animName = animName + string.Format("m{0}_selected",m3BoosterRange);
					}
					else if((boosterType & (int)IngredientBoosters.eExtraMatchBooster) == (int)IngredientBoosters.eExtraMatchBooster)
					{
						animName = string.Format("ex{0}_selected",boosterRange); 
					}
					else if((boosterType & (int)IngredientBoosters.ePestBuster) == (int)IngredientBoosters.ePestBuster)
					{
						animName = animName + "pest_selected"; 
					}
					else if((boosterType & (int)IngredientBoosters.eMagicalHatBooster) == (int)IngredientBoosters.eMagicalHatBooster)
					{
						animName = animName + "hat_selected"; 
					}
					else if((boosterType & (int)IngredientBoosters.eElfBooster) == (int)IngredientBoosters.eElfBooster)
					{
						animName = animName + "elf_bag_selected"; 
					}
					else if((boosterType & (int)IngredientBoosters.eIngredientRotator) == (int)IngredientBoosters.eIngredientRotator)
					{
						animName = animName + "rt_sliced"; 
					}
					else
					{
						// Star cells without a booster show their static frame instead of a sliced
						// animation.
						if(cell.CELL_TYPE == CellTypes.eStar)
						{
							animName = animName + "frame";	
						}
						else
						{
							animName = animName + "sliced";
						}
					}
					break;
				case CellAnimations.eIdle:
					if((boosterType & (int)IngredientBoosters.e3MovesBooster) == (int)IngredientBoosters.e3MovesBooster && cell.CELL_INDEX == IngredientsType.eRainbow)
					{
						animName = animName + string.Format("m{0}",m3BoosterRange);
					}
					else if((boosterType & (int)IngredientBoosters.eHorizontalBooster) == (int)IngredientBoosters.eHorizontalBooster)
					{
						animName = animName + "hb";
					}
					else if((boosterType & (int)IngredientBoosters.eVerticalBooster) == (int)IngredientBoosters.eVerticalBooster)
					{
						animName = animName + "vb";
					}
					else if((boosterType & (int)IngredientBoosters.eConverterBooster) == (int)IngredientBoosters.eConverterBooster)
					{
						animName = animName + "cb";
					}
					else if((boosterType & (int)IngredientBoosters.eBomberBooster) == (int)IngredientBoosters.eBomberBooster)
					{   
						animName = animName + "bb";
					}
					else if((boosterType & (int)IngredientBoosters.e3MovesBooster) == (int)IngredientBoosters.e3MovesBooster)
					{   
						animName = animName + string.Format("m{0}",m3BoosterRange);
					}
					else if((boosterType & (int)IngredientBoosters.eExtraMatchBooster) == (int)IngredientBoosters.eExtraMatchBooster)
					{   
						animName = animName + string.Format("ex{0}",boosterRange);
					}
					else if((boosterType & (int)IngredientBoosters.ePestBuster) == (int)IngredientBoosters.ePestBuster)
					{
						animName = animName + "pest";
					}
					else if((boosterType & (int)IngredientBoosters.eMagicalHatBooster) == (int)IngredientBoosters.eMagicalHatBooster)
					{
						animName = animName + "hat";
					}
					else if((boosterType & (int)IngredientBoosters.eElfBooster) == (int)IngredientBoosters.eElfBooster)
					{
						animName = animName + "elf_bag";
					}
					else if((boosterType & (int)IngredientBoosters.eCrossBlaster) == (int)IngredientBoosters.eCrossBlaster)
					{
						animName = animName + "cross"; 
					}
					else if((boosterType & (int)IngredientBoosters.eDiagonalBooster) == (int)IngredientBoosters.eDiagonalBooster)
					{
						animName = animName + "diagonal"; 
					}
					else if((boosterType & (int)IngredientBoosters.eMultipleIngredientConverter) == (int)IngredientBoosters.eMultipleIngredientConverter)
					{   
						animName = animName + string.Format("mul{0}", boosterStrengthMultiple);
					}
					else if((boosterType & (int)IngredientBoosters.eIngredientRotator) == (int)IngredientBoosters.eIngredientRotator)
					{   
						animName = animName + "rt_idle"; 
					}
					else
					{
						// Unlike the explicit builder, a booster-free cell here idles with "idle"
						// for every ingredient.
						animName =  animName + "idle";
					}
					break;
				case CellAnimations.ePressed:
					if((boosterType & (int)IngredientBoosters.e3MovesBooster) == (int)IngredientBoosters.e3MovesBooster && cell.CELL_INDEX == IngredientsType.eRainbow)
					{
						animName = animName + string.Format("m{0}_", m3BoosterRange);
					}
					else if((boosterType & (int)IngredientBoosters.eHorizontalBooster) == (int)IngredientBoosters.eHorizontalBooster)
					{
						animName = animName + "hb_";
					}
					else if((boosterType & (int)IngredientBoosters.eVerticalBooster) == (int)IngredientBoosters.eVerticalBooster)
					{
						animName = animName + "vb_";
					}
					else if((boosterType & (int)IngredientBoosters.eConverterBooster) == (int)IngredientBoosters.eConverterBooster)
					{
						animName = animName + "cb_";
					}
					else if((boosterType & (int)IngredientBoosters.e3MovesBooster) == (int)IngredientBoosters.e3MovesBooster)
					{
						animName = animName + string.Format("m{0}_", m3BoosterRange);
					}
					else if((boosterType & (int)IngredientBoosters.eExtraMatchBooster) == (int)IngredientBoosters.eExtraMatchBooster)
					{
						animName = animName + string.Format("ex{0}_", boosterRange);
					}
					else if((boosterType & (int)IngredientBoosters.ePestBuster) == (int)IngredientBoosters.ePestBuster)
					{
						animName = animName + "pest";
					}
					else if((boosterType & (int)IngredientBoosters.eMagicalHatBooster) == (int)IngredientBoosters.eMagicalHatBooster)
					{
						animName = animName + "hat";
					}
					else if((boosterType & (int)IngredientBoosters.eElfBooster) == (int)IngredientBoosters.eElfBooster)
					{
						animName = animName + "elf_bag";
					}
					else if((boosterType & (int)IngredientBoosters.eBomberBooster) == (int)IngredientBoosters.eBomberBooster)
					{
						animName = animName + "bb_";
					}
					else if((boosterType & (int)IngredientBoosters.eCrossBlaster) == (int)IngredientBoosters.eCrossBlaster)
					{
						animName = animName + "cross_"; 
					}
					else if((boosterType & (int)IngredientBoosters.eDiagonalBooster) == (int)IngredientBoosters.eDiagonalBooster)
					{
						animName = animName + "diagonal_"; 
					}
					else if((boosterType & (int)IngredientBoosters.eMultipleIngredientConverter) == (int)IngredientBoosters.eMultipleIngredientConverter)
					{
						animName = animName + string.Format("mul{0}_", boosterStrengthMultiple);
					}
					else if(cell.CELL_INDEX == IngredientsType.eStar || cell.CELL_INDEX == IngredientsType.eBroomStick)
					{
						animName = animName + "frame";
					}
					else if((boosterType & (int)IngredientBoosters.eIngredientRotator) == (int)IngredientBoosters.eIngredientRotator)
					{
						animName = animName + "rt_idle";
					}
					else
					{
						animName = animName + "selected";
					}
					break;
				case CellAnimations.ePressedLoop:
					if((boosterType & (int)IngredientBoosters.e3MovesBooster) == (int)IngredientBoosters.e3MovesBooster && cell.CELL_INDEX == IngredientsType.eRainbow)
					{
						animName = animName + string.Format("m{0}_selected", m3BoosterRange);
					}
					else if((boosterType & (int)IngredientBoosters.eHorizontalBooster) == (int)IngredientBoosters.eHorizontalBooster)
					{
						animName = animName + "hb_selected";
					}
					else if((boosterType & (int)IngredientBoosters.eVerticalBooster) == (int)IngredientBoosters.eVerticalBooster)
					{
						animName = animName + "vb_selected";
					}
					else if((boosterType & (int)IngredientBoosters.eConverterBooster) == (int)IngredientBoosters.eConverterBooster)
					{
						animName = animName + "cb_selected";
					}
					else if((boosterType & (int)IngredientBoosters.eBomberBooster) == (int)IngredientBoosters.eBomberBooster)
					{
						animName = animName + "bb_selected";
					}
					else if((boosterType & (int)IngredientBoosters.e3MovesBooster) == (int)IngredientBoosters.e3MovesBooster)
					{
						animName = animName + string.Format("m{0}_selected", m3BoosterRange);
					}
					else if((boosterType & (int)IngredientBoosters.eExtraMatchBooster) == (int)IngredientBoosters.eExtraMatchBooster)
					{
						animName = string.Format("ex{0}_selected", boosterRange);
					}
					else if((boosterType & (int)IngredientBoosters.ePestBuster) == (int)IngredientBoosters.ePestBuster)
					{
						animName = animName + "pest_selected";
					}
					else if((boosterType & (int)IngredientBoosters.eMagicalHatBooster) == (int)IngredientBoosters.eMagicalHatBooster)
					{
						animName = animName + "hat_selected";
					}
					else if((boosterType & (int)IngredientBoosters.eElfBooster) == (int)IngredientBoosters.eElfBooster)
					{
						animName = animName + "elf_bag_selected";
					}
					else if((boosterType & (int)IngredientBoosters.eCrossBlaster) == (int)IngredientBoosters.eCrossBlaster)
					{
						animName = animName + "cross_selected"; 
					}
					else if((boosterType & (int)IngredientBoosters.eDiagonalBooster) == (int)IngredientBoosters.eDiagonalBooster)
					{
						animName = animName + "diagonal_selected"; 
					}
					else if((boosterType & (int)IngredientBoosters.eMultipleIngredientConverter) == (int)IngredientBoosters.eMultipleIngredientConverter)
					{
						animName = animName + string.Format("mul{0}_selected", boosterStrengthMultiple);
					}
					else if((boosterType & (int)IngredientBoosters.eIngredientRotator) == (int)IngredientBoosters.eIngredientRotator)
					{
						animName = animName + "rt_idle";
					}
					else
					{
						animName = animName + "selected_loop";
					}
					
					break;
				case CellAnimations.eChopLoop:
					if((boosterType & (int)IngredientBoosters.e3MovesBooster) == (int)IngredientBoosters.e3MovesBooster && cell.CELL_INDEX == IngredientsType.eRainbow)
					{
						animName = animName + string.Format("m{0}_selected", m3BoosterRange);
					}
					else if((boosterType & (int)IngredientBoosters.eHorizontalBooster) == (int)IngredientBoosters.eHorizontalBooster)
					{
						animName = animName + "hb_selected";
					}
					else if((boosterType & (int)IngredientBoosters.eVerticalBooster) == (int)IngredientBoosters.eVerticalBooster)
					{
						animName = animName + "vb_selected";
					}
					else if((boosterType & (int)IngredientBoosters.eConverterBooster) == (int)IngredientBoosters.eConverterBooster)
					{
						animName = animName + "cb_selected";
					}
					else if((boosterType & (int)IngredientBoosters.eBomberBooster) == (int)IngredientBoosters.eBomberBooster)
					{
						animName = animName + "bb_selected";
					}
					else if((boosterType & (int)IngredientBoosters.e3MovesBooster) == (int)IngredientBoosters.e3MovesBooster)
					{
						animName = animName + string.Format("m{0}_selected", m3BoosterRange);
					}
					else if((boosterType & (int)IngredientBoosters.eExtraMatchBooster) == (int)IngredientBoosters.eExtraMatchBooster)
					{
						animName = string.Format("ex{0}_selected", boosterRange);
					}
					else if((boosterType & (int)IngredientBoosters.ePestBuster) == (int)IngredientBoosters.ePestBuster)
					{
						animName = animName + "pest_selected";
					}
					else if((boosterType & (int)IngredientBoosters.eMagicalHatBooster) == (int)IngredientBoosters.eMagicalHatBooster)
					{
						animName = animName + "hat_selected";
					}
					else if((boosterType & (int)IngredientBoosters.eElfBooster) == (int)IngredientBoosters.eElfBooster)
					{
						animName = animName + "elf_bag_selected";
					}
					else if((boosterType & (int)IngredientBoosters.eCrossBlaster) == (int)IngredientBoosters.eCrossBlaster)
					{
						animName = animName + "cross_selected"; 
					}
					else if((boosterType & (int)IngredientBoosters.eDiagonalBooster) == (int)IngredientBoosters.eDiagonalBooster)
					{
						animName = animName + "diagonal_selected"; 
					}
					else if((boosterType & (int)IngredientBoosters.eMultipleIngredientConverter) == (int)IngredientBoosters.eMultipleIngredientConverter)
					{
						animName = animName + string.Format("mul{0}_selected", boosterStrengthMultiple);
					}
					else if((boosterType & (int)IngredientBoosters.eIngredientRotator) == (int)IngredientBoosters.eIngredientRotator)
					{
						animName = animName + "rt_sliced_loop";
					}
					else
					{
						if(cell.CELL_TYPE == CellTypes.eStar)
						{
							animName = animName + "frame";	
						}
						else
						{
							animName = animName + "sliced_loop";
						}
					}
					break;
				// In the inactive state the 3-moves and extra-match names end in '_' (for example
				// "m2_"), and the pest, hat and elf boosters use their "_idle" forms.
				case CellAnimations.eInActive:
					if((boosterType & (int)IngredientBoosters.e3MovesBooster) == (int)IngredientBoosters.e3MovesBooster && cell.CELL_INDEX == IngredientsType.eRainbow)
					{
						animName = animName + string.Format("m{0}",m3BoosterRange);
					}
					else if((boosterType & (int)IngredientBoosters.eHorizontalBooster) == (int)IngredientBoosters.eHorizontalBooster)
					{
						animName = animName + "hb";
					}
					else if((boosterType & (int)IngredientBoosters.eVerticalBooster) == (int)IngredientBoosters.eVerticalBooster)
					{
						animName = animName + "vb";
					}
					else if((boosterType & (int)IngredientBoosters.eConverterBooster) == (int)IngredientBoosters.eConverterBooster)
					{
						animName = animName + "cb";
					}
					else if((boosterType & (int)IngredientBoosters.eBomberBooster) == (int)IngredientBoosters.eBomberBooster)
					{   
						animName = animName + "bb";
					}
					else if((boosterType & (int)IngredientBoosters.e3MovesBooster) == (int)IngredientBoosters.e3MovesBooster)
					{   
						animName = animName + string.Format("m{0}_", m3BoosterRange);
					}
					else if((boosterType & (int)IngredientBoosters.eExtraMatchBooster) == (int)IngredientBoosters.eExtraMatchBooster)
					{   
						animName = animName + string.Format("ex{0}_", boosterRange);
					}
					else if((boosterType & (int)IngredientBoosters.ePestBuster) == (int)IngredientBoosters.ePestBuster)
					{
						animName = animName + "pest_idle";
					}
					else if((boosterType & (int)IngredientBoosters.eMagicalHatBooster) == (int)IngredientBoosters.eMagicalHatBooster)
					{
						animName = animName + "hat_idle";
					}
					else if((boosterType & (int)IngredientBoosters.eElfBooster) == (int)IngredientBoosters.eElfBooster)
					{
						animName = animName + "elf_bag_idle";
					}
					else if((boosterType & (int)IngredientBoosters.eCrossBlaster) == (int)IngredientBoosters.eCrossBlaster)
					{
						animName = animName + "cross"; 
					}
					else if((boosterType & (int)IngredientBoosters.eDiagonalBooster) == (int)IngredientBoosters.eDiagonalBooster)
					{
						animName = animName + "diagonal"; 
					}
					else if((boosterType & (int)IngredientBoosters.eMultipleIngredientConverter) == (int)IngredientBoosters.eMultipleIngredientConverter)
					{   
						animName = animName + string.Format("mul{0}", boosterStrengthMultiple);
					}
					else if((boosterType & (int)IngredientBoosters.eIngredientRotator) == (int)IngredientBoosters.eIngredientRotator)
					{   
						animName = animName + "rt_idle"; 
					}
					else	
						animName = animName + "transparent";
					break;
				case CellAnimations.eNone:
					if((boosterType & (int)IngredientBoosters.e3MovesBooster) == (int)IngredientBoosters.e3MovesBooster && cell.CELL_INDEX == IngredientsType.eRainbow)
					{
						animName = animName + string.Format("m{0}_", m3BoosterRange);
					}
					else if((boosterType & (int)IngredientBoosters.eHorizontalBooster) == (int)IngredientBoosters.eHorizontalBooster)
					{
						animName = animName + "hb";
					}
					else if((boosterType & (int)IngredientBoosters.eVerticalBooster) == (int)IngredientBoosters.eVerticalBooster)
					{
						animName = animName + "vb";
					}
					else if((boosterType & (int)IngredientBoosters.eConverterBooster) == (int)IngredientBoosters.eConverterBooster)
					{
						animName = animName + "cb";
					}
					else if((boosterType & (int)IngredientBoosters.eBomberBooster) == (int)IngredientBoosters.eBomberBooster)
					{
						animName = animName + "bb";
					}
					else if((boosterType & (int)IngredientBoosters.e3MovesBooster) == (int)IngredientBoosters.e3MovesBooster)
					{
						animName = animName + string.Format("m{0}_",m3BoosterRange);
					}
					else if((boosterType & (int)IngredientBoosters.eExtraMatchBooster) == (int)IngredientBoosters.eExtraMatchBooster)
					{
						animName = animName + string.Format("ex{0}_", boosterRange);
					}
					else if((boosterType & (int)IngredientBoosters.ePestBuster) == (int)IngredientBoosters.ePestBuster)
					{
						animName = animName + "pest";
					}
					else if((boosterType & (int)IngredientBoosters.eMagicalHatBooster) == (int)IngredientBoosters.eMagicalHatBooster)
					{
						animName = animName + "hat";
					}
					else if((boosterType & (int)IngredientBoosters.eElfBooster) == (int)IngredientBoosters.eElfBooster)
					{
						animName = animName + "elf_bag";
					}
					else if((boosterType & (int)IngredientBoosters.eCrossBlaster) == (int)IngredientBoosters.eCrossBlaster)
					{
						animName = animName + "cross"; 
					}
					else if((boosterType & (int)IngredientBoosters.eDiagonalBooster) == (int)IngredientBoosters.eDiagonalBooster)
					{
						animName = animName + "diagonal"; 
					}
					else if((boosterType & (int)IngredientBoosters.eMultipleIngredientConverter) == (int)IngredientBoosters.eMultipleIngredientConverter)
					{   
						animName = animName + string.Format("mul{0}", boosterStrengthMultiple);
					}
					else if((boosterType & (int)IngredientBoosters.eIngredientRotator) == (int)IngredientBoosters.eIngredientRotator)
					{   
						animName = animName + "rt_idle"; 
					}
					else
					{
						animName = animName + "frame";
					}
					break;
				default:
					animName = string.Empty;
					break;
				}
			}
		}
		else if(cellType == CellTypes.eCrabCrate)
		{
			string idle = "b_lvl_{0}_idle";
			string breakAnim = "b_lvl_{0}_break";
			string indicator = "crab_box_indicator";
			if(cell.CELL_BLOCKER == IngredientBlockers.eCrabCrate){
				idle = "crab_box_idle";
				breakAnim = "crab_box_break";
			}
			int blockerStreg = cell.BLOCKER_STRENGTH;
			
			if(cell.CELL_BLOCKER == IngredientBlockers.eCrabCrate){
				blockerStreg = blockerStreg > 3 ? 3 : blockerStreg;
			}
			
			switch (cellAnim) {
			case CellAnimations.eIdle:
				animName = string.Format(idle,blockerStreg);
				break;
			case CellAnimations.eInActive:
				animName = string.Format(idle, blockerStreg);
				break;
			case CellAnimations.eBounce:
				animName = string.Format(idle, blockerStreg);
				break;
			case CellAnimations.eChop:
				animName = string.Format(breakAnim, blockerStreg);
				break;
			case CellAnimations.eHorizontalBoosterAffected:
				animName = indicator;
				break;
			default:
				break;
			}
		}
		else if (cellType == CellTypes.eCrab)
		{
			// The crab templates contain no placeholder, so string.Format returns them unchanged
			// whatever the strength.
			string idle = "crab_idle";
			string breakAnim = "crab_bounce";
			string indicator = "crab_indicator";
			int blockerStreg = cell.BLOCKER_STRENGTH;
			
			switch (cellAnim) {
			case CellAnimations.eIdle:
				animName = string.Format(idle,blockerStreg);
				break;
			case CellAnimations.eInActive:
				animName = string.Format(idle, blockerStreg);
				break;
			case CellAnimations.eBounce:
				animName = string.Format(idle, blockerStreg);
				break;
			case CellAnimations.eChop:
				animName = string.Format(breakAnim, blockerStreg);
				break;
			case CellAnimations.eHorizontalBoosterAffected:
				animName = indicator;
				break;
			default:
				break;
			}
		}
		else if (cellType == CellTypes.eCrate)
		{
			string idle = "b_lvl_{0}_idle";
			string breakAnim = "b_lvl_{0}_break";
			string indicator = "b_lvl_{0}_indicator";
			if(cell.CELL_BLOCKER == IngredientBlockers.eWoodenCrate){
				idle = "b_lvl_{0}_idle";
				breakAnim = "b_lvl_{0}_break";
			}
			int blockerStreg = cell.BLOCKER_STRENGTH;
			
			if(cell.CELL_BLOCKER == IngredientBlockers.eWoodenCrate){
				blockerStreg = blockerStreg > 3 ? 3 : blockerStreg;
			}
			
			switch (cellAnim) {
			case CellAnimations.eIdle:
				animName = string.Format(idle,blockerStreg);
				break;
			case CellAnimations.eInActive:
				animName = string.Format(idle, blockerStreg);
				break;
			case CellAnimations.eBounce:
				animName = string.Format(idle, blockerStreg);
				break;
			case CellAnimations.eChop:
				animName = string.Format(breakAnim, blockerStreg);
				break;
			case CellAnimations.eHorizontalBoosterAffected:
				animName = string.Format(indicator, blockerStreg);
				break;
			default:
				break;
			}
		}
		else if ( cellType == CellTypes.eBreakableBlocker)
		{
			string idle = "b_lvl_{0}_idle";
			string breakAnim = "b_lvl_{0}_break";
			string eat = "eating_{0}";
			string grow = "grow";
			string pain = "pain_{0}";

			if(cell.CELL_BLOCKER == IngredientBlockers.eBreakableBlocker){
				idle = "b_lvl_{0}_idle";
				breakAnim = "b_lvl_{0}_break";
			}
			else if(cell.CELL_BLOCKER == IngredientBlockers.eOilSpill){
				idle = "idle_{0}";
				breakAnim = "clean_{0}";
			}
			else if(cell.CELL_BLOCKER == IngredientBlockers.eCharcoal)
			{
				idle = "idle_{0}";
				breakAnim = "clean_{0}";
			}

			else if(cell.CELL_BLOCKER == IngredientBlockers.eFungus)
			{
				idle = "idle_{0}";
				breakAnim = "die_{0}";
				grow = "appear_{0}";
			}
			else if(cell.CELL_BLOCKER == IngredientBlockers.eColorEater || cell.CELL_BLOCKER == IngredientBlockers.eSelfSameColorEater){
				eat = "eating_{0}";
				idle = "idle_{0}";
				breakAnim = "hit_{0}";
				pain = "pain_{0}";
			}
			else if(cell.CELL_BLOCKER == IngredientBlockers.eGarabage){
				idle = "b_lvl_{0}_idle";
				breakAnim = "b_lvl_{0}_break";
			}

			else if(cell.CELL_BLOCKER == IngredientBlockers.eWaterSink4){
				idle = "b_lvl_{0}_idle";
				breakAnim = "b_lvl_{0}_break";
			}
			else if(isColorSpecificBlocker){
				
				idle = "b_lvl_{0}_idle";
				breakAnim = "b_lvl_{0}_break";
			}
			else if(cell.CELL_BLOCKER == IngredientBlockers.eStationaryChickenEgg){
				idle = "b_lvl_{0}_idle";
				breakAnim = "b_lvl_{0}_break";
			}
			else if(cell.CELL_BLOCKER == IngredientBlockers.eGarden){
				idle = "b_lvl_{0}_idle";
				breakAnim = "b_lvl_{0}_break";
			}
			else if(cell.CELL_BLOCKER == IngredientBlockers.eDesert){
				idle = "b_lvl_{0}_idle";
				breakAnim = "b_lvl_{0}_break";
			}
			else if(cell.CELL_BLOCKER == IngredientBlockers.eBread){
				idle = "b_lvl_{0}_idle";
				breakAnim = "b_lvl_{0}_break";
			}
			else if(cell.CELL_BLOCKER == IngredientBlockers.ePopCorn){
				idle = "b_lvl_{0}_idle";
				breakAnim = "b_lvl_{0}_break";
			}
			else if(cell.CELL_BLOCKER == IngredientBlockers.eGrinder){
				idle = "b_lvl_{0}_idle";
				breakAnim = "b_lvl_{0}_break";
			}
			else if(cell.CELL_BLOCKER == IngredientBlockers.eMussels){				
				idle = "b_lvl_{0}_idle";
				breakAnim = "b_lvl_{0}_break";
			}
			else if(cell.CELL_BLOCKER == IngredientBlockers.eHoney){				
				// Honey uses fixed names and has its own switch, which only covers idle and chop.
				idle = "idle_0";
				breakAnim = "spill_1";
			}
			else if(cell.CELL_BLOCKER == IngredientBlockers.eIceCube){				
				idle = "b_lvl_{0}_idle";
				breakAnim = "b_lvl_{0}_break";
			}
			int blockerStreg = cell.BLOCKER_STRENGTH;
			// Oil spill, fungus and charcoal are capped at strength 3 before formatting; for
			// example, strength 4 oil gives "idle_3".
			if(cell.CELL_BLOCKER == IngredientBlockers.eOilSpill || cell.CELL_BLOCKER == IngredientBlockers.eFungus || cell.CELL_BLOCKER == IngredientBlockers.eCharcoal)
			{
				blockerStreg = blockerStreg > 3 ? 3 : blockerStreg;
			}
			
			if(cell.CELL_BLOCKER == IngredientBlockers.eHoney)
			{
					switch (cellAnim)
					{
					case CellAnimations.eIdle:
						animName = idle;
						break;
					case CellAnimations.eChop:
						animName = breakAnim;
						break;
					default:
						break;
					}
			}
			else
			{
				switch (cellAnim) {
				case CellAnimations.eIdle:
					animName = string.Format(idle,blockerStreg);
					break;
				case CellAnimations.eBounce:
					animName = string.Format(idle, blockerStreg);
					break;
				case CellAnimations.eChop:
					animName = string.Format(breakAnim, blockerStreg);
					break;
				case CellAnimations.eEat:
					animName = string.Format(eat,blockerStreg);
					break;
				case CellAnimations.ePain:
					// Pain uses the next strength: strength 1 gives "pain_2".
					animName = string.Format(pain, blockerStreg + 1);
					break;
				case CellAnimations.ePressed:
					// ePressed plays the grow template. Only fungus sets a template with a
					// placeholder; other blockers get plain "grow".
					animName = string.Format(grow,blockerStreg);
					break;
				default:
					break;
				}
			}
		}
		else if ( cellType == CellTypes.eBasket)
		{
			string idle = "basket_idle";
			string breakAnim = "basket_selected";
			
			if(cell.CELL_BLOCKER == IngredientBlockers.eCandyBasket){
				idle = "basket_idle";
				breakAnim = "basket_selected";
			}

			if(RYGamePlayer.SharedInstance().CHOCOLATE_COLLECTED){
				idle = "basket_idle2";
				breakAnim = "basket_selected2";
			}
			 
			
			switch (cellAnim) {
			case CellAnimations.eIdle:
				animName = idle;
				break;
			case CellAnimations.eBounce:
				animName = idle;
				break;
			case CellAnimations.eChop:
				animName = breakAnim;
				break;
			case CellAnimations.eEat:
				animName = idle;
				break;
			case CellAnimations.ePain:
				animName = idle;
				break;
			case CellAnimations.ePressed:
				animName = breakAnim;
				break;
			default:
				break;
			}
		}
		else if ( cellType == CellTypes.eChocolateMonster){
			string idle = "choco_eater_{0}_idle";
			string breakAnim = "choco_eater_{0}_break";
			string eat = "choco_eater_{0}_eat";
			string grow = "choco_eater_{0}_grow";
			string start = "choco_eater_{0}_active";
			
			// Chocolate monsters pick their variant by the count of chocolate eaten so far plus
			// one, so having eaten 2 gives "choco_eater_3_idle".
			int cnt = cell.MONSTER_DATA.m_totalChocolateAteSoFar + 1;
			
			// The cap at 3 applies only when the cell's blocker is oil spill, fungus or charcoal.
			if(cell.CELL_BLOCKER == IngredientBlockers.eOilSpill || cell.CELL_BLOCKER == IngredientBlockers.eFungus || cell.CELL_BLOCKER == IngredientBlockers.eCharcoal )
			{
				cnt = cnt > 3 ? 3 :  cnt;
			}

			switch (cellAnim) {
			case CellAnimations.eIdle:
				animName = string.Format(idle, cnt);
				break;
			case CellAnimations.eInActive:
				animName = string.Format(idle, cnt);
				break;
			case CellAnimations.eBounce:
				animName = string.Format(idle, cnt);
				break;
			case CellAnimations.eChop:
				animName = string.Format(breakAnim, cnt);
				break;
			case CellAnimations.eEat:
				animName = string.Format(eat, cnt);
				break;
			case CellAnimations.eGrow:
				animName = string.Format(grow, cnt);
				break;
			case CellAnimations.eMonsterActive:
				animName = string.Format(start, cnt);
				break;
			case CellAnimations.ePain:
				animName = string.Format(idle, cnt);
				break;
			case CellAnimations.ePressed:
				animName = string.Format(idle, cnt);
				break;
			default:
				break;
			}
		}
		else if ( cellType == CellTypes.ePlant){
			string idle = "b_lvl_{0}_idle";
			string breakAnim = "b_lvl_{0}_break";
			
			// A bread toaster uses the b1 or b2 templates when one or two items remain to spawn;
			// other counts keep the plain level templates.
			if(cell.CELL_BLOCKER == IngredientBlockers.eBreadToaster)
			{
				if(cell.PLANT_DATA.m_totalTomatoToSpawn == 1)
				{
					idle = "b1_lvl_{0}_idle";
					breakAnim = "b1_lvl_{0}_break";
				}
				else if(cell.PLANT_DATA.m_totalTomatoToSpawn == 2)
				{
					idle = "b2_lvl_{0}_idle";
					breakAnim = "b2_lvl_{0}_break";
				}
			}
			
			int strength = cell.BLOCKER_STRENGTH;
			if(cell.CELL_BLOCKER == IngredientBlockers.eOilSpill || cell.CELL_BLOCKER == IngredientBlockers.eFungus || cell.CELL_BLOCKER == IngredientBlockers.eCharcoal){
				strength = strength > 3 ? 3 : strength;
			}

			switch (cellAnim) {
			case CellAnimations.eIdle:
				animName = string.Format(idle, strength);
				break;
			case CellAnimations.eBounce:
				animName = string.Format(idle, strength);
				break;
			case CellAnimations.eChop:
				animName = string.Format(breakAnim, strength);
				break;
			case CellAnimations.eEat:
				animName = string.Format(idle, strength);
				break;
			case CellAnimations.ePain:
				animName = string.Format(idle, strength);
				break;
			case CellAnimations.ePressed:
				animName = string.Format(idle, strength);
				break;
			default:
				break;
			}
		}
		else if(cellType == CellTypes.ePumkin)
		{
			string idle = "pumpkin_idle";
			string breakAnim = "pumpkin_dissolve";
			string grow = "pumpkin_grow";
			
			int strength = cell.BLOCKER_STRENGTH;
			if(cell.CELL_BLOCKER == IngredientBlockers.eOilSpill || cell.CELL_BLOCKER == IngredientBlockers.eFungus || cell.CELL_BLOCKER == IngredientBlockers.eCharcoal){
				strength = strength > 3 ? 3 : strength;
			}
			
			switch (cellAnim) {
			case CellAnimations.eIdle:
				animName = string.Format(idle, strength);
				break;
			case CellAnimations.eBounce:
				animName = string.Format(idle, strength);
				break;
			case CellAnimations.eChop:
				animName = string.Format(breakAnim, strength);
				break;
			case CellAnimations.eEat:
				animName = string.Format(idle, strength);
				break;
			case CellAnimations.ePain:
				animName = string.Format(grow, strength);
				break;
			case CellAnimations.ePressed:
				animName = string.Format(idle, strength);
				break;
			default:
				break;
			}
		}
		else if (cellType == CellTypes.eItem){
			animName = m_IngridientTypeName[(int)cell.CELL_INDEX];
			switch (cellAnim) {
			case CellAnimations.eIdle:
				
				// Random.Range(0, 3) returns 0, 1 or 2, which picks one of two idle poses or the
				// pointing pose at random on each call.
				int pose = UnityEngine.Random.Range(0,3);
				
				switch(pose)
				{
				case 0:
					animName = animName + "idle_1";
					break;
				case 1:
					animName = animName + "idle_2";
					break;
				case 2:
					animName = animName + "pointing";
					break;
				}
				
				
				break;
			case CellAnimations.eBounce:
				animName = animName + "bounce";
				break;

			case CellAnimations.ePressed:
				animName = animName + "selected";
				break;
				
			default:
				animName = animName + "idle";
				break;
			}
		}
		else if (cellType == CellTypes.eGlaze)
		{
			string idle = "selected_cs";
			string breakAnim = "idle_cs";
			string active = "selected_cs";
			string eat = "bounce_cn";
			
			if(cell.CELL_BLOCKER == IngredientBlockers.eStagnantCounterBlocker)
			{
				idle = "selected_cs";
				breakAnim = "idle_cs";
				active = "selected_cs";
				eat = "bounce_cs";
			}
			else if(cell.CELL_BLOCKER == IngredientBlockers.eMovingCounterBlocker)
			{
				idle = "selected_cm";
				breakAnim = "idle_cm";
				active = "selected_cm";
				eat = "bounce_cm";
			}
			else if(cell.CELL_BLOCKER == IngredientBlockers.eNormalCounterBlocker)
			{
				idle = "selected_cn";
				breakAnim = "idle_cn";
				active = "selected_cn";
				eat = "bounce_cn";
			}
			else if(cell.CELL_BLOCKER == IngredientBlockers.eColorStagnantCounterBlocker)
			{
				idle = "selected_cs";
				breakAnim = "idle_cs";
				active = "selected_cs";
				eat = "bounce_cs";
			}
			else if(cell.CELL_BLOCKER == IngredientBlockers.eColorMovingCounterBlocker)
			{
				idle = "selected_cm";
				breakAnim = "idle_cm";
				active = "selected_cm";
				eat = "bounce_cm";
			}
			else if(cell.CELL_BLOCKER == IngredientBlockers.eColorNormalCounterBlocker)
			{
				idle = "selected_cn";
				breakAnim = "idle_cn";
				active = "selected_cn";
				eat = "bounce_cn";
			}
			
			
			switch (cellAnim) {
			case CellAnimations.eIdle:
				animName = string.Format(breakAnim,cell.BLOCKER_STRENGTH);
				break;
			case CellAnimations.eBounce:
				animName = string.Format(eat, cell.BLOCKER_STRENGTH);
				break;
			case CellAnimations.eChop:
				animName = string.Format(active,cell.BLOCKER_STRENGTH);
				break;
			case CellAnimations.eChopLoop:
				animName = string.Format(active,cell.BLOCKER_STRENGTH);
				break;
			case CellAnimations.ePressed:
				animName = string.Format(idle,cell.BLOCKER_STRENGTH);
				break;
			default:
				break;
			}
		}
		else if (cellType == CellTypes.eCandies)
		{
			string idle = "candy_idle";
			string breakAnim = "candy_bounce";
			string active = "candy_sliced";
			string activeLoop = "candy_sliced_loop";
			string selected = "candy_selected";
			string selectedLoop = "candy_selected_loop";
			string plainFrame = "candy_frame";
			string indicator = "candy_indicator";
			string transparent = "candy_transparent";

			switch (cellAnim) {
			case CellAnimations.eIdle:
				animName = idle;
				break;
			case CellAnimations.eBounce:
				animName = breakAnim;
				break;
			case CellAnimations.eChop:
				animName = active;
				break;
			case CellAnimations.eChopLoop:
				animName = activeLoop;
				break;
			case CellAnimations.ePressed:
				animName = selected;
				break;
			case CellAnimations.ePressedLoop:
				animName = selectedLoop;
				break;
			case CellAnimations.eNone:
				animName = plainFrame;
				break;
			case CellAnimations.eBoosterAffectedCellBlast:
				animName = indicator;
				break;
			case CellAnimations.eInActive:
				animName = transparent;
				break;
			default:
				break;
			}
		}
		else if ( cellType == CellTypes.eJar)
		{
			string idle = "b_lvl_{0}_idle";
			string breakAnim = "b_lvl_{0}_break";

			int blockerStrength = cell.BLOCKER_STRENGTH;
			switch (cellAnim) {
			case CellAnimations.eIdle:
				animName = string.Format(idle, blockerStrength);
				break;
			case CellAnimations.eChop:
				animName = string.Format(breakAnim, blockerStrength);
				break;
			default:
				break;
			}
		}	
		else if ( cellType == CellTypes.eHoneyJar)
		{
			string idle = string.Empty;
			string breakAnim = string.Empty;

			if(withlidForHoney)
			{
				idle = "idle_lid_{0}";
				breakAnim = "idle_lid_{0}_break"; 
			}
			else
			{
				idle = "idle_{0}";
				breakAnim = "Idle_{0}_break";
			}
			
			int blockerStrength = cell.BLOCKER_STRENGTH;
			switch (cellAnim) 
			{
			case CellAnimations.eIdle:
				animName = string.Format(idle, blockerStrength);
				break;
			case CellAnimations.eChop:
				animName = string.Format(breakAnim, blockerStrength);
				break;
			default:
				break;
			}
		}	
		else if ( cellType == CellTypes.eJumpingMonster){
			string idle = "choco_eater_{0}_idle";
			string breakAnim = "choco_eater_{0}_break";
			string eat = "choco_eater_{0}_eat";
			string grow = "choco_eater_{0}_grow";
			string start = "choco_eater_{0}_active";
			int cnt = 1;
			
			switch (cellAnim) {
			case CellAnimations.eIdle:
				animName = string.Format(idle, cnt);
				break;
			case CellAnimations.eInActive:
				animName = string.Format(idle, cnt);
				break;
			case CellAnimations.eBounce:
				animName = string.Format(idle, cnt);
				break;
			case CellAnimations.eChop:
				animName = string.Format(breakAnim, cnt);
				break;
			case CellAnimations.eEat:
				animName = string.Format(eat, cnt);
				break;
			case CellAnimations.eGrow:
				animName = string.Format(grow, cnt);
				break;
			case CellAnimations.eMonsterActive:
				animName = string.Format(start, cnt);
				break;
			case CellAnimations.ePain:
				animName = string.Format(idle, cnt);
				break;
			case CellAnimations.ePressed:
				animName = string.Format(idle, cnt);
				break;
			default:
				break;
			}
		}
		else if (cell.CELL_BLOCKER == IngredientBlockers.eWobblyJelly)
		{
			string idle = "b_lvl_{0}_idle";
			string breakAnim = "b_lvl_{0}_break";
			
			int blockerStrength = cell.BLOCKER_STRENGTH > 3 ? 3 : cell.BLOCKER_STRENGTH;
			switch (cellAnim) {
			case CellAnimations.eIdle:
				animName = string.Format(idle, blockerStrength);
				break;
			case CellAnimations.eChop:
				animName = string.Format(breakAnim, blockerStrength);
				break;
			default:
				break;
			}
		}
		else if ( cellType == CellTypes.eJumpingBunny){
			string idle = "idle";
			string breakAnim = "jumping_in";
			string grow = "jump";
			
			int blockerStrength = cell.BLOCKER_STRENGTH;
			if(cell.CELL_BLOCKER == IngredientBlockers.eOilSpill || cell.CELL_BLOCKER == IngredientBlockers.eFungus || cell.CELL_BLOCKER == IngredientBlockers.eCharcoal)
			{
				blockerStrength = blockerStrength > 3 ? 3 : blockerStrength;
			}
			
			switch (cellAnim) {
			case CellAnimations.eIdle:
				animName = string.Format(idle, blockerStrength);
				break;
			case CellAnimations.eBounce:
				animName = string.Format(idle, blockerStrength);
				break;
			case CellAnimations.eChop:
				animName = string.Format(breakAnim, blockerStrength);
				break;
			case CellAnimations.eEat:
				animName = string.Format(idle, blockerStrength);
				break;
			case CellAnimations.ePain:
				animName = string.Format(grow, blockerStrength);
				break;
			case CellAnimations.ePressed:
				animName = string.Format(idle, blockerStrength);
				break;
			default:
				break;
			}
		}
		
		return animName;
	}

	/// <summary>
	/// Maps a grid theme to a side-blocker skin; unlisted themes use "level_01".
	/// </summary>
	public string getSideBlockerSkinForTheme(GridTheme theme)
	{
		string strAnimation =  "level_01";
		switch(theme)
		{
		case GridTheme.eGrass:
			strAnimation =  "level_04";
			break;
		case GridTheme.eDesert:
			strAnimation =  "level_03";
			break;
		case GridTheme.eNormal:
			strAnimation =  "level_01";
			break;
		}
		return strAnimation;
	}

	/// <summary>
	/// Only oil spill and charcoal have blocker animations here. The strength fills the
	/// placeholder, so eDestroy at strength 2 gives "clean_2", while "flying" is unaffected. Other
	/// blockers return empty.
	/// </summary>
	public string getBlockerAnimationNames(RYCell cell, BlockerAnimations blckAnim)
	{
		string animName = string.Empty;

		if(cell.CELL_BLOCKER == IngredientBlockers.eOilSpill || cell.CELL_BLOCKER == IngredientBlockers.eCharcoal)
		{
			switch(blckAnim)
			{
			case BlockerAnimations.eDrop:
				animName = "flying";
				break;
			case BlockerAnimations.eDestroy:
				animName = "clean_{0}";
				break;
			case BlockerAnimations.eIdle:
				animName = "idle_{0}";
				break;
			case BlockerAnimations.eSpawn:
				animName = "spill_{0}";
				break;
				
			default:
				animName = string.Empty;
				break;
			}	
			animName = string.Format(animName,cell.BLOCKER_STRENGTH);
		}
		
		return animName;
	}

	/// <summary>
	/// An index outside the skin table falls back to "default"; for example, index 7 returns entry
	/// 0.
	/// </summary>
	public string getSkinName(RYCell cell)
	{
		int index = (int)cell.CELL_INDEX;
		if(index < 0 || index >= m_IngridientSkinNames.Length)
		{
			return m_IngridientSkinNames[0];
		}
		return m_IngridientSkinNames[index];
	}


	/// <summary>
	/// Looks in the cache first. On a miss the skeleton comes from Resources or from an asset
	/// bundle, as the bundle manager decides per blocker, and is appended and read back from the
	/// new last entry. A null result is cached like any other, so that blocker keeps returning null
	/// until clearGridSpines.
	/// </summary>
	SkeletonDataAsset getBlockerSkeletonDataFromResource(IngredientBlockers blocker)
	{
		SkeletonDataAsset pSkelSet = null;
		bool blocker_checked = false;
		
		if(m_BlockersResourceLoad != null && m_BlockersResourceLoad.Count > 0)
		{
			for(int i = 0; i < m_BlockersResourceLoad.Count; ++i)
			{
				if(m_BlockersResourceLoad[i].m_blockerType == blocker)
				{
					blocker_checked = true;
					pSkelSet = m_BlockersResourceLoad[i].m_skeletonData;
					break;
				}
			}
		}
			
		if(!blocker_checked)
		{
			if(m_BlockersResourceLoad == null)
			{
				m_BlockersResourceLoad = new List<BlockerContents>();
			}
			
			if(!RYAssetBundleManager.SharedInstance().IsBlockerFromBundle(blocker))
			{
				string blockerPath = getResourcePathForBlocker(blocker);
				SkeletonDataAsset pBlockerRes = Resources.Load(blockerPath) as SkeletonDataAsset;
			
				BlockerContents temp = new BlockerContents(blocker, pBlockerRes);
			
				m_BlockersResourceLoad.Add(temp);	
			}
			else
			{
				SkeletonDataAsset pBlockerRes = GetBlockerSpineAssetFromAssetBundle(blocker);
				
				BlockerContents temp = new BlockerContents(blocker, pBlockerRes);
				
				m_BlockersResourceLoad.Add(temp);	
			}
			
			pSkelSet = m_BlockersResourceLoad[m_BlockersResourceLoad.Count - 1].m_skeletonData;
		}
		return pSkelSet;
	}

	/// <summary>
	/// Chooses templates per large blocker, then formats them with strength capped at 4. The jam
	/// jar names are built by concatenation before the cap, so strength 6 gives "j_lvl_6_idle",
	/// while a pizza at strength 6 gives "b_lvl_4_idle". Only eChop uses the break name; every
	/// other animation gets the idle name.
	/// </summary>
	public string getLargeBlockerAnimationNames(IngredientBlockers blocker, int strength, CellAnimations anim)
	{
		string animName = string.Empty;
		string idle = "b_lvl_{0}_idle";
		string breakAnim = "b_lvl_{0}_break";

		if(blocker == IngredientBlockers.ePizza)
		{
			idle = "b_lvl_{0}_idle";
			breakAnim = "b_lvl_{0}_break";
		}
		else if(blocker == IngredientBlockers.eGroceryBag)
		{
			idle = "idle_c";
			breakAnim = "drop_c";
		}
		else if(blocker == IngredientBlockers.eCandyBasket)
		{
			idle = "b_lvl_{0}_idle";
			breakAnim = "b_lvl_{0}_break";
		}
		else if(blocker == IngredientBlockers.eRainbowCake)
		{
			idle = "b_lvl_1_idle";
			breakAnim = "b_lvl_1_breaku";
		}
		else if(blocker == IngredientBlockers.eEssenceBottle)
		{
			idle = "b_lvl_1_idle";
			breakAnim = "b_lvl_1_break";
		}
		else if(blocker == IngredientBlockers.eJamJarStack)
		{
			idle = "j_lvl_" + strength + "_idle";
			breakAnim = "j_lvl_" + strength + "_break";
		}
		else if(blocker == IngredientBlockers.eJamJarQueue)
		{
			idle = "j_lvl_" + strength + "_idle";
			breakAnim = "j_lvl_" + strength + "_break";
		}
		else if(blocker == IngredientBlockers.eIcingFlowers)
		{
			// Icing flowers number their idle by strength, and strength 0 or below uses plain
			// "idle".
			if(strength > 0)
			{
				idle = string.Format("idle{0}", strength);
			}
			else
			{
				idle = "idle";
			}
			breakAnim = "break";
		}

		switch(anim)
		{
		case CellAnimations.eChop:
			animName = breakAnim;
			break;
		default:
			animName = idle;
			break;
		}

		// Capping happens after the templates are chosen, so it only affects templates that still
		// contain a placeholder.
		strength = strength > 4 ? 4 : strength;
		animName = string.Format(animName, strength);
		return animName;
	}

	/// <summary>
	/// Linear search over the spawn indicator sprites; the first match wins, and none gives null.
	/// </summary>
	public Sprite GetSpawnIndicatorSprite(IngredientBlockers blc)
	{
		Sprite pSprite = null;
		for (int i = 0; i < m_blockerSpawnIndicatorSprites.Length; i++) 
		{
			if(m_blockerSpawnIndicatorSprites[i].m_blockerType == blc)
			{
				pSprite = m_blockerSpawnIndicatorSprites[i].m_blockerSprite;
				break;
			}
		}
		return pSprite;
	}
		
	public Sprite[] GetBGSpriteForHoneyJar()
	{
		return m_HoneyBGSprite;
	}
	
	/// <summary>
	/// Loads the bottle prefab from Resources on the first call and caches its component, then
	/// returns a new instance on every call. The caller owns that instance.
	/// </summary>
	public RYIngredientBottle GetIngredientBottle()
	{
		if(mIngredientBottle == null)
		{
			string pFillFilePath = "GridItems/pIngredientBottle";
			GameObject temp = Resources.Load(pFillFilePath) as GameObject;
			mIngredientBottle = temp.GetComponent<RYIngredientBottle>();
		}
		RYIngredientBottle bottle = GameObject.Instantiate(mIngredientBottle) as RYIngredientBottle;
		return bottle;
	}

	/// <summary>
	/// Maps a position to one of four roll animations. Top corners reuse "roll3", bottom corners
	/// reuse "roll2", and unlisted positions use "roll4".
	/// </summary>
	public string GetAnimationNamesForTableCloth(Remy.Positions inPos)
	{
		string animationNamee = string.Empty;
		switch(inPos)
		{
		case Positions.eBottom:
			animationNamee = "roll1";
			break;
		case Positions.eTop:
			animationNamee = "roll3";
			break;
		case Positions.eLeft:
			animationNamee = "roll4";
			break;
		case Positions.eRight:
			animationNamee = "roll2";
			break;
		case Positions.eBottomLeft:
			animationNamee = "roll2";
			break;
		case Positions.eBottomRight:
			animationNamee = "roll2";
			break;
		case Positions.eTopLeft:
			animationNamee = "roll3";
			break;
		case Positions.eTopRight:
			animationNamee = "roll3";
			break;
		default:
			animationNamee = "roll4";
			break;
		}
		
		return animationNamee;
	}
	
	/// <summary>
	/// Searches m_blockerParticlesList, the list counterpart of mBlockerParticle. The first match
	/// wins, and none gives null.
	/// </summary>
	public Material GetMaterialForBlocker(IngredientBlockers blocker)
	{
		Material pMaterial  = null;
		for(int i = 0; i < m_blockerParticlesList.Count; ++i)
		{
			if(m_blockerParticlesList[i].m_blocker == blocker)
			{
				pMaterial = m_blockerParticlesList[i].m_material;
				break;
			}
		}
		return pMaterial;
	}
}
