/*
 * Tracks which asset bundles count as loaded, serves their assets through Resources, and saves
 * downloaded bundle versions in PlayerPrefs. Bundle types map to names by number range: types
 * below the level map type are recipe bundles numbered like RecipeType, types from 1000 up are
 * comic strips numbered by chef id, and the rest use their own enum names. The same ranges choose
 * the asset kind and drive unloading. Loading records an AssetBundle entry one frame later and
 * reports success, and getAssetFromAssetBundle and getPrefebByName answer only for recorded
 * entries. SharedInstance reads the version records before anything else can use them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using Remy;
using Spine.Unity;
using UnityEngine;

/// <summary>
/// Loads the game's asset bundles (recipes, chefs, journal, kitchen sets, audio, events...) and hands out their assets.
/// Bundles ship with the game under StreamingAssets; a remote bundle is cached by version once downloaded.
/// An asset is read from Resources/AssetBundles/&lt;bundle&gt;/ when the game ships it there, else it is blank art of the bundle's kind.
/// </summary>
public class RYAssetBundleManager : MonoBehaviour
{
    #region VARIABLES

    private const string kBundleFolder = "AssetBundles";
    private const string kKitchenSetPrefabFolder = "KitchenSetPrefabs";
    private const string kCachedBundlesKey = "asset_bundle_cache";
    /// <summary>
    /// A comic strip bundle type is this base plus the chef id, so chef 7 is type 1007 with bundle
    /// "comicstrip_7".
    /// </summary>
    private const int kComicStripBundleBase = 1000;
    /// <summary>
    /// Lower bundle types are recipe bundles that share their numbers with RecipeType.
    /// GetBundleName, GetContent and the unload methods all test against this value.
    /// </summary>
    private const int kFirstNonRecipeBundle = (int)RemyAssetBundleType.eLevelMapBundle;

    private static RYAssetBundleManager mGlobalRef;

    private readonly Dictionary<RemyAssetBundleType, AssetBundle> mLoadedBundles = new Dictionary<RemyAssetBundleType, AssetBundle>();
    /// <summary>
    /// Level map bundles are keyed by RemyAssetBundle, separately from the per-type bundles above.
    /// </summary>
    private readonly Dictionary<RemyAssetBundle, AssetBundle> mLoadedLevelMapBundles = new Dictionary<RemyAssetBundle, AssetBundle>();
    /// <summary>
    /// Maps a remote path to its downloaded version. It is non-null once SharedInstance has run
    /// LoadCacheRecords.
    /// </summary>
    private Dictionary<string, object> mCachedVersions;

    /// <summary>
    /// Only these blockers have art in their own bundle. GetAssetBundleType falls back to
    /// eLevelMapBundle for every other blocker.
    /// </summary>
    private static readonly Dictionary<IngredientBlockers, RemyAssetBundleType> kBlockerBundles = new Dictionary<IngredientBlockers, RemyAssetBundleType>
    {
        { IngredientBlockers.ePumpkin, RemyAssetBundleType.eKitchenPumpkins },
        { IngredientBlockers.eMussels, RemyAssetBundleType.eKitchenMussles }
    };

    private enum BundleContent
    {
        eTextures,
        eSpines,
        eAudio,
        ePrefabs,
        eData
    }

    #endregion

    #region SINGLETON

    public static RYAssetBundleManager SharedInstance()
    {
        if (mGlobalRef == null)
        {
            GameObject controller = RYUtilityManagerController.GetController();
            GameObject bundleObject = new GameObject("RYAssetBundleManager");
            bundleObject.transform.SetParent(controller.transform);
            mGlobalRef = bundleObject.AddComponent<RYAssetBundleManager>();
            // Read once here, so mCachedVersions exists before checkIfAssetAvailable, CleanCache
            // or Download touch it.
            mGlobalRef.LoadCacheRecords();
        }
        return mGlobalRef;
    }

    #endregion

    #region BUNDLE NAMES AND PATHS

    static string GetBundleName(RemyAssetBundleType inType)
    {
        int value = (int)inType;
        // The comic strip range is tested first, so its numbers never reach the recipe branch.
        if (value >= kComicStripBundleBase)
        {
            return "comicstrip_" + (value - kComicStripBundleBase);
        }
        if (value < kFirstNonRecipeBundle)
        {
            // The value is read as a RecipeType. Its first character is dropped and the rest is
            // lower-cased after "recipe_".
            return "recipe_" + ((RecipeType)value).ToString().Substring(1).ToLowerInvariant();
        }
        // Other types drop their first character and are lower-cased, so eAudioAssetBundle gives
        // "audioassetbundle".
        return inType.ToString().Substring(1).ToLowerInvariant();
    }

    static string GetLevelMapBundleName(RemyAssetBundle inBundle)
    {
        return "levelmap_" + inBundle.ToString().Substring(1).ToLowerInvariant();
    }

    static BundleContent GetContent(RemyAssetBundleType inType)
    {
        if ((int)inType >= kComicStripBundleBase)
        {
            return BundleContent.eData;
        }
        if ((int)inType < kFirstNonRecipeBundle)
        {
            return BundleContent.eSpines;
        }
        switch (inType)
        {
            case RemyAssetBundleType.eChefSkeletonDataAssetBundle:
            case RemyAssetBundleType.eContextSpinesAssetBundle:
            case RemyAssetBundleType.eJumpingBunnyCutscene:
                return BundleContent.eSpines;
            case RemyAssetBundleType.eAudioAssetBundle:
                return BundleContent.eAudio;
            case RemyAssetBundleType.eLevelMapBundle:
            case RemyAssetBundleType.ekitchensetprefabs:
                return BundleContent.ePrefabs;
            default:
                return BundleContent.eTextures;
        }
    }

    static string GetContentFolder(RemyAssetBundleType inType)
    {
        // Kitchen set prefabs live in their own Resources folder instead of under AssetBundles.
        if (inType == RemyAssetBundleType.ekitchensetprefabs)
        {
            return kKitchenSetPrefabFolder;
        }
        // For example, eAudioAssetBundle gives "AssetBundles/audioassetbundle".
        return kBundleFolder + "/" + GetBundleName(inType);
    }

    static string GetStreamPath(string inBundleName)
    {
        return Path.Combine(Application.streamingAssetsPath, kBundleFolder, inBundleName);
    }

    static bool IsRemote(string inPath)
    {
        // Any path starting with "http" in any case counts as remote, so https counts too. Null or
        // empty does not.
        return !string.IsNullOrEmpty(inPath) && inPath.StartsWith("http", StringComparison.OrdinalIgnoreCase);
    }

    public string GetPathForAssetBundle(RemyAssetBundleType inType)
    {
        return GetStreamPath(GetBundleName(inType));
    }

    public string GetURLForAsset(RemyAssetBundleType inType, RemyAssetBundle inBundle)
    {
        // A level map type with a named bundle points at that level map's own file. Without one,
        // it uses the type's path.
        if (inType == RemyAssetBundleType.eLevelMapBundle && inBundle != RemyAssetBundle.eNone)
        {
            return GetStreamPath(GetLevelMapBundleName(inBundle));
        }
        return GetPathForAssetBundle(inType);
    }

    public RemyAssetBundleType GetAssetBundleForChefId(int inChefId)
    {
        // The reverse of the comic strip numbering: chef 3 gives type 1003.
        return (RemyAssetBundleType)(kComicStripBundleBase + inChefId);
    }

    public bool IsBlockerFromBundle(IngredientBlockers inBlocker)
    {
        return kBlockerBundles.ContainsKey(inBlocker);
    }

    public RemyAssetBundleType GetAssetBundleType(IngredientBlockers inBlocker)
    {
        RemyAssetBundleType bundleType;
        return kBlockerBundles.TryGetValue(inBlocker, out bundleType) ? bundleType : RemyAssetBundleType.eLevelMapBundle;
    }

    #endregion

    #region CACHE

    void LoadCacheRecords()
    {
        string saved = PlayerPrefs.GetString(kCachedBundlesKey, string.Empty);
        // An empty or unreadable saved value gives an empty record set instead of null.
        mCachedVersions = string.IsNullOrEmpty(saved) ? null : MiniJSON.Json.Deserialize(saved) as Dictionary<string, object>;
        if (mCachedVersions == null)
        {
            mCachedVersions = new Dictionary<string, object>();
        }
    }

    void SaveCacheRecords()
    {
        PlayerPrefs.SetString(kCachedBundlesKey, MiniJSON.Json.Serialize(mCachedVersions));
    }

    /// <summary>
    /// Whether a downloaded bundle of that version is in the cache. Bundles shipped with the game are never in the download cache.
    /// </summary>
    public bool checkIfAssetAvailable(string inPath, int inVersion)
    {
        object version;
        // Local paths are never recorded, so they always answer false. The stored number is
        // converted because after a JSON round trip it may come back as a long.
        return IsRemote(inPath) && mCachedVersions.TryGetValue(inPath, out version) && Convert.ToInt32(version) == inVersion;
    }

    public void CleanCache()
    {
        // Empties both the version records and Unity's own cache, so every remote bundle counts as
        // missing afterwards.
        mCachedVersions.Clear();
        SaveCacheRecords();
        Caching.ClearCache();
    }

    #endregion

    #region DOWNLOAD AND LOAD

    /// <summary>
    /// Makes the bundle at inPath ready to load: a remote bundle is fetched and cached with inVersion; a shipped one is at hand at once.
    /// </summary>
    public void downloadAssetBundles(RemyAssetBundleType inType, int inVersion, string inPath, Action<float> inProgress, Action<bool> inCallback, bool inFromStream = true, bool inShowLoading = false, RemyAssetBundle inBundle = RemyAssetBundle.eNone)
    {
        if (IsRemote(inPath))
        {
            StartCoroutine(Download(inPath, inVersion, inProgress, inCallback));
            return;
        }
        // A local path counts as present whenever it is non-empty. Progress goes straight to 1, or
        // stays at 0, in the same call.
        bool success = !string.IsNullOrEmpty(inPath);
        if (inProgress != null)
        {
            inProgress(success ? 1f : 0f);
        }
        if (inCallback != null)
        {
            inCallback(success);
        }
    }

    IEnumerator Download(string inPath, int inVersion, Action<float> inProgress, Action<bool> inCallback)
    {
        UnityEngine.Networking.UnityWebRequest request = UnityEngine.Networking.UnityWebRequest.Get(inPath);
        request.SendWebRequest();
        // Polls once per frame until the request is done. Progress is reported only at the end.
        while (!request.isDone)
        {
            yield return null;
        }
        // Success means an empty error string. The request is disposed before the callbacks run.
        bool success = string.IsNullOrEmpty(request.error);
        request.Dispose();
        if (success)
        {
            // The version is stored only on success, keyed by the full path, and saved at once.
            mCachedVersions[inPath] = inVersion;
            SaveCacheRecords();
        }
        if (inProgress != null)
        {
            inProgress(success ? 1f : 0f);
        }
        if (inCallback != null)
        {
            inCallback(success);
        }
    }

    bool IsLoaded(RemyAssetBundleType inType)
    {
        AssetBundle bundle;
        return mLoadedBundles.TryGetValue(inType, out bundle) && bundle != null;
    }

    /// <summary>
    /// Loads a bundle: a bundle already in memory answers at once, a new one on a later frame.
    /// </summary>
    public void loadCachedAssetBundleFromStream(string inPath, RemyAssetBundleType inType, Action<bool> inCallback, Action<float> inProgress = null)
    {
        if (IsLoaded(inType))
        {
            // A type that is already loaded calls back before this method returns.
            FinishLoad(inProgress, inCallback);
            return;
        }
        StartCoroutine(LoadBundle(inType, inProgress, inCallback));
    }

    IEnumerator LoadBundle(RemyAssetBundleType inType, Action<float> inProgress, Action<bool> inCallback)
    {
        yield return null;
        // Checked again after the frame's wait because another load of the same type may have
        // finished meanwhile. An existing entry is kept.
        if (!IsLoaded(inType))
        {
            AssetBundle bundle = new AssetBundle();
            bundle.name = GetBundleName(inType);
            // IsLoaded, getAssetFromAssetBundle and the unload methods all read this entry. The
            // assets themselves come from Resources.
            mLoadedBundles[inType] = bundle;
        }
        FinishLoad(inProgress, inCallback);
    }

    static void FinishLoad(Action<float> inProgress, Action<bool> inCallback)
    {
        if (inProgress != null)
        {
            inProgress(1f);
        }
        if (inCallback != null)
        {
            inCallback(true);
        }
    }

    public void loadCachedAssetBundle(string inPath, RemyAssetBundle inBundle, Action<bool> inCallback)
    {
        AssetBundle loaded;
        if (mLoadedLevelMapBundles.TryGetValue(inBundle, out loaded) && loaded != null)
        {
            FinishLoad(null, inCallback);
            return;
        }
        StartCoroutine(LoadLevelMapBundle(inBundle, inCallback));
    }

    IEnumerator LoadLevelMapBundle(RemyAssetBundle inBundle, Action<bool> inCallback)
    {
        yield return null;
        // The entry is written without a second check after the wait, so it replaces any entry
        // recorded meanwhile.
        AssetBundle bundle = new AssetBundle();
        bundle.name = GetLevelMapBundleName(inBundle);
        mLoadedLevelMapBundles[inBundle] = bundle;
        FinishLoad(null, inCallback);
    }

    public void LoadAllRequiredRecipeTypeBundles(List<RecipeType> inRecipeTypes, Action<bool> inCompletion, Action<RemyAssetBundleType, bool> inProgress)
    {
        List<RemyAssetBundleType> bundles = new List<RemyAssetBundleType>();
        for (int i = 0; i < inRecipeTypes.Count; i++)
        {
            // Recipe bundle types share their numbers with RecipeType, so this cast picks the
            // recipe's bundle.
            bundles.Add((RemyAssetBundleType)(int)inRecipeTypes[i]);
        }
        StartCoroutine(LoadBundles(bundles, inCompletion, inProgress));
    }

    public void LoadAllRequiredIngredientBlockerBundles(List<IngredientBlockers> inBlockers, Action<bool> inCompletion, Action<RemyAssetBundleType, bool> inProgress)
    {
        List<RemyAssetBundleType> bundles = new List<RemyAssetBundleType>();
        for (int i = 0; i < inBlockers.Count; i++)
        {
            // Blockers without their own bundle are skipped, and a bundle shared by several
            // blockers is added once.
            if (IsBlockerFromBundle(inBlockers[i]) && !bundles.Contains(GetAssetBundleType(inBlockers[i])))
            {
                bundles.Add(GetAssetBundleType(inBlockers[i]));
            }
        }
        StartCoroutine(LoadBundles(bundles, inCompletion, inProgress));
    }

    IEnumerator LoadBundles(List<RemyAssetBundleType> inBundles, Action<bool> inCompletion, Action<RemyAssetBundleType, bool> inProgress)
    {
        for (int i = 0; i < inBundles.Count; i++)
        {
            // Types already loaded are not reloaded but are still reported through inProgress.
            if (!IsLoaded(inBundles[i]))
            {
                // Waits for the nested coroutine, so bundles load one after another, one frame
                // each.
                yield return LoadBundle(inBundles[i], null, null);
            }
            if (inProgress != null)
            {
                inProgress(inBundles[i], true);
            }
        }
        // One more frame passes before completion, so even an empty list completes on a later
        // frame with true.
        yield return null;
        if (inCompletion != null)
        {
            inCompletion(true);
        }
    }

    #endregion

    #region ASSETS

    /// <summary>
    /// The named asset of a loaded bundle, or null while the bundle is not loaded.
    /// </summary>
    public UnityEngine.Object getAssetFromAssetBundle(RemyAssetBundleType inType, string inAssetName)
    {
        AssetBundle bundle;
        if (string.IsNullOrEmpty(inAssetName) || !mLoadedBundles.TryGetValue(inType, out bundle) || bundle == null)
        {
            return null;
        }
        string assetName = inAssetName;
        int extension = assetName.LastIndexOf('.');
        // Strips an extension only when the last dot comes after the last slash. "sfx/click.wav"
        // becomes "sfx/click", while "ui.v2/icon" and names without a dot stay as they are.
        if (extension > assetName.LastIndexOf('/'))
        {
            assetName = assetName.Substring(0, extension);
        }
        // For example, eAudioAssetBundle with "theme.mp3" loads the Resources path
        // "AssetBundles/audioassetbundle/theme" as an AudioClip.
        string path = GetContentFolder(inType) + "/" + assetName;
        switch (GetContent(inType))
        {
            case BundleContent.eTextures:
                return Resources.Load(path, typeof(Texture2D));
            case BundleContent.eSpines:
                return Resources.Load(path, typeof(SkeletonDataAsset));
            case BundleContent.eAudio:
                return Resources.Load(path, typeof(AudioClip));
            case BundleContent.ePrefabs:
                return Resources.Load(path, typeof(GameObject));
            default:
                return Resources.Load(path);
        }
    }

    public GameObject getPrefebByName(string inName, RemyAssetBundle inBundle)
    {
        AssetBundle bundle;
        if (string.IsNullOrEmpty(inName) || !mLoadedLevelMapBundles.TryGetValue(inBundle, out bundle) || bundle == null)
        {
            return null;
        }
        // Reads "AssetBundles/levelmap_<name>/" plus inName, but only after that level map is
        // recorded as loaded.
        return Resources.Load<GameObject>(kBundleFolder + "/" + GetLevelMapBundleName(inBundle) + "/" + inName);
    }

    #endregion

    #region UNLOAD

    public int TotalRecipeBundleLoadedCount()
    {
        int count = 0;
        foreach (RemyAssetBundleType bundleType in mLoadedBundles.Keys)
        {
            if ((int)bundleType < kFirstNonRecipeBundle)
            {
                count++;
            }
        }
        return count;
    }

    public void UnloadRecipesAssetBundlesExceptThese(List<RecipeType> inKeep)
    {
        // Unloads recipe bundles that are not in inKeep. Other bundle types are never touched
        // here.
        UnloadWhere(bundleType => (int)bundleType < kFirstNonRecipeBundle && !inKeep.Contains((RecipeType)(int)bundleType));
    }

    public void UnloadAllComicStripAssetBundles()
    {
        UnloadWhere(bundleType => (int)bundleType >= kComicStripBundleBase);
    }

    void UnloadWhere(Predicate<RemyAssetBundleType> inShouldUnload)
    {
        // Keys are gathered first because removing from a Dictionary while enumerating it throws.
        List<RemyAssetBundleType> unload = new List<RemyAssetBundleType>();
        foreach (KeyValuePair<RemyAssetBundleType, AssetBundle> loaded in mLoadedBundles)
        {
            if (inShouldUnload(loaded.Key))
            {
                unload.Add(loaded.Key);
            }
        }
        for (int i = 0; i < unload.Count; i++)
        {
            if (mLoadedBundles[unload[i]] != null)
            {
                // Unload(true) also destroys objects loaded from the bundle. The key is removed
                // either way, so IsLoaded is false afterwards.
                mLoadedBundles[unload[i]].Unload(true);
            }
            mLoadedBundles.Remove(unload[i]);
        }
    }

    #endregion
}
