using System;
using System.Collections;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;
using UnityEngine.Networking;
using System.Linq;
using Remy;

public class RYServerInterface : MonoBehaviour,IDisposable
{

    private static RYServerInterface m_GlobalRef = null;
    private RYServerResponse m_failedServerResponse;

    List<string> mMongoIssueOldServerVersions = new List<string>() { "1.0", "1.1", "1.2", "1.3", "1.4", "1.5", "1.6", "1.7", "1.8", "1.9", "2.0", "2.1", "2.2", "2.3", "2.4" };



    #region No Network Notifier.
    public delegate void dNoNetworkNotifier(bool inOnline);
    public event dNoNetworkNotifier OnNetworkNotifier;
    #endregion

    #region Global Reference Methods

    // Set Global ref at the HUd for every Layout
    void Awake()
    {
        m_GlobalRef = this;
        m_failedServerResponse = new RYServerResponse(eResponseStatus.Failure, null);
    }

    // Get Global ref in all other controllers.
    //! Class Methods

    //! This method returns the shared instance of current class.
    public static RYServerInterface SharedInstance()
    {
        if (m_GlobalRef == null)
        {
            GameObject utilityManager = RYUtilityManagerController.GetController();
            GameObject tempGameObj = new GameObject("RYServerManager");
            tempGameObj.transform.SetParent(utilityManager.transform);
            m_GlobalRef = tempGameObj.AddComponent<RYServerInterface>();
            bool isOnline = RYConfigManager.SharedInstance().checkForOnlineSupport();
            if (!isOnline) { 
            }
            m_GlobalRef.CancelInvoke("CheckRepetiveNetwork");
            m_GlobalRef.InvokeRepeating("CheckRepetiveNetwork",0,5);
        }
        return m_GlobalRef;
    }


    //! This method checks for internet connectivity
    public void CheckRepetiveNetwork()
    {
        bool isOnline = RYConfigManager.SharedInstance().checkForOnlineSupport();
        if (!isOnline)
        {
        }
        StartCoroutine(CheckConnection());
    }

    //! This method checks for internet connectivity
    public void CheckRepetiveNetworkRepete(bool isForceCheck = false)
    {
        bool isOnline = RYConfigManager.SharedInstance().checkForOnlineSupport();
        if (isOnline || isForceCheck)
        {
            StartCoroutine(CheckConnection());
        }
        else
        {
            m_GlobalRef.CancelInvoke("CheckRepetiveNetwork");
        }
    }

    public System.Collections.IEnumerator CheckForInternet(System.Action<bool> inCall)
    {
        WaitForSeconds wait = new WaitForSeconds(0.1f);
        bool internetPossiblyAvailable = false;
        switch (Application.internetReachability)
        {
            case NetworkReachability.ReachableViaLocalAreaNetwork:
                internetPossiblyAvailable = true;
                break;
            case NetworkReachability.ReachableViaCarrierDataNetwork:
                internetPossiblyAvailable = true;
                break;
            default:
                internetPossiblyAvailable = false;
                break;
        }
        if (internetPossiblyAvailable)
        {
            Ping pingServer = new Ping("8.8.8.8"); // Ping Google's spinal tap server
            float startTime = Time.time;
            while ((!pingServer.isDone) && (Time.time < startTime + 5f))
            {
                yield return wait;
            }
            if (pingServer.isDone)
            {
                //Received server response before timout
                if (inCall != null)
                {
                    inCall(true);
                }

                pingServer.DestroyPing();
            }
            else
            {
                // Potential Dns error from Ping, so check with Url
                WWW tempWWW = new WWW("https://www.google.co.in");
                yield return tempWWW;
                if (tempWWW.error == null)
                {
                    //Response Recieved
                    if (inCall != null)
                    {
                        inCall(true);
                    }
                }
                else
                {
                    //Failed network
                    if (inCall != null)
                    {
                        inCall(false);
                    }
                }
                tempWWW.Dispose();
                pingServer.DestroyPing();
            }
        }
        else
        {
            if (inCall != null)
            {
                inCall(false);
            }
        }
    }

    // This method checks for internet connectivity with www
    void checkInternetWithUrl1()
    {

        WWW httpReq = new WWW("https://www.google.co.in");

        if (httpReq.error == null)
        {
            SharedInstance().getCurrentTimeFromServer(delegate (RYServerResponse obj)
            {
                // Edited to give appropriate dialoages for No network using Ping and WWW request.
                if (obj.m_status == eResponseStatus.Success)
                {
                    //Conect Dialogue once back Connection is restored. 
                    if (RYUserInterfaceManager.SharedInstance() != null && RYUserInterfaceManager.SharedInstance().mSimpleDialogue.gameObject.activeSelf)
                    {
                        RYUserInterfaceManager.SharedInstance().mSimpleDialogue.CloseSimpleDailogue(SimpleAlertTypes.eNoNetwork);
                    }
                    //Do time operation.
                    RYUtilityManagerController.GetController().GetComponent<RYUtilityManagerController>().UpdateSeverTimeFromNetworkCheck(obj);
                }
                else // No network connection
                {
                    displayNoNetworkDialogue();
                }
            });
        }
        else //Failed network connection
        {
            displayNoNetworkDialogue();
        }
        httpReq.Dispose();

    }

    /** This method is used to dump play data ocassionaly to server.  */
    public void dumpUserPlayDataToServer(Dictionary<string, object> data, Action<RYServerResponse> callback)
    {
        Dictionary<string, object> dataDict = new Dictionary<string, object>();
        dataDict.Add("play_data", data);
        RequestServer(eRequestMessageType.dumpUserPlayData, dataDict, callback);
    }
    #endregion

    #region Network Check
    /** This method is used to check for server connection. */
    IEnumerator CheckConnection()
    {

        WaitForSeconds wait = new WaitForSeconds(0.1f);
        bool onlineMode = RYConfigManager.SharedInstance().checkForOnlineSupport();
        bool internetPossiblyAvailable = false;
        switch (Application.internetReachability)
        {
            case NetworkReachability.ReachableViaLocalAreaNetwork:
                internetPossiblyAvailable = true;
                break;
            case NetworkReachability.ReachableViaCarrierDataNetwork:
                internetPossiblyAvailable = true;
                break;
            default:
                internetPossiblyAvailable = false;
                break;
        }
        if (internetPossiblyAvailable)
        {
            Ping pingServer = new Ping("8.8.8.8"); // Ping Google's spinal tap server
            float startTime = Time.time;
            while ((!pingServer.isDone) && (Time.time < startTime + 5f))
            {
                yield return wait;
            }
            if (pingServer.isDone)
            {
                //Received server response before timout
                SharedInstance().getCurrentTimeFromServer(delegate (RYServerResponse obj)
                {

                    // Edited to give appropriate dialoages for No network using Ping and WWW request.
                    if (obj.m_status == eResponseStatus.Success)
                    {
                        //Conect Dialogue once back Connection is restored. 
                        if (RYUserInterfaceManager.SharedInstance() != null && RYUserInterfaceManager.SharedInstance().mSimpleDialogue.gameObject.activeSelf)
                        {
                            RYUserInterfaceManager.SharedInstance().mSimpleDialogue.CloseSimpleDailogue(SimpleAlertTypes.eNoNetwork);
                        }
                        //Do time operation.
                        RYUtilityManagerController.GetController().GetComponent<RYUtilityManagerController>().UpdateSeverTimeFromNetworkCheck(obj);
                        RYAnalyticsEventManager.SharedInstance().SetAttributionDataWhenOnline();
                        if (OnNetworkNotifier != null)
                        {
                            OnNetworkNotifier(true);
                        }
                    }
                    else // No network connection
                    {
                        if (onlineMode)
                        {
                            displayNoNetworkDialogue();
                        }
                        if (OnNetworkNotifier != null)
                        {
                            OnNetworkNotifier(false);
                        }
                    }

                });
                pingServer.DestroyPing();
            }
            else
            {
                // Potential Dns error from Ping, so check with Url
                pingServer.DestroyPing();
                checkInternetWithUrl();
            }
        }
        else
        {

            if (onlineMode)
            {
                displayNoNetworkDialogue();
            }
            if (OnNetworkNotifier != null)
            {
                OnNetworkNotifier(false);
            }
        }
    }

    // This method checks for internet connectivity with www
    void checkInternetWithUrl()
    {
        bool onlineMode = RYConfigManager.SharedInstance().checkForOnlineSupport();
        WWW httpReq = new WWW("https://www.google.co.in");

        if (httpReq.error == null)
        {

            SharedInstance().getCurrentTimeFromServer(delegate (RYServerResponse obj)
            {
                // Edited to give appropriate dialoages for No network using Ping and WWW request.
                if (obj.m_status == eResponseStatus.Success)
                {
                    //Conect Dialogue once back Connection is restored. 
                    if (RYUserInterfaceManager.SharedInstance() != null && RYUserInterfaceManager.SharedInstance().mSimpleDialogue.gameObject.activeSelf)
                    {
                        RYUserInterfaceManager.SharedInstance().mSimpleDialogue.CloseSimpleDailogue(SimpleAlertTypes.eNoNetwork);
                    }
                    //Do time operation.
                    RYUtilityManagerController.GetController().GetComponent<RYUtilityManagerController>().UpdateSeverTimeFromNetworkCheck(obj);
                    if (OnNetworkNotifier != null)
                    {
                        OnNetworkNotifier(true);
                    }
                }
                else // No network connection
                {
                    if (onlineMode)
                    {
                        displayNoNetworkDialogue();
                    }
                    if (OnNetworkNotifier != null)
                    {
                        OnNetworkNotifier(false);
                    }
                }

            });
        }
        else //Failed network connection
        {
            if (onlineMode)
            {
                displayNoNetworkDialogue();
            }
            if (OnNetworkNotifier != null)
            {
                OnNetworkNotifier(false);
            }
        }
        httpReq.Dispose();

    }


    // This method is called when there is no network.
    void displayNoNetworkDialogue()
    {
        Dictionary<string, object> dialogueData = new Dictionary<string, object>();
        dialogueData["alert_type"] = SimpleAlertTypes.eNoNetwork;
        dialogueData["title"] = "no_network_title";
        dialogueData["desc"] = "no_network_desc";

        if (RYUserInterfaceManager.SharedInstance() != null)
        {
            RYUserInterfaceManager.SharedInstance().mSimpleDialogue.DisplaySimpleDialogue(dialogueData);
        }
    }
    #endregion

    #region Server Requests


    /// Do Not delete methods

    void RequestServer(eRequestMessageType inMsgType, Dictionary<string, object> inMsgData, Action<RYServerResponse> inCompletionHandler)
    {

        WWWForm dataForm = new WWWForm();
        dataForm.AddField("message_type", (int)inMsgType);

        Dictionary<string, object> unCompressedFinalDict = new Dictionary<string, object>();
        unCompressedFinalDict.Add("common", GetServerCommonData(inMsgType));
        if (inMsgData == null)
            inMsgData = new Dictionary<string, object>();

        if (inMsgData != null || inMsgData.Count != 0)
        {
            if (inMsgData != null)
                unCompressedFinalDict.Add("message_data", inMsgData);

            string unCompressedJsonData = MiniJSON.Json.Serialize(unCompressedFinalDict).ToString();
            //Debug Data Dictionary
            RYUtilities.LogText("Data dict: " + unCompressedJsonData);

            dataForm.AddField("data", unCompressedJsonData);
        }
        StartCoroutine(RequestServer(dataForm, inCompletionHandler, inMsgType));
    }

    public ZaldaLia.ClanSystem.ZaldaLiaCommonData GetCommonData()
    {
        ZaldaLia.ClanSystem.ZaldaLiaCommonData commonData = null;
        Dictionary<string, object> responseDict = GetServerCommonData(eRequestMessageType.GameConfig);
        string uId = responseDict.ContainsKey("unique_id") && responseDict["unique_id"] != null ? responseDict["unique_id"].ToString() : null;
        string gameVersion = responseDict.ContainsKey("version") && responseDict["version"] != null ? responseDict["version"].ToString() : null;
        string storeVersion = responseDict.ContainsKey("store_version") && responseDict["store_version"] != null ? responseDict["store_version"].ToString() : null;
        string appId = responseDict.ContainsKey("app_id") && responseDict["app_id"] != null ? responseDict["app_id"].ToString() : null;
        int levelNum = responseDict.ContainsKey("level_num") && responseDict["level_num"] != null ? Convert.ToInt32(responseDict["level_num"]) : 0;
        int storeId = responseDict.ContainsKey("store_id") && responseDict["store_id"] != null ? Convert.ToInt32(responseDict["store_id"]) : 0;
        string platform = responseDict.ContainsKey("platform") && responseDict["platform"] != null ? responseDict["platform"].ToString() : null;
        string systemVersion = responseDict.ContainsKey("system_version") && responseDict["system_version"] != null ? responseDict["system_version"].ToString() : null;
        string deviceName = responseDict.ContainsKey("device_name") && responseDict["device_name"] != null ? responseDict["device_name"].ToString() : null;
        string lan = responseDict.ContainsKey("lan") && responseDict["lan"] != null ? responseDict["lan"].ToString() : null;
        string free_space_in_memory = responseDict.ContainsKey("free_space_in_memory") && responseDict["free_space_in_memory"] != null ? responseDict["free_space_in_memory"].ToString() : null;
        string total_memory = responseDict.ContainsKey("total_memory") && responseDict["total_memory"] != null ? responseDict["total_memory"].ToString() : null;
        string total_internal_memory = responseDict.ContainsKey("total_internal_memory") && responseDict["total_internal_memory"] != null ? responseDict["total_internal_memory"].ToString() : null;
        string total_external_memory = responseDict.ContainsKey("total_external_memory") && responseDict["total_external_memory"] != null ? responseDict["total_external_memory"].ToString() : null;
        string device_model = responseDict.ContainsKey("device_model") && responseDict["device_model"] != null ? responseDict["device_model"].ToString() : null;
        string androidAdvId = responseDict.ContainsKey("android_advid") && responseDict["android_advid"] != null ? responseDict["android_advid"].ToString() : null;
        string iOSAdvId = responseDict.ContainsKey("ios_idfa") && responseDict["ios_idfa"] != null ? responseDict["ios_idfa"].ToString() : null;
        string fbId = responseDict.ContainsKey("fbid") && responseDict["fbid"] != null ? responseDict["fbid"].ToString() : null;
        int gender = responseDict.ContainsKey("gender") && responseDict["gender"] != null ? Convert.ToInt32(responseDict["gender"]) : 0;
        string gpgs_Id = responseDict.ContainsKey("gpgs_id") && responseDict["gpgs_id"] != null ? responseDict["gpgs_id"].ToString() : null;
        string gcId = responseDict.ContainsKey("gc_id") && responseDict["gc_id"] != null ? responseDict["gc_id"].ToString() : null;
        string cn = responseDict.ContainsKey("cn") && responseDict["cn"] != null ? responseDict["cn"].ToString() : null;
        string ddna_Id = responseDict.ContainsKey("ddna_id") && responseDict["ddna_id"] != null ? responseDict["ddna_id"].ToString() : null;
        String lst_Compl_Lvl = responseDict.ContainsKey("last_level_completed") && responseDict["last_level_completed"] != null ? responseDict["last_level_completed"].ToString() : null;
        String pyr_Status = responseDict.ContainsKey("payer_status") && responseDict["payer_status"] != null ? responseDict["payer_status"].ToString() : null;
        String ws_Status = responseDict.ContainsKey("whale_status") && responseDict["whale_status"] != null ? responseDict["whale_status"].ToString() : null;
        String cnvrsn_status = responseDict.ContainsKey("conversion") && responseDict["conversion"] != null ? responseDict["conversion"].ToString() : null;
        String cnfg = responseDict.ContainsKey("config") && responseDict["config"] != null ? responseDict["config"].ToString() : null;
        String pack_Purchased = responseDict.ContainsKey("pack_purchased") && responseDict["pack_purchased"] != null ? responseDict["pack_purchased"].ToString() : null;
        String event_Type = responseDict.ContainsKey("event_type") && responseDict["event_type"] != null ? responseDict["event_type"].ToString() : null;
        String usr_Chrn_Type = responseDict.ContainsKey("user_churned_type") && responseDict["user_churned_type"] != null ? responseDict["user_churned_type"].ToString() : null;
     
        commonData = new ZaldaLia.ClanSystem.ZaldaLiaCommonData(uId, gameVersion, storeVersion, appId, storeId, levelNum, platform, systemVersion, deviceName, lan, free_space_in_memory, total_memory, total_internal_memory, total_external_memory, device_model, androidAdvId, iOSAdvId, fbId, gender, gpgs_Id, gcId, cn, ddna_Id, lst_Compl_Lvl, pyr_Status, ws_Status, cnvrsn_status, cnfg, pack_Purchased, event_Type, usr_Chrn_Type);
        return commonData;
    }
    public Dictionary<string, object> GetServerCommonData(eRequestMessageType inType)
    {
        Dictionary<string, object> responseDict = new Dictionary<string, object>();

        responseDict.Add("unique_id", RYUtilities.GetDeviceIdentifier());
        responseDict.Add("version", "7.5");
        responseDict.Add("store_version", "1.8.2");
        responseDict.Add("app_id", "com.ZaldaLia.fantasticchefs");

        if (inType != eRequestMessageType.ErrorAnalysis)
            responseDict.Add("level_num", RYUserConfigManager.SharedInstance().LevelProgress.Count);
        else
        {
            int currentLvl = PlayerPrefs.GetInt("current_level");
            responseDict.Add("level_num", currentLvl);
        }

        string ddnaID = RYdeltaDNAManager.SharedInstance().GetDDNAUserID();
        if (ddnaID != string.Empty)
        {
            responseDict.Add("ddna_id", ddnaID);
        }

        if (PlayerPrefs.HasKey("country_code_for_common_data"))
        {
            responseDict.Add("cn", PlayerPrefs.GetString("country_code_for_common_data"));
        }
        string deviceName = SystemInfo.deviceName;
        if (String.IsNullOrEmpty(deviceName))
        {
            deviceName = SystemInfo.deviceModel;
        }

        string platform = Application.platform.ToString();
        StoreIDs storeId = StoreIDs.AppleStore;
#if UNITY_ANDROID
        storeId = StoreIDs.PlayStore;
#endif
        responseDict.Add("store_id", (int)storeId);
        responseDict.Add("platform", platform);
        responseDict.Add("system_version", SystemInfo.operatingSystem);
        responseDict.Add("device_model", SystemInfo.deviceModel);
        responseDict.Add("device_name", deviceName);
        responseDict.Add("lan", RYUtilities.getFileNameForLanguage(RYUtilities.GetUserLanguage()));

        string gcId = RYGameCenterManager.SharedInstance().GetGameCenterId();
        if (RYGameCenterManager.SharedInstance().IsGameCenterLoggedIn() && gcId != null)
        {
            responseDict.Add("gpgs_id", gcId);
        }

        if (RYFacebookManager.SharedInstance().IS_FB_LOGGEDIN && RYFacebookManager.SharedInstance().CurrentUser != null)
        {
            responseDict.Add("fbid", RYFacebookManager.SharedInstance().CurrentUser.mFbID);
            string gender = RYFacebookManager.SharedInstance().CurrentUser.mGender;
            gender = !string.IsNullOrEmpty(gender) ? gender.ToLower() : null;
            if (gender != null)
            {
                FbGenderType fbGenderType = gender.Equals("male") ? FbGenderType.MALE : (gender.Equals("female") ? FbGenderType.FEMALE : FbGenderType.MALE);
                responseDict.Add("gender", (int)fbGenderType);
            }
            responseDict.Add("name", RYFacebookManager.SharedInstance().CurrentUser.mFirstName);
        }

        responseDict.Add("android_advid", RYUtilities.GetAdvertisementID());

        string lastLevelCompletedEventName;
        if (RYSpecialEventManager.SharedInstance().IS_SPECIAL_EVENT_SCREEN)
        {
            string eventName = RYSpecialEventDetailManager.SharedInstance().GetDataFromParam(SpecialEventParam.eEventName).ToString();
             lastLevelCompletedEventName = string.Format("{0}_Level_{1}", eventName, (RYUserConfigManager.SharedInstance().LevelProgress.Count + 1).ToString("D3"));
        }
        else
        {
            lastLevelCompletedEventName = string.Format("Level_{0}", (RYUserConfigManager.SharedInstance().LevelProgress.Count + 1).ToString("D3"));
        }
        responseDict.Add("last_level_completed", lastLevelCompletedEventName);
        responseDict.Add("payer_status", RYUserConfigManager.SharedInstance().GetPayerStatus());
        responseDict.Add("whale_status", RYAnalyticsEventManager.SharedInstance().GetWhaleStatus());
        responseDict.Add("conversion", RYAnalyticsEventManager.SharedInstance().GetConversionStatus());
        responseDict.Add("config", RYAnalyticsEventManager.SharedInstance().GetConfigValue());
        responseDict.Add("pack_purchased", RYAnalyticsEventManager.SharedInstance().GetPackPurchased());
        responseDict.Add("event_type", RYAnalyticsEventManager.SharedInstance().GetEventType());
        responseDict.Add("user_churned_type", GetChurnType(RYUserConfigManager.SharedInstance().USER_CHURN_TYPE));

        return responseDict;
    }
    private string GetChurnType(ChurnType type)
    {
        string lastSeen = "non_churned";
        if (type !=  ChurnType.NonChurned )
        {
            lastSeen = "churned";
        }
        return lastSeen;
    }

    IEnumerator RequestServer(WWWForm formdata, Action<RYServerResponse> completionHandler, eRequestMessageType inMsgType)
    {
        WaitForSeconds wait = new WaitForSeconds(0.1f);

        UnityWebRequest httpRequest = UnityWebRequest.Post("https://gameserver.example/client/api", formdata);
        RYUtilities.LogText(string.Format("Url requested is {0}?{1}", "https://gameserver.example/client/api", WWW.UnEscapeURL(RYUtilities.GetUTF8EncodedString(formdata.data))));
        bool timeOut = false;
        httpRequest.disposeUploadHandlerOnDispose = true;
        httpRequest.disposeDownloadHandlerOnDispose = true;

        httpRequest.SendWebRequest();

        float startTime = Time.time;
        while ((!httpRequest.isDone) && (Time.time < startTime + 20f))
        {
            yield return wait;
        }
        if (httpRequest.isDone)
        {
            //Received server response before timout
            timeOut = false;
        }
        else
        {
            timeOut = true;
        }
        RYServerResponse response = new RYServerResponse(eResponseStatus.FailedToConnect, null);
        if (timeOut)
        {
            response.m_status = eResponseStatus.FailedToConnect;
            response.m_data = "ServerRequest: Time out";
            httpRequest.Dispose();
        }
        // check for errors
        else if (!string.IsNullOrEmpty(httpRequest.error))
        {
            RYUtilities.LogText("Error: " + httpRequest.error);
            response.m_status = eResponseStatus.FailedToConnect;
            response.m_data = "ServerRequest: Failed to connect server";
        }
        else
        {
            string serverResponse = httpRequest.downloadHandler.text;

            if (!string.IsNullOrEmpty(serverResponse))
            {

                string decodedServerResponse = null;
                bool responseIsCompressed = false;
                if (responseIsCompressed)
                {
                    //encoding of data
                    string temp = ConvertToBase64(serverResponse);
                    RYUtilities.LogText("Compressed data is :" + serverResponse);
                    RYUtilities.LogText("Base 64 data is :" + temp);
                    //decoding of data
                    decodedServerResponse = RYGZip.DecompressBase64(temp);
                }
                else
                {
                    decodedServerResponse = serverResponse;
                }

                if (inMsgType == eRequestMessageType.GetVolatileData)
                    Debug.Log("Response is " + decodedServerResponse);
                if (decodedServerResponse != null)
                {
                    Dictionary<string, object> dict = MiniJSON.Json.Deserialize(decodedServerResponse) as Dictionary<string, object>;
                    Dictionary<string, object> serverMsgData = null;
                    try
                    {
                        serverMsgData = dict["message_data"] as Dictionary<string, object>;


                        if (serverMsgData.ContainsKey("data"))
                        {
                            response.m_data = serverMsgData["data"] as Dictionary<string, object>;
                        }
                        if (serverMsgData.ContainsKey("status"))
                        {
                            response.m_status = (eResponseStatus)Convert.ToInt32(serverMsgData["status"]);
                        }
                    }
                    catch
                    {
                        response.m_data = null;
                        response.m_status = eResponseStatus.FailedToConnect;
                    }
                }
            }
            else
            {
                response = new RYServerResponse(eResponseStatus.FailedToConnect, null);
                response.m_status = eResponseStatus.FailedToConnect;
                response.m_data = "ServerRequest: Time out";
            }
        }

        if (completionHandler != null)
        {
            completionHandler(response);
        }
        if (httpRequest != null)
        {
            httpRequest.Dispose();
            httpRequest = null;
        }

    }

    #endregion
    #region Rest of the others
    public void Dispose()
    {

    }
    /// <summary>
    /// Returns the base64 string for the given string
    /// </summary>
    private string ConvertToBase64(string utfString)
    {
        //converting of data
        byte[] toEncodeAsBytes = Encoding.UTF8.GetBytes(utfString);
        string returnValue = System.Convert.ToBase64String(toEncodeAsBytes);
        return returnValue;
    }

    /// <summary>
    /// Returns the convert string from base64 string
    /// </summary>
    public string ConvertFromBase64(string base64String)
    {
        //converting of data
        byte[] toEncodeAsBytes = Convert.FromBase64String(base64String);
        string returnValue = Encoding.UTF8.GetString(toEncodeAsBytes, 0, toEncodeAsBytes.Length);

        return returnValue;
    }

    public void getCurrentTimeFromServer(Action<RYServerResponse> inCompletionHandler)
    {
        Dictionary<string, object> dictionary = new Dictionary<string, object>();
        dictionary.Add("need_fingerprint", 1);
        RequestServer(eRequestMessageType.ServerTime, dictionary, inCompletionHandler);
    }

    public void GetAnnoucementsLikes(Action<RYServerResponse> inCompletionHandler)
    {
        Dictionary<string, object> dictionary = new Dictionary<string, object>();
        int abtestConfigValue = RYUserConfigManager.SharedInstance().GetABTestingConfig();
        dictionary.Add("abtest_config", abtestConfigValue);
        RequestServer(eRequestMessageType.LikesCount, dictionary, inCompletionHandler);
    }

    public void GetAllAnnoucements(Action<RYServerResponse> inCompletionHandler)
    {
        Dictionary<string, object> dictionary = new Dictionary<string, object>();
        int abtestConfigValue = RYUserConfigManager.SharedInstance().GetABTestingConfig();
        dictionary.Add("abtest_config", abtestConfigValue);
        RequestServer(eRequestMessageType.GetAnnouncements, dictionary, inCompletionHandler);
    }

    public void CheckForDeepLinkOffer(int inId, Action<RYServerResponse> inCompletionHandler)
    {
        Dictionary<string, object> dictionary = new Dictionary<string, object>();
        dictionary.Add("status", 0);
        dictionary.Add("id", inId);
        RequestServer(eRequestMessageType.DeepLinkOffer, dictionary, inCompletionHandler);
    }

    public void RedeemDeepLinkOffer(int inId, Action<RYServerResponse> inCompletionHandler)
    {
        Dictionary<string, object> dictionary = new Dictionary<string, object>();
        dictionary.Add("status", 1);
        dictionary.Add("id", inId);
        RequestServer(eRequestMessageType.DeepLinkOffer, dictionary, inCompletionHandler);
    }

    public void LikedOnAnnoucementsId(List<ushort> ids, Action<RYServerResponse> inCompletionHandler)
    {
        Dictionary<string, object> dictionary = new Dictionary<string, object>();
        int abtestConfigValue = RYUserConfigManager.SharedInstance().GetABTestingConfig();
        dictionary.Add("abtest_config", abtestConfigValue);
        dictionary.Add("liked_on", ids);
        RequestServer(eRequestMessageType.LikedOnPost, dictionary, inCompletionHandler);
    }

    public void GetConfigFingerPrint(Action<RYServerResponse> inCompletionHandler)
    {
        Dictionary<string, object> dictionary = new Dictionary<string, object>();
        dictionary.Add("need_fingerprint", 1);
        int abtestConfigValue = RYUserConfigManager.SharedInstance().GetABTestingConfig();
        if (abtestConfigValue != -1)
        {
            dictionary.Add("abtest_config", abtestConfigValue);
        }
        RequestServer(eRequestMessageType.GameConfig, dictionary, inCompletionHandler);
    }

    public void FetchUpdateConfigs(List<System.Object> inConfigList, Action<RYServerResponse> inCallback)
    {
        Dictionary<string, object> dictionary = new Dictionary<string, object>();
        dictionary.Add("required_configs", inConfigList);
        int abtestConfigValue = RYUserConfigManager.SharedInstance().GetABTestingConfig();
        if (abtestConfigValue != -1)
        {
            dictionary.Add("abtest_config", abtestConfigValue);
        }
        RequestServer(eRequestMessageType.GameConfig, dictionary, inCallback);
    }

    public void RedeemFreeOffer(int offerId, Action<RYServerResponse> callback)
    {
        Dictionary<string, object> dictionary = new Dictionary<string, object>();
        dictionary["offer_id"] = offerId;
        RequestServer(eRequestMessageType.RedeemFreeOffer, dictionary, callback);
    }

	public void APNSDeviceToken(string deviceToken , Action<RYServerResponse> callback)
	{
		Dictionary<string, object> dictionary = new Dictionary<string, object>();
		dictionary.Add("push_devicetoken",deviceToken);
		RequestServer(eRequestMessageType.PushNotification, dictionary, callback);
	}

    /** This method is used to save the progress of the user to the server. */
    public void SaveProgressToServer(Action<RYServerResponse> inCompletionHandler)
    {
        Dictionary<string, object> dictionary = new Dictionary<string, object>();
        bool isFb = (RYFacebookManager.SharedInstance().IS_FB_LOGGEDIN && RYFacebookManager.SharedInstance().CurrentUser != null);
        if (isFb ||
            (RYGameCenterManager.SharedInstance().IsGameCenterLoggedIn() && RYGameCenterManager.SharedInstance().GetGameCenterId() != null))
        {
            if (isFb)
            {
                dictionary.Add("fbid", RYFacebookManager.SharedInstance().CurrentUser.mFbID);
                dictionary.Add("name", RYFacebookManager.SharedInstance().CurrentUser.mFirstName);
            }

            string gcId = RYGameCenterManager.SharedInstance().GetGameCenterId();
            if (RYGameCenterManager.SharedInstance().IsGameCenterLoggedIn() && gcId != null)
            {
                dictionary.Add("gpgs_id", gcId);
            }

            string userData = null;
            string levelData = null;
            string d_progress = null;
            string a_progress = null;

            string data = MiniJSON.Json.Serialize(RYUserConfigManager.SharedInstance().UserProgress).ToString();
            byte[] toCompress = RYUtilities.GetUTF8EncodedBytes(RYGZip.Compress(data));
            userData = ConvertToBase64(RYUtilities.GetUTF8EncodedString(toCompress));

            string lData = MiniJSON.Json.Serialize(RYUserConfigManager.SharedInstance().LevelProgress).ToString();
            byte[] toCompressL = RYUtilities.GetUTF8EncodedBytes(RYGZip.Compress(lData));
            levelData = ConvertToBase64(RYUtilities.GetUTF8EncodedString(toCompressL));

            string cData = MiniJSON.Json.Serialize(RYUserConfigManager.SharedInstance().CrucialUserProgress).ToString();
            byte[] toCompressC = RYUtilities.GetUTF8EncodedBytes(RYGZip.Compress(cData));
            d_progress = ConvertToBase64(RYUtilities.GetUTF8EncodedString(toCompressC));

            string aData = MiniJSON.Json.Serialize(RYUserConfigManager.SharedInstance().AchievementProgress).ToString();
            byte[] toCompressA = RYUtilities.GetUTF8EncodedBytes(RYGZip.Compress(aData));
            a_progress = ConvertToBase64(RYUtilities.GetUTF8EncodedString(toCompressA));

            string quick_data = MiniJSON.Json.Serialize(new Dictionary<string, object> { {"gold",RYUserConfigManager.SharedInstance().GetUserBalance(CurrencyType.eGoldBars )},
{"star",RYUserConfigManager.SharedInstance().GetUserBalance(CurrencyType.eStars) },{"level",RYUserConfigManager.SharedInstance().LevelProgress.Count}}).ToString();

            Dictionary<string, object> compressedData = new Dictionary<string, object>();
            if (userData != null)
            {
                compressedData["user_data"] = userData;
                compressedData["quick_data"] = quick_data;
            }
            if (levelData != null)
            {
                compressedData["level_data"] = levelData;
            }
            if (d_progress != null)
            {
                compressedData["crucial_user_progress"] = d_progress;
            }
            if (a_progress != null)
            {
                compressedData["achievement_progress"] = a_progress;
            }

            if (compressedData != null && compressedData.Count > 0)
            {
                dictionary.Add("profile_data", compressedData);
                RequestServer(eRequestMessageType.SetProgress, dictionary, inCompletionHandler);
            }
        }
        else
        {
            RYFacebookManager.SharedInstance().GetDetailsForGameroom();
            inCompletionHandler(m_failedServerResponse);
        }
    }

    /** This method is used to fetch the progress of the user from the server. */
    public void GetProgressFromServer(Action<RYServerResponse> inCompletionHandler)
    {
        Dictionary<string, object> dictionary = new Dictionary<string, object>();
        bool isFBLogin = (RYFacebookManager.SharedInstance().IS_FB_LOGGEDIN && RYFacebookManager.SharedInstance().CurrentUser != null);
        if (isFBLogin || (RYGameCenterManager.SharedInstance().IsGameCenterLoggedIn() && RYGameCenterManager.SharedInstance().GetGameCenterId() != null))
        {
            string gcId = RYGameCenterManager.SharedInstance().GetGameCenterId();
            if (RYGameCenterManager.SharedInstance().IsGameCenterLoggedIn() && gcId != null)
            {
                dictionary.Add("gpgs_id", gcId);
            }
            if (isFBLogin)
            {
                dictionary.Add("fbid", RYFacebookManager.SharedInstance().CurrentUser.mFbID);
            }
            RequestServer(eRequestMessageType.GetProgress, dictionary, inCompletionHandler);
        }
        else
        {
            RYFacebookManager.SharedInstance().GetDetailsForGameroom();
            inCompletionHandler(m_failedServerResponse);
        }
    }

    /** This method is used to check if there is any best game for the user. If an already used id is given as a request, server will give back the same id as response. Client can get a new best game by passing fbid and level together to the server. */
    public void CheckBestGame(Action<RYServerResponse> inCompletionHandler)
    {
        Dictionary<string, object> dictionary = new Dictionary<string, object>();
        bool isFBLogin = (RYFacebookManager.SharedInstance().IS_FB_LOGGEDIN && RYFacebookManager.SharedInstance().CurrentUser != null);
        if (isFBLogin || (RYGameCenterManager.SharedInstance().IsGameCenterLoggedIn() && RYGameCenterManager.SharedInstance().GetGameCenterId() != null))
        {
            if (isFBLogin)
            {
                dictionary.Add("fbid", RYFacebookManager.SharedInstance().CurrentUser.mFbID);
            }
            string gcId = RYGameCenterManager.SharedInstance().GetGameCenterId();
            if (RYGameCenterManager.SharedInstance().IsGameCenterLoggedIn() && gcId != null)
            {
                dictionary.Add("gpgs_id", gcId);
            }
            dictionary.Add("level", RYUserConfigManager.SharedInstance().LevelProgress.Count);
            RequestServer(eRequestMessageType.BestGame, dictionary, inCompletionHandler);
        }
        else
        {
            RYFacebookManager.SharedInstance().GetDetailsForGameroom();
            inCompletionHandler(m_failedServerResponse);
        }
    }

    /** This method is used to request gifts for the user from friends through the server. */
    public void RequestUserSocialGift(List<Dictionary<string, object>> inFriendInfoList, Action<RYServerResponse> inCompletionHandler)
    {
        Dictionary<string, object> dictionary = new Dictionary<string, object>();
        bool isFBLogin = RYFacebookManager.SharedInstance().IS_FB_LOGGEDIN;
        FacebookUserDetails userDetails = RYFacebookManager.SharedInstance().CurrentUser;
        if (isFBLogin && userDetails != null && (inFriendInfoList != null && inFriendInfoList.Count > 0))
        {
            dictionary.Add("user_id", userDetails.mFbID);
            dictionary.Add("user_name", userDetails.mFirstName);
            dictionary.Add("friendinfo_list", inFriendInfoList);

            string gender = RYFacebookManager.SharedInstance().CurrentUser.mGender;
            gender = !string.IsNullOrEmpty(gender) ? gender.ToLower() : null;
            if (gender != null)
            {
                FbGenderType fbGenderType = gender.Equals("male") ? FbGenderType.MALE : (gender.Equals("female") ? FbGenderType.FEMALE : FbGenderType.MALE);
                dictionary.Add("gender", (int)fbGenderType);
            }

            RequestServer(eRequestMessageType.RequestGift, dictionary, inCompletionHandler);
        }
        else
        {
            RYFacebookManager.SharedInstance().GetDetailsForGameroom();
            inCompletionHandler(m_failedServerResponse);
        }
    }

    /** This method is used to update the gifts of the user on the server. */
    public void UpdateUserSocialGift(List<string> inObjectIdList, Action<RYServerResponse> inCompletionHandler)
    {
        Dictionary<string, object> dictionary = new Dictionary<string, object>();
        bool isFBLogin = RYFacebookManager.SharedInstance().IS_FB_LOGGEDIN;
        FacebookUserDetails userDetails = RYFacebookManager.SharedInstance().CurrentUser;
        if (isFBLogin && userDetails != null && (inObjectIdList != null && inObjectIdList.Count > 0))
        {
            dictionary.Add("user_id", userDetails.mFbID);
            dictionary.Add("user_name", userDetails.mFirstName);
            dictionary.Add("obj_id_list", inObjectIdList);
            RequestServer(eRequestMessageType.UpdateGift, dictionary, inCompletionHandler);
        }
        else
        {
            RYFacebookManager.SharedInstance().GetDetailsForGameroom();
            inCompletionHandler(m_failedServerResponse);
        }
    }

    /** This method is used to fetch the gift of the user from the server. */
    public void GetUserSocialGifts(Action<RYServerResponse> inCompletionHandler)
    {
        Dictionary<string, object> dictionary = new Dictionary<string, object>();
        bool isFBLogin = RYFacebookManager.SharedInstance().IS_FB_LOGGEDIN;
        FacebookUserDetails userDetails = RYFacebookManager.SharedInstance().CurrentUser;
        if (isFBLogin && userDetails != null)
        {
            dictionary.Add("user_id", userDetails.mFbID);
            dictionary.Add("user_name", userDetails.mFirstName);
            RequestServer(eRequestMessageType.GetGifts, dictionary, inCompletionHandler);
        }
        else
        {
            RYFacebookManager.SharedInstance().GetDetailsForGameroom();
            inCompletionHandler(m_failedServerResponse);
        }
    }

    /** This method is used to update the user's score for leaderboard. */
    public void SetUserLeaderboard(Dictionary<string, object> inScoreList, Action<RYServerResponse> inCompletionHandler)
    {
        Dictionary<string, object> dictionary = new Dictionary<string, object>();
        bool isFBLogin = RYFacebookManager.SharedInstance().IS_FB_LOGGEDIN;
        FacebookUserDetails userDetails = RYFacebookManager.SharedInstance().CurrentUser;
        if (isFBLogin && userDetails != null && (inScoreList != null && inScoreList.Count > 0))
        {
            dictionary.Add("user_id", userDetails.mFbID);
            dictionary.Add("user_name", userDetails.mFirstName);
            dictionary.Add("score_list", inScoreList);
            RequestServer(eRequestMessageType.SetLeaderboard, dictionary, inCompletionHandler);
        }
        else
        {
            RYFacebookManager.SharedInstance().GetDetailsForGameroom();
            inCompletionHandler(m_failedServerResponse);
        }
    }

    /** This method is used to update the user's session information. */
    public void SetVolatileUserData(Action<RYServerResponse> inCompletionHandler)
    {
        Dictionary<string, object> dictionary = new Dictionary<string, object>();

        JsonWrapper jsonWrapper = new JsonWrapper();

        string volatileUserData = jsonWrapper.Serialize<RYVolatileUserData>(RYGamePlayer.SharedInstance().VolatileUserData);

        bool isFBLogIn = RYFacebookManager.SharedInstance().IS_FB_LOGGEDIN && RYFacebookManager.SharedInstance().CurrentUser != null;

        if (isFBLogIn)
        {
            dictionary.Add("fbid", RYFacebookManager.SharedInstance().CurrentUser.mFbID);
        }

        dictionary.Add("game_data", volatileUserData);
        Debug.Log(volatileUserData + "data_ser*****************");
        RequestServer(eRequestMessageType.SetVolatileData, dictionary, inCompletionHandler);
    }

    /** This method is used to fetch the session information of the user from the server. */
    public void GetVolatileUserData(Action<RYServerResponse> inCompletionHandler)
    {
        Dictionary<string, object> dictionary = new Dictionary<string, object>();

        bool isFBLogIn = RYFacebookManager.SharedInstance().IS_FB_LOGGEDIN && RYFacebookManager.SharedInstance().CurrentUser != null;

        if (isFBLogIn)
        {
            dictionary.Add("fbid", RYFacebookManager.SharedInstance().CurrentUser.mFbID);
        }

        RequestServer(eRequestMessageType.GetVolatileData, dictionary, inCompletionHandler);
    }


    /** This method is used to fetch the leaderboard of the user's friends for a level. */
    public void GetUserLeaderboard(int inLevel, List<string> inFriendList, Action<RYServerResponse> inCompletionHandler)
    {
        Dictionary<string, object> dictionary = new Dictionary<string, object>();
        bool isFBLogin = RYFacebookManager.SharedInstance().IS_FB_LOGGEDIN;
        FacebookUserDetails userDetails = RYFacebookManager.SharedInstance().CurrentUser;
        if (isFBLogin && userDetails != null && (inFriendList != null && inFriendList.Count > 0))
        {
            dictionary.Add("user_id", userDetails.mFbID);
            dictionary.Add("friend_list", inFriendList);
            dictionary.Add("level", inLevel);
            RequestServer(eRequestMessageType.GetLeaderboard, dictionary, inCompletionHandler);
        }
        else
        {
            RYFacebookManager.SharedInstance().GetDetailsForGameroom();
            inCompletionHandler(m_failedServerResponse);
        }
    }

    public void FetchAttributionStatus(Action<RYServerResponse> inCompletionHandler = null)
    {
        Dictionary<string, object> dictionary = new Dictionary<string, object>();
        string ddnaID = RYdeltaDNAManager.SharedInstance().GetDDNAUserID();
        if (!string.IsNullOrEmpty(ddnaID))
        {
            dictionary["ddna_id"] = ddnaID;
            RequestServer(eRequestMessageType.FetchAttributionStatus, dictionary, inCompletionHandler);
        }
    }

    #region Special Event User Leaderboard
    /** This method is used to update the user's score for leaderboard. */
    public void SetSpecialEventUserLeaderboard(long inScore, string eventId, Action<RYServerResponse> inCompletionHandler)
    {
        Dictionary<string, object> dictionary = new Dictionary<string, object>();
        bool isFBLogin = RYFacebookManager.SharedInstance().IS_FB_LOGGEDIN;
        FacebookUserDetails userDetails = RYFacebookManager.SharedInstance().CurrentUser;
        if (isFBLogin && userDetails != null && inScore > -1 && eventId != null)
        {
            dictionary.Add("user_id", userDetails.mFbID);
            dictionary.Add("user_name", userDetails.mFirstName);
            dictionary.Add("score_list", inScore);
            dictionary.Add("event_id", eventId);
            RequestServer(eRequestMessageType.SetLeaderboardForSpecialEvent, dictionary, inCompletionHandler);
        }
        else
        {
            RYFacebookManager.SharedInstance().GetDetailsForGameroom();
            inCompletionHandler(m_failedServerResponse);
        }
    }

    /** This method is used to fetch the leaderboard of a special event. */
    public void GetSpecialEventUserLeaderboard( string eventId, Action<RYServerResponse> inCompletionHandler)
    {
        Dictionary<string, object> dictionary = new Dictionary<string, object>();
        bool isFBLogin = RYFacebookManager.SharedInstance().IS_FB_LOGGEDIN;        
        if (isFBLogin && eventId != null)
        {
            dictionary.Add("event_id", eventId);
            RequestServer(eRequestMessageType.GetLeaderboardForSpecialEvent, dictionary, inCompletionHandler);
        }
        else
        {
            RYFacebookManager.SharedInstance().GetDetailsForGameroom();
            inCompletionHandler(m_failedServerResponse);
        }
    }

    #endregion

    /** This method is used to fetch the gift count of the user from the server. */
    public void GetUserSocialGiftsCount(Action<RYServerResponse> inCompletionHandler)
    {
        Dictionary<string, object> dictionary = new Dictionary<string, object>();
        bool isFBLogin = RYFacebookManager.SharedInstance().IS_FB_LOGGEDIN;
        FacebookUserDetails userDetails = RYFacebookManager.SharedInstance().CurrentUser;
        if (isFBLogin && userDetails != null)
        {
            dictionary.Add("user_id", userDetails.mFbID);
            dictionary.Add("user_name", userDetails.mFirstName);
            RequestServer(eRequestMessageType.GetGiftCount, dictionary, inCompletionHandler);
        }
        else
        {
            RYFacebookManager.SharedInstance().GetDetailsForGameroom();
            inCompletionHandler(m_failedServerResponse);
        }
    }

    /** This method is used to fetch the level of the user's friends from the server. */
    public void GetFriendsLevels(List<string> inFriendList, Action<RYServerResponse> inCompletionHandler)
    {
        Dictionary<string, object> dictionary = new Dictionary<string, object>();
        bool isFBLogin = RYFacebookManager.SharedInstance().IS_FB_LOGGEDIN;
        FacebookUserDetails userDetails = RYFacebookManager.SharedInstance().CurrentUser;
        if (isFBLogin && userDetails != null && (inFriendList != null && inFriendList.Count > 0))
        {
            dictionary.Add("user_id", userDetails.mFbID);
            dictionary.Add("friend_list", inFriendList);
            RequestServer(eRequestMessageType.GetFriendLevels, dictionary, inCompletionHandler);
        }
        else
        {
            RYFacebookManager.SharedInstance().GetDetailsForGameroom();
            inCompletionHandler(m_failedServerResponse);
        }
    }

    /** This method is used to send a push notification message to the user's friends through the server. */
    public void SendPushNotificationMessage(MessageID pushNotificationTriggerZone, List<string> inFriendList, string inSenderId, string inDeviceId, Action<RYServerResponse> inCompletionHandler)
    {
        string message_label = string.Empty;
        string message_text = string.Empty;
        string message_text_key = string.Empty;
        string message_label_key = string.Empty;
        string message_text_value = string.Empty;
        string message_label_value = string.Empty;

        switch (pushNotificationTriggerZone)
        {
            case MessageID.eFriendBeatScore:
                {
                    message_text = RYLocalizationManager.SharedInstance().getLocalizedString("friend_beaten_text");
                    message_label = RYLocalizationManager.SharedInstance().getLocalizedString("friend_beaten_text_label");
                    message_text_key = "friend_beaten_text";
                    message_label_key = "friend_beaten_text_label";

                    bool isFBLoggedIn = RYFacebookManager.SharedInstance().IS_FB_LOGGEDIN && RYFacebookManager.SharedInstance().CurrentUser != null;
                    if (isFBLoggedIn)
                    {
                        message_text_value = RYFacebookManager.SharedInstance().CurrentUser.mFirstName;
                    }
                }
                break;
            case MessageID.eFriendJoinedThroughReferalLink:
                {
                    message_text_key = RYLocalizationManager.SharedInstance().getLocalizedString("refer_friend_text");
                    message_label_key = RYLocalizationManager.SharedInstance().getLocalizedString("refer_friend_text_label");
                }
                break;
            case MessageID.eFriendRequestedForLife:
                {
                    message_text = RYLocalizationManager.SharedInstance().getLocalizedString("request_friend_for_life_text");
                    message_label = RYLocalizationManager.SharedInstance().getLocalizedString("request_friend_for_life_text_label");
                    message_text_key = "request_friend_for_life_text";
                    message_label_key = "request_friend_for_life_text_label";
                    bool isFBLoggedIn = RYFacebookManager.SharedInstance().IS_FB_LOGGEDIN && RYFacebookManager.SharedInstance().CurrentUser != null;
                    if (isFBLoggedIn)
                    {
                        message_text_value = RYFacebookManager.SharedInstance().CurrentUser.mFirstName;
                    }
                }
                break;
            case MessageID.eFriendSendLifeToPlayer:
                {
                    message_text = RYLocalizationManager.SharedInstance().getLocalizedString("send_life_to_friend_text");
                    message_label = RYLocalizationManager.SharedInstance().getLocalizedString("send_life_to_friend_text_label");
                    message_text_key = "send_life_to_friend_text";
                    message_label_key = "send_life_to_friend_text_label";
                    bool isFBLoggedIn = RYFacebookManager.SharedInstance().IS_FB_LOGGEDIN && RYFacebookManager.SharedInstance().CurrentUser != null;
                    if (isFBLoggedIn)
                    {
                        message_text_value = RYFacebookManager.SharedInstance().CurrentUser.mFirstName;
                    }
                }
                break;
            case MessageID.eFriendSurpassedLevel:
                {
                    message_text = RYLocalizationManager.SharedInstance().getLocalizedString("friend_surpassed_level_text");
                    message_label = RYLocalizationManager.SharedInstance().getLocalizedString("friend_surpassed_level_text_label");
                    message_text_key = "friend_surpassed_level_text";
                    message_label_key = "friend_surpassed_level_text_label";
                    bool isFBLoggedIn = RYFacebookManager.SharedInstance().IS_FB_LOGGEDIN && RYFacebookManager.SharedInstance().CurrentUser != null;
                    if (isFBLoggedIn)
                    {
                        message_text_value = RYFacebookManager.SharedInstance().CurrentUser.mFirstName;
                    }
                }
                break;
        }

        Dictionary<string, object> dictionary = new Dictionary<string, object>();


        if (pushNotificationTriggerZone != MessageID.eFriendJoinedThroughReferalLink)
        {
            if (RYFacebookManager.SharedInstance().IS_FB_LOGGEDIN && RYFacebookManager.SharedInstance().CurrentUser != null)
            {
                dictionary.Add("sender_id", RYFacebookManager.SharedInstance().CurrentUser.mFbID);
                dictionary.Add("rfid", inFriendList);
                dictionary.Add("sender_name", RYFacebookManager.SharedInstance().CurrentUser.mFirstName);
            }
        }
        else if (pushNotificationTriggerZone == MessageID.eFriendJoinedThroughReferalLink)
        {
            dictionary.Add("sender_id", inSenderId);
            dictionary.Add("ruid", inFriendList);
        }

        int dailyLimit = RYConfigManager.SharedInstance().GetDailyLimitTrackerForPushNotification(pushNotificationTriggerZone);
        if (dailyLimit > 0)
        {
            dictionary.Add("day_limit", dailyLimit);
        }

        dictionary.Add("message_id", (int)pushNotificationTriggerZone);
        dictionary.Add("message_text", message_text_key);
        dictionary.Add("level_num", RYGamePlayer.SharedInstance().CURRENT_LEVEL);
        dictionary.Add("message_label", message_label_key);
        dictionary.Add("lan", RYUtilities.getFileNameForLanguage(RYUtilities.GetUserLanguage()));
        RequestServer(eRequestMessageType.PushNotificationMessage, dictionary, inCompletionHandler);
    }
   
    public void SendDDNAIDtoServer(string ddnaID, int attempt, Action<RYServerResponse> inCompletionHandler)
    {
        Dictionary<string, object> dictionary = new Dictionary<string, object>();

        long fd_ticks = Convert.ToInt64(PlayerPrefs.GetString("Analytics_FirstLaunchDate"));
        DateTime fd_date = DateTime.FromBinary(fd_ticks);

        DateTime current_date = DateTime.Now;
        TimeSpan ts = current_date.Subtract(fd_date);

        dictionary.Add("ddna_id", ddnaID);
        dictionary.Add("attempt", attempt);
        dictionary.Add("days_since_install", ts.Days.ToString("D3"));
        RequestServer(eRequestMessageType.SendDDNAid, dictionary, inCompletionHandler);

    }

    public void VerifyReceipt(int campaignID, bool is_ralvevioOffer, string attributionName, long installOffset, string productId, string curencyCode, int levelNum, int levelAttempts, string productName, int inCurrencyID, int inProductLocalID, float localPrice, string whaleStatus, string payerStatus, string firstPurchase, string lastCompletedLevel, string daysSinceInstall, bool isSubFreeTrial, bool isSubFromSubscription, string receipt, string signature = null, Action<RYServerResponse> completionHandler = null)
    {
        Dictionary<string, object> dictionary = new Dictionary<string, object>();

        dictionary.Add("receipt", receipt);
        dictionary.Add("currency", curencyCode);
        dictionary.Add("product_name", productName);
        dictionary.Add("install_offset", installOffset);
        dictionary.Add("product_id", productId);
        dictionary.Add("level_num", levelNum);
        dictionary.Add("local_inTypeID", inCurrencyID);
        dictionary.Add("local_inProductID", inProductLocalID);
        dictionary.Add("local_inPrice", localPrice);
        dictionary.Add("level_attempts", levelAttempts);
        dictionary.Add("whale_status", whaleStatus);
        dictionary.Add("payer_status", payerStatus);
        dictionary.Add("first_iap", firstPurchase);
        dictionary.Add("last_level_completed", lastCompletedLevel);
        dictionary.Add("dayz_since_install", daysSinceInstall);
        dictionary.Add("is_subscription", isSubFromSubscription);
        dictionary.Add("is_sub_free_trial", isSubFreeTrial);
        dictionary.Add("event_type", RYAnalyticsEventManager.SharedInstance().GetEventType());
        dictionary.Add("is_ralveVio",is_ralvevioOffer);
        if (is_ralvevioOffer)
        {
            dictionary.Add("campaign_id",campaignID);
        }

        if (string.IsNullOrEmpty(attributionName))
        {
            attributionName = "attr_not_set";
        }
        dictionary.Add("attribution_name", attributionName);
        dictionary.Add("signature", signature);

        RequestServer(eRequestMessageType.VerifyReceipt, dictionary, completionHandler);
    }


    public void UpdateIAPDetails(Action<RYServerResponse> inCompletionHandler)
    {
        Dictionary<string, object> dictionary = new Dictionary<string, object>();

        int abValue = RYUserConfigManager.SharedInstance().GetABTestingConfig();
        if (PlayerPrefs.HasKey("country_code_for_common_data") && abValue != -1)
        {
            dictionary.Add("country_code", PlayerPrefs.GetString("country_code_for_common_data"));
            dictionary.Add("ab_test", abValue);
            RequestServer(eRequestMessageType.UpdateIAPDetails, dictionary, inCompletionHandler);
        }
        else
        {
            inCompletionHandler(m_failedServerResponse);
        }
    }
    #endregion
}
