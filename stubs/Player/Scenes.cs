// Stand-in for the game's two Unity scenes: builders that create the objects and components the game's code looks for, wired as the scenes wire them.
using System;
using System.Collections.Generic;
using System.Reflection;
using Remy.UserInterface;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Scenes
{
	public const string kFirstScene = "FirstScene", kGameScene = "SelreBexcene1";
	/// <summary>
	/// NonPublic is included so private [SerializeField] fields can be written, as Unity's
	/// serializer writes them when a scene loads.
	/// </summary>
	const BindingFlags kFields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
	static Transform sPrefabs;

	public static void Register()
	{
		SceneManager.RegisterScene(kFirstScene, 0, FirstScene);
		SceneManager.RegisterScene(kGameScene, 1, GameScene);
	}

	#region Scene 0

	static void FirstScene()
	{
		var root = Obj("FirstSceneManager", null);
		var blocks = new GameObject[10];
		var loading = Obj("LoadingBlocks", root.transform);
		for (int i = 0; i < blocks.Length; i++) blocks[i] = Obj("LoadingBlock" + i, loading.transform, false);
		var panel = Obj("BobCutScenePanel", root.transform);
		var cutScene = Obj("BobCutScene", panel.transform, false);
		var bob = cutScene.AddComponent<RYBobCutSceneSpineAnimation>();
		var tap = Obj("TapToSkip", cutScene.transform).AddComponent<Button>();
		var privacy = Obj("PrivacyPolicy", root.transform, false);
		var accept = Obj("mPrivacyPolicyConfirmBtn", privacy.transform).AddComponent<Button>();

		var manager = root.AddComponent<RYFirstSceneManager>();
		tap.onClick.AddListener(manager.OnClickFirstTapOnScreen);
		Set(manager, "m_LoadingBlocks", blocks);
		Set(manager, "m_BobCutScene", bob);
		Set(manager, "m_bobCutScenePanel", panel.transform);
		Set(manager, "mPrivacyPolicy", privacy.transform);
		Set(manager, "mPrivacyPolicyConfirmBtn", accept);
		FillRoots();
	}

	#endregion

	#region Scene 1

	static void GameScene()
	{
		sPrefabs = Obj("ScenePrefabs", null, false).transform;
		var camera = Obj("Main Camera", null, true, "MainCamera");
		camera.AddComponent<Camera>();
		camera.transform.position = new Vector3(0f, 0f, -10f);
		var events = Obj("EventSystem", null).AddComponent<EventSystem>();
		CellDisplayManager();
		Obj("Player", null, true, "Player");
		var gameScene = GameSceneManager();
		Obj("UserTouch", null).AddComponent<RYUserTouch>();
		var gamePlayScreen = UserInterface(events);
		Set(gameScene, "mGamePlayScreen", gamePlayScreen);
		FillRoots();
	}

	static void CellDisplayManager()
	{
		var display = Obj("CellDisplayManager", null).AddComponent<RYCellDisplayManager>();
		Set(display, "m_RayEffect", Prefab("RayEffect", typeof(RYRayEffect)).GetComponent<RYRayEffect>());
		Items(display, "mGridBackgroundSprites", 4);
		Items(display, "mSpecialEventGridBackgroundSprite", 2);
		Items(display, "mSplashesNewTypes", 1);
		Items(display, "mSubscriptionIcons", 3);
		Items(display, "m_soundSprite", 2);
		Items(display, "m_musicSprite", 2);
		Items(display, "m_HoneyBGSprite", 2);
		Items(display, "mHorizontalBoosterIndiviualSprite", 1);
		Items(display, "mDiagonalBoosterIndiviualSprite", 1);
		Items(display, "m_virtualItemDetails", 1);
		Items(display, "m_boosterDetailsNew", 1);
		Items(display, "mHiddenObjectsSprites", 1);
		Items(display, "m_IngredientGoalSpritesDetails", 1);
		Items(display, "m_IngredientPiecesSpritesDetails", 1);
		Items(display, "mSpinRewards", 1);
	}

	static GameSceneManager GameSceneManager()
	{
		var go = Obj("GameSceneManager", null, true, "GameSceneManager");
		var grid = GridManager(go.transform);
		var gridBase = Obj("GridBaseManager", go.transform).AddComponent<RYGridBaseManager>();
		var envtObject = Obj("EnvtSystem", go.transform);
		var envt = envtObject.AddComponent<RYEnvtSystem>();
		envtObject.AddComponent<RYEffectManager>();
		Set(envt, "m_KitchenSet", Prefab("KitchenSet", typeof(RYKitchenSetManager)));
		Set(envt, "goalBarPrefeb", Prefab("GoalBar", typeof(RYGoalBarController)));
		var border = Obj("BorderDisplayManager", go.transform).AddComponent<RYBorderDisplayManager>();
		var levelEnd = Obj("LevelEndEffect", go.transform).AddComponent<RYLevelEndEffect>();
		var newRecipe = Obj("NewRecipeEffect", go.transform).AddComponent<RYNewRecipeEffect>();

		var manager = go.AddComponent<GameSceneManager>();
		Set(manager, "mGridManager", grid);
		Set(manager, "mGridBaseManager", gridBase);
		Set(manager, "mEnvtSystem", envt);
		Set(manager, "mBorderDisplayManger", border);
		Set(manager, "mLevelEndEffect", levelEnd);
		Set(manager, "mNewRecipeEffect", newRecipe);
		Set(manager, "mConnectionPrefab", Prefab("Connection", typeof(SpriteRenderer)));
		Set(manager, "mConnectionBoosterPrefab", Prefab("ConnectionBooster", typeof(SpriteRenderer)));
		return manager;
	}

	static RYGridManager GridManager(Transform parent)
	{
		var go = Obj("GridManager", parent);
		var boosters = Obj("BoosterSelectionManager", go.transform).AddComponent<RYBoosterSelectionManager>();
		Set(boosters, "mCirclePrefab", Prefab("Circle", typeof(RYCircle)).GetComponent<RYCircle>());
		var hidden = Obj("HiddenObjectManager", go.transform).AddComponent<RYGridHiddenObjectManager>();
		var ice = Prefab("IceCover", typeof(RYIceCover));
		var iceSpin = Obj("IceSpin", ice.transform);
		iceSpin.AddComponent<MeshRenderer>();
		Set(ice.GetComponent<RYIceCover>(), "m_iceCoverSpine", iceSpin.AddComponent<cellSpinAnimationModel>());
		Set(hidden, "pIcePrefab", ice);
		Set(hidden, "pHiddenObjectPrefab", Prefab("HiddenObject", typeof(RYHiddenObject)));
		var large = Obj("LargeBlockerManager", go.transform).AddComponent<RYGridLargeBlockerManager>();
		var blocker = Prefab("LargeBlocker", typeof(RYLargeBlocker));
		Set(blocker.GetComponent<RYLargeBlocker>(), "m_blockerSpinModel", Obj("BlockerSpin", blocker.transform).AddComponent<cellSpinAnimationModel>());
		foreach (var part in new[] { "mJamJarStackBG", "mJamJarStackBaseImage", "mJamJarQueueOverlay" })
			Set(blocker.GetComponent<RYLargeBlocker>(), part, Obj(part, blocker.transform, false).AddComponent<SpriteRenderer>());
		Set(blocker.GetComponent<RYLargeBlocker>(), "mRainbowCakeStack", Obj("RainbowCakeStack", blocker.transform, false));
		Set(large, "pLargeBlockerPrefab", blocker);

		var grid = go.AddComponent<RYGridManager>();
		Set(grid, "mHintTrail", Obj("HintTrail", go.transform).AddComponent<RYHintTrail>());
		var pieces = Obj("PiecesMechanism", go.transform).AddComponent<RYPiecesMechanism>();
		var popper = Prefab("PopperItemFall", typeof(RYPopperItemFall));
		Set(popper.GetComponent<RYPopperItemFall>(), "m_cellSpinModel", Obj("PopperSpin", popper.transform).AddComponent<cellSpinAnimationModel>());
		var genericGoal = Prefab("GenericGoalCollection", typeof(RYGenericGoalCollection));
		var genericGoalSpin = Obj("CellSpin", genericGoal.transform);
		genericGoalSpin.AddComponent<MeshRenderer>();
		Set(genericGoal.GetComponent<RYGenericGoalCollection>(), "m_cellSpinModel", genericGoalSpin.AddComponent<cellSpinAnimationModel>());
		Set(pieces, "mPiecePrefabs", new[] { Prefab("Spatula", typeof(RYSpatula)), popper, genericGoal });
		Set(grid, "m_piecesMechanism", pieces);
		Set(grid, "mTrackManager", Obj("TrackManager", go.transform).AddComponent<RYGridTrackManager>());
		Set(grid, "mBoosterSelectionManager", boosters);
		Set(grid, "mHiddenObjectManager", hidden);
		Set(grid, "mLargeBlockerObjectManager", large);
		Set(grid, "m_bonusStar", Obj("BonusStar", go.transform, false).AddComponent<RYBonusStar>());
		Set(grid, "m_TotalBorderRenderer", new SpriteRenderer[2]);

		var cell = Prefab("CellUnit", typeof(RYCell));
		Set(cell.GetComponent<RYCell>(), "m_cellSpinModel", Obj("CellSpin", cell.transform).AddComponent<cellSpinAnimationModel>());
		Set(cell.GetComponent<RYCell>(), "m_blockerSpinModel", Obj("BlockerSpin", cell.transform).AddComponent<cellSpinAnimationModel>());
		Set(grid, "m_cellUnit", cell);
		var portal = Prefab("Portal", typeof(RYPortal));
		Set(portal.GetComponent<RYPortal>(), "m_portalSpine", Obj("PortalSpin", portal.transform).AddComponent<cellSpinAnimationModel>());
		Set(grid, "p_portal", portal);
		Set(grid, "p_collectible", Prefab("Collectible", typeof(RYCollectible)));
		Set(grid, "p_SwapperPrefab", Prefab("SwapperRing", typeof(RYSwapperRing)));
		Set(grid, "p_stick", Prefab("HorizontalStick", typeof(RYStickUnit)));
		Set(grid, "p_verstick", Prefab("VerticalStick", typeof(RYStickUnit)));
		Set(grid, "p_arrow", Children(Prefab("MoveArrow"), typeof(RYMoveArrow), typeof(RYMoveArrow)));
		Set(grid, "m_GridBaseUnitOrth", Prefab("GridBaseUnit", typeof(SpriteRenderer)));
		Set(grid, "m_GridPanelOrth", Prefab("GridPanel"));
		Set(grid, "m_GridBackground", Prefab("GridBackground", typeof(SpriteRenderer)));
		Set(grid, "m_GridBackground_top", Prefab("GridBackgroundTop", typeof(SpriteRenderer)));
		Set(grid, "m_GridBackground_gradient", Prefab("GridBackgroundGradient", typeof(SpriteRenderer)));
		Set(grid, "m_GridBackground_gradient_top", Children(Prefab("GridBackgroundGradientTop"), typeof(SpriteRenderer)));
		Set(grid, "pSpawnIndicator", Children(Prefab("SpawnIndicator"), typeof(SpriteRenderer)));
		Set(grid, "pBlackOverlay", Children(Prefab("BlackOverlay"), typeof(SpriteRenderer)));
		Set(grid, "pTutorialBlackPanel", Prefab("TutorialBlackPanel", typeof(SpriteRenderer)));
		Set(grid, "pTutorialWhitePanel", Children(Prefab("TutorialWhitePanel"), typeof(SpriteRenderer), typeof(SpriteRenderer)));
		Set(grid, "pTutorialHand", Prefab("TutorialHand", typeof(SpriteRenderer)));
		Set(grid, "p_blckOverLay", Prefab("CellOverlay", typeof(SpriteRenderer)));
		Set(grid, "p_circularFocus", Prefab("CircularFocus", typeof(SpriteRenderer)));
		Set(grid, "p_colorCandy", Prefab("ColorCandy", typeof(SpriteRenderer)));
		Set(grid, "p_BonusStar", Prefab("BonusStarPiece", typeof(RYBonusStar)));
		return grid;
	}

	/// The canvas: screens go under its first child; the game screen is kept there from the start (a preloaded screen).
	static RYGamePlayScreen UserInterface(EventSystem events)
	{
		var go = Obj("UserInterface", null);
		var screens = Obj("Screens", go.transform);
		var gamePlayScreen = SceneScreen<RYGamePlayScreen>("GameScene", screens.transform);
		var tutorials = Obj("Tutorials", go.transform, false).AddComponent<RYTutorialInterface>();
		Set(tutorials, "mChef", Obj("Chef", go.transform, false).AddComponent<RYChefUI>());
		var tutorialDialogue = Obj("TutorialDialogue", tutorials.transform).AddComponent<Button>();
		tutorialDialogue.onClick.AddListener(tutorials.OnClickDialogue);
		Set(tutorials, "mDialogue", tutorialDialogue.transform);
		Set(tutorials, "mTitleText", Obj("mTitleText", tutorialDialogue.transform).AddComponent<TMPro.TextMeshProUGUI>());
		Set(tutorials, "mDescriptionText", Obj("mDescriptionText", tutorialDialogue.transform).AddComponent<TMPro.TextMeshProUGUI>());
		var dialogue = SimpleDialogue(go.transform);
		var progress = Obj("ProgressEditUI", go.transform, false).AddComponent<RYProgressUI>();
		var manager = go.AddComponent<RYUserInterfaceManager>();
		Set(manager, "mEventSystem", events);
		Set(manager, "ryAchievementPanel", Prefab("AchievementPanel", typeof(RYAchievementPanel)).GetComponent<RYAchievementPanel>());
		Set(manager, "mTutorials", tutorials);
		Set(manager, "mSimpleDialogue", dialogue);
		Set(manager, "mProgressEditUI", progress);
		// A missing screen prefab makes SceneScreen return null, and then the interface manager
		// gets no preloaded screen.
		if (gamePlayScreen != null) Set(manager, "mPreLoadedUIs", new RYUserInterface[] { gamePlayScreen });
		return gamePlayScreen;
	}

	static T SceneScreen<T>(string state, Transform parent) where T : Component
	{
		var prefab = Resources.Load<GameObject>("UserInterfaces/" + state);
		if (prefab == null) { Debug.LogError("Scene: no screen prefab UserInterfaces/" + state); return null; }
		var go = UnityEngine.Object.Instantiate(prefab, parent, false);
		go.name = state;
		go.SetActive(false);
		return go.GetComponent<T>();
	}

	/// The alert dialogue: one inactive group per kind of alert, holding the pieces its fields name; its buttons close or confirm it.
	static RYSimpleDialogue SimpleDialogue(Transform parent)
	{
		var go = Obj("SimpleDialogue", parent, false);
		var dialogue = go.AddComponent<RYSimpleDialogue>();
		var holder = Obj("Holder", go.transform).transform;
		Set(dialogue, "mHolder", holder);
		foreach (var f in dialogue.GetType().GetFields(kFields))
			if (IsGroup(f.FieldType) && Serialized(f))
			{
				// A group field left null gets a new instance, through a non-public constructor if
				// need be, as Unity's serializer fills serializable class fields.
				var group = f.GetValue(dialogue) ?? Activator.CreateInstance(f.FieldType, true);
				f.SetValue(dialogue, group);
				var groupObject = Obj(f.Name, holder, false);
				if (kSlidingGroups.Contains(f.Name)) groupObject.AddComponent<RYSlidingAnimationWithBob>();
				Group(group, groupObject.transform, (button, name) =>
				{
					// An OK button closes the dialogue only in AndroidQuitDialogue. Everywhere
					// else it confirms through OnOKButtonClick.
					if (name == "mCloseButton" || (name == "OkButton" && f.Name == "AndroidQuitDialogue")) button.onClick.AddListener(() => dialogue.OnCloseButtonClick());
					else if (name == "EndGameButton") button.onClick.AddListener(dialogue.OnEndGameClick);
					else if (name == "RetryButton") button.onClick.AddListener(dialogue.OnNetworkRetryClicked);
					else button.onClick.AddListener(dialogue.OnOKButtonClick);
				});
				if (f.Name == "SyncGameDialogue") SyncButtons(groupObject.transform);
			}
		return dialogue;
	}

	/// The game sync dialogue's two choices: a button under each game's button text.
	static void SyncButtons(Transform dialogue)
	{
		var events = dialogue.GetComponentInChildren<GameSyncButtonClickEvents>(true);
		foreach (var (details, name, click) in new (string, string, UnityEngine.Events.UnityAction)[]
			{ ("mCloudGameDetails", "LoadGameButton", events.OnClickLoadGame), ("mLocalGameDetails", "KeepGameButton", events.OnClickContinueGame) })
		{
			var text = dialogue.Find(details + "/mButtonText");
			var button = Obj(name, text.parent).AddComponent<Button>();
			// The existing text keeps its local placement and becomes the child of a new button
			// that sits where the text was.
			text.SetParent(button.transform, false);
			button.onClick.AddListener(click);
		}
	}

	#endregion

	#region Helpers

	static GameObject Obj(string name, Transform parent, bool active = true, string tag = null)
	{
		var go = new GameObject(name);
		if (parent != null) go.transform.SetParent(parent, false);
		if (tag != null) go.tag = tag;
		if (!active) go.SetActive(false);
		return go;
	}

	/// An object the scene keeps only to be copied (a prefab reference): it sits under an inactive holder, so it never wakes itself.
	static GameObject Prefab(string name, params Type[] components)
	{
		var go = Obj(name, sPrefabs);
		foreach (var t in components) go.AddComponent(t);
		return go;
	}

	static GameObject Children(GameObject go, params Type[] components)
	{
		for (int i = 0; i < components.Length; i++) Obj(go.name + "_" + i, go.transform).AddComponent(components[i]);
		return go;
	}

	static bool Serialized(FieldInfo f) => !f.IsInitOnly && (f.IsPublic || f.IsDefined(typeof(SerializeField), true));

	/// <summary>
	/// A group is a plain [Serializable] class from the same assembly as RYSimpleDialogue. Arrays
	/// and UnityEngine.Object types never count, so they are not expanded into child objects.
	/// </summary>
	static bool IsGroup(Type t) => t.IsClass && !typeof(UnityEngine.Object).IsAssignableFrom(t) && t.IsDefined(typeof(SerializableAttribute), false)
		&& t.Assembly == typeof(RYSimpleDialogue).Assembly && !t.IsArray;

	static readonly HashSet<string> kSlidingGroups = new HashSet<string> { "SlideDialogue", "IAPSuccessDialogue", "SyncGameDialogue", "m_sbuLoginScreen" };

	static readonly Dictionary<string, string> kButtonTexts = new Dictionary<string, string> { ["mOkButtonText"] = "OkButton", ["mRetry"] = "RetryButton", ["mEndGameText"] = "EndGameButton" };

	/// Gives a plain serialized group its pieces under holder: mMainObject is the holder itself, a button carries each button text.
	static void Group(object target, Transform holder, Action<Button, string> onButton)
	{
		foreach (var f in target.GetType().GetFields(kFields))
		{
			if (!Serialized(f)) continue;
			var t = f.FieldType;
			if (t == typeof(GameObject)) f.SetValue(target, f.Name == "mMainObject" ? holder.gameObject : Obj(f.Name, holder));
			else if (typeof(Component).IsAssignableFrom(t) && !t.IsAbstract)
			{
				var at = holder;
				// A text field listed in kButtonTexts goes under a new button. For mRetry the tree
				// is RetryButton, then mRetry below it. The button is wired by its own name before
				// the text component is made.
				if (kButtonTexts.TryGetValue(f.Name, out var buttonName))
				{
					var button = Obj(buttonName, holder).AddComponent<Button>();
					onButton(button, buttonName);
					at = button.transform;
				}
				var c = Obj(f.Name, at).AddComponent(t);
				f.SetValue(target, c);
				// A field that is itself a Button is wired by its field name, so mCloseButton
				// closes the dialogue and other names fall to the same choices as the wrapping
				// buttons.
				if (c is Button b) onButton(b, f.Name);
			}
			else if (IsGroup(t))
			{
				var inner = f.GetValue(target) ?? Activator.CreateInstance(t, true);
				f.SetValue(target, inner);
				Group(inner, Obj(f.Name, holder).transform, onButton);
			}
		}
	}

	static FieldInfo Field(Type t, string name)
	{
		// Type.GetField never returns a private field declared on a base type, so the lookup walks
		// up the hierarchy one declaring type at a time.
		for (var k = t; k != null; k = k.BaseType)
		{
			var f = k.GetField(name, kFields | BindingFlags.DeclaredOnly);
			if (f != null) return f;
		}
		return null;
	}

	static void Set(object target, string name, object value)
	{
		var f = Field(target.GetType(), name);
		// A missing field or a value of the wrong type only logs an error and leaves the field as
		// it was, so building the scene goes on.
		if (f == null) { Debug.LogError("Scene: " + target.GetType().Name + " has no field '" + name + "'"); return; }
		try { f.SetValue(target, value); }
		catch (ArgumentException e) { Debug.LogError("Scene: cannot set " + target.GetType().Name + "." + name + ": " + e.Message); }
	}

	/// An array field given count entries: blank sprites, or empty entries of a plain serialized type (the wiring fills their art).
	static void Items(object target, string name, int count)
	{
		var f = Field(target.GetType(), name);
		if (f == null || !f.FieldType.IsArray) { Debug.LogError("Scene: " + target.GetType().Name + " has no array '" + name + "'"); return; }
		var elem = f.FieldType.GetElementType();
		var items = Array.CreateInstance(elem, count);
		for (int i = 0; i < count; i++)
		{
			if (elem == typeof(Sprite))
			{
				// Each sprite is named after the field and its index; the fourth of
				// mGridBackgroundSprites is mGridBackgroundSprites_3.
				var sprite = Sprite.Create(new Texture2D(1, 1), new Rect(0f, 0f, 1f, 1f), new Vector2(0.5f, 0.5f));
				sprite.name = name + "_" + i;
				items.SetValue(sprite, i);
			}
			else items.SetValue(Activator.CreateInstance(elem, true), i);
		}
		f.SetValue(target, items);
	}

	/// Fills each root's empty engine fields; multi-dimensional arrays, which Unity does not serialize, stay null.
	static void FillRoots()
	{
		foreach (var root in SceneManager.GetActiveScene().GetRootGameObjects())
		{
			SceneWiring.Fill(root);
		}
	}

	#endregion
}
