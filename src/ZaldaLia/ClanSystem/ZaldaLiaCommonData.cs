/*
 * Device, player and install details gathered into one object for JSON serialization. The
 * constructor fills 31 of the 32 fields in one call. Compression is set separately through a
 * method that returns the instance, so the object can be built and marked in one expression. Only
 * fields with JsonProperty are written, and the type has no getters, so it is only ever
 * serialized, never read back. Most values arrive preformatted as strings.
 */
using Newtonsoft.Json;

namespace ZaldaLia.ClanSystem
{
    [JsonObject(MemberSerialization.OptIn)]
    public class ZaldaLiaCommonData
    {
        [JsonProperty("unique_id")] private string mUniqueId;
        [JsonProperty("version")] private string mGameVersion;
        [JsonProperty("store_version")] private string mStoreVersion;
        [JsonProperty("app_id")] private string mAppId;
        /// <summary>
        /// Store id, level number and gender are ints. Every other field, memory sizes included, is
        /// a string the caller must format before passing it in.
        /// </summary>
        [JsonProperty("store_id")] private int mStoreId;
        [JsonProperty("level_num")] private int mLevelNum;
        [JsonProperty("platform")] private string mPlatform;
        [JsonProperty("system_version")] private string mSystemVersion;
        [JsonProperty("device_name")] private string mDeviceName;
        [JsonProperty("lan")] private string mLanguage;
        [JsonProperty("free_space_in_memory")] private string mFreeSpaceInMemory;
        [JsonProperty("total_memory")] private string mTotalMemory;
        [JsonProperty("total_internal_memory")] private string mTotalInternalMemory;
        [JsonProperty("total_external_memory")] private string mTotalExternalMemory;
        [JsonProperty("device_model")] private string mDeviceModel;
        [JsonProperty("android_advid")] private string mAndroidAdvId;
        [JsonProperty("ios_idfa")] private string mIOSAdvId;
        [JsonProperty("fbid")] private string mFbId;
        [JsonProperty("gender")] private int mGender;
        [JsonProperty("gpgs_id")] private string mGpgsId;
        [JsonProperty("gc_id")] private string mGcId;
        /// <summary>
        /// Country is written under the short key cn, and language under lan.
        /// </summary>
        [JsonProperty("cn")] private string mCountry;
        [JsonProperty("ddna_id")] private string mDdnaId;
        [JsonProperty("last_level_completed")] private string mLastLevelCompleted;
        [JsonProperty("payer_status")] private string mPayerStatus;
        [JsonProperty("whale_status")] private string mWhaleStatus;
        [JsonProperty("conversion")] private string mConversion;
        [JsonProperty("config")] private string mConfig;
        [JsonProperty("pack_purchased")] private string mPackPurchased;
        [JsonProperty("event_type")] private string mEventType;
        [JsonProperty("user_churned_type")] private string mUserChurnedType;
        [JsonProperty("compression")] private string mCompression;

        /// <summary>
        /// Parameters follow the field order exactly. With so many adjacent strings, passing two in
        /// swapped positions would still compile, and the values would land under the wrong keys.
        /// </summary>
        public ZaldaLiaCommonData(string inUniqueId, string inGameVersion, string inStoreVersion, string inAppId, int inStoreId, int inLevelNum,
            string inPlatform, string inSystemVersion, string inDeviceName, string inLanguage, string inFreeSpaceInMemory, string inTotalMemory,
            string inTotalInternalMemory, string inTotalExternalMemory, string inDeviceModel, string inAndroidAdvId, string inIOSAdvId, string inFbId,
            int inGender, string inGpgsId, string inGcId, string inCountry, string inDdnaId, string inLastLevelCompleted, string inPayerStatus,
            string inWhaleStatus, string inConversion, string inConfig, string inPackPurchased, string inEventType, string inUserChurnedType)
        {
            mUniqueId = inUniqueId;
            mGameVersion = inGameVersion;
            mStoreVersion = inStoreVersion;
            mAppId = inAppId;
            mStoreId = inStoreId;
            mLevelNum = inLevelNum;
            mPlatform = inPlatform;
            mSystemVersion = inSystemVersion;
            mDeviceName = inDeviceName;
            mLanguage = inLanguage;
            mFreeSpaceInMemory = inFreeSpaceInMemory;
            mTotalMemory = inTotalMemory;
            mTotalInternalMemory = inTotalInternalMemory;
            mTotalExternalMemory = inTotalExternalMemory;
            mDeviceModel = inDeviceModel;
            mAndroidAdvId = inAndroidAdvId;
            mIOSAdvId = inIOSAdvId;
            mFbId = inFbId;
            mGender = inGender;
            mGpgsId = inGpgsId;
            mGcId = inGcId;
            mCountry = inCountry;
            mDdnaId = inDdnaId;
            mLastLevelCompleted = inLastLevelCompleted;
            mPayerStatus = inPayerStatus;
            mWhaleStatus = inWhaleStatus;
            mConversion = inConversion;
            mConfig = inConfig;
            mPackPurchased = inPackPurchased;
            mEventType = inEventType;
            mUserChurnedType = inUserChurnedType;
        }

        /// <summary>
        /// Returns this so the call can follow the constructor directly. Until it is called,
        /// mCompression stays null, and calling it again overwrites the earlier value.
        /// </summary>
        public ZaldaLiaCommonData SetCompression(string inCompressionFormat)
        {
            mCompression = inCompressionFormat;
            return this;
        }
    }
}
