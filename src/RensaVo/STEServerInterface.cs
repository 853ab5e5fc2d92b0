/*
 * Builds JSON requests for a PHP endpoint and hands each parsed reply to the caller through a
 * callback. PostReqest passes a message type and payload to the private RequestServer. That method
 * wraps the payload with per-device fields from GetCommonData, serializes it, and starts the
 * coroutine overload. The coroutine posts a form, polls until the request finishes or
 * mTimeOutPeriod elapses, and turns the outcome into an STEServerResponse. Calls share instance
 * state: the base URL chosen by SetServerType, the cached device ID, the game language, the debug
 * flag, and the network flag that each finished request updates.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.Networking;
using System.Text;
using Unity.IO.Compression;
using MiniJSON;
using RYCommonAPI;

namespace RensaVo {

/// <summary>
/// Key names and server URLs used to build requests and read replies; some entries share a string,
/// such as message_type and data, which each appear under two constant names.
/// </summary>
public class STEServerConstants
{
	public const string kSTEServerLiveServer = "https://live.example/clientside_php/common.php";
	public const string kSTEServerStageServer = "http://stage.example/clientside_php/common.php";
	public const string kSTEDevelopmentServer = "http://dev.example/clientside_php/common.php";
	//Keys
	public const string kSTEServerMessgeType = "message_type";
	public const string kSTEServerData = "data";

	//Keys
	public const string kREQUESTKEY_MESSAGE_TYPE 		=	"message_type";
	public const string kREQUESTKEY_MESSAGE_STATUS 		=	"status";
	public const string kREQUESTKEY_MESSAGE_COMMON		=	"common";
	public const string kREQUESTKEY_APP_VERSION 		=	"version";
	public const string kREQUESTKEY_DEVICE_LANGUAGE 	=	"lan";
	public const string kREQUESTKEY_DEVICE_TIMESTAMP 	=	"timestamp";
	public const string kREQUESTKEY_DEVICE_UNIQUE_ID 	=	"device_id";
	public const string kREQUESTKEY_GAME_UNIQUE_ID 		=	"game_id";
	public const string kREQUESTKEY_APP_NAME 			=	"appname";
	public const string kREQUESTKEY_DEVICE_TOKEN 		=	"devicetoken";
	public const string kREQUESTKEY_DEVICE_NAME			=	"device_name";
	public const string kREQUESTKEY_DEVICE_MODEL 		=	"device_model";
	public const string kREQUESTKEY_DEVICE_SYSTEM_VER 	=	"system_version";
	public const string kREQUESTKEY_DEVICE_TYPE 		=	"device_type";
	public const string kREQUESTKEY_PLATFORM			=	"platform";
	public const string kREQUESTKEY_SDK_VER				=	"sdk_ver";
	public const string kREQUESTKEY_GAMELANGUAGE		=	"g_lan";

	public const string kREQUESTKEY_STORE_ID			=	"store_id";
	public const string kREQUESTKEY_MESSAGE_DATA		=	"message_data";
	public const string kREQUESTKEY_DATA				=	"data";
	public const string kREQUESTKEY_USER_ID				=	"user_id";


	//////Server Sync
	public const string kREQUESTKEY_COMPRESSION 		=	"compression";

	public const string kREQUESTKEY_TOKEN				=	"token";
	public const string kREQUESTKEY_FINGERPRINT			=	"fingerprint";
	public const string kREQUESTKEY_REQUIRED_CONFIGS	=	"required_configs";
	public const string kREQUESTKEY_NEED_FINGER_PRINTS	=	"need_fingerprint";
	public const string kREQUESTKEY_SHOULD_LOG 			=	"should_log";

	public const string kREQUESTKEY_GAMECONFIGS			=	"game_config";

	//Below Keys are contained inside Server Config Response
	public const string kREQUESTKEY_CONFIG_EVENTS		=	"events";
	public const string kREQUESTKEY_BLOCKED_EVENTS		=	"blocked";
    public const string kREQUESTKEY_TRIGGERED_EVENTS    =   "triggers";
	public const string kREQUESTKEY_CONFIG_SETTINGS		=	"settings";

	//Below Keys are contained inside Sertting[Server Sync Response]
	public const string kREQUESTKEY_SETTINGS_CACHE_COUNT	=	"cache_count";
	public const string kREQUESTKEY_SERVERLOGS_COUNT		=	"log_count";

	public const int	kREQUESTKEY_STATUS_SUCCESS			=	301;
	public const int	kREQUESTKEY_STATUS_FAILUE			=	302;
}

/// <summary>
/// Result passed to the completion handler: m_data holds the parsed Dictionary on success and an
/// error string on the failure paths, so callers should check m_status before casting m_data.
/// </summary>
public class STEServerResponse : IDisposable
{
	public eSTEResponseStatus	m_status;
	public System.Object		m_data;

	public void Dispose()
	{
	}
}

/// <summary>
/// Requests run as coroutines on this component's GameObject, which InitManager keeps alive across
/// scene loads, so a scene change does not stop a request in flight.
/// </summary>
public class STEServerInterface : STEAutoSingletonManager<STEServerInterface> 
{
	//Request
	private string	mServerBaseURL			= "https://live.example/clientside_php/common.php";
	/// <summary>
	/// Elapsed time is summed from Time.deltaTime, which is scaled game time, so with
	/// Time.timeScale at 0 the timeout never advances; at about 60 fps, 15 seconds is roughly 900
	/// polled frames.
	/// </summary>
	private float	mTimeOutPeriod 			= 15.0f; //Time out period in seconds 
	private string	mCustomDeviceID;
	private string  mDeviceUniqueID;
	private string	mGameLanguage;
	/// <summary>
	/// Starts false in InitManager; a timeout or empty body clears it and any non-empty body sets
	/// it, so it reflects the most recent completed request only.
	/// </summary>
	private bool	mIsNetworkAvailable;
	private bool	mEnableDebugLogs;
	/// <summary>
	/// Lets the common-data dump be logged once per manager lifetime, the first time it is built
	/// while debug logs are enabled.
	/// </summary>
	private bool 	mNeedToShowCommonData; //show only once;
	/// <summary>
	/// Holds the device's UTC offset in seconds, not a clock reading; for example, a UTC+05:30 zone
	/// gives 19800.
	/// </summary>
	private double 	mTimeStamp;
	private eSTEServerType mServerType;

	/// <summary>
	/// Last reply text after any inflation; it is set to null when gzip inflation throws.
	/// </summary>
	public string	mCurrentResponse;

	public bool IsNetworkAvailable
	{
		get { return mIsNetworkAvailable;}
		set {mIsNetworkAvailable = value;}
	}

	/// <summary>
	/// Write-only; a null or empty value leaves the g_lan key out of the common data.
	/// </summary>
	public string GameLanguage
	{
		set	{mGameLanguage = value;}
	}

	public override void InitManager()
	{
		mTimeOutPeriod 			= 15.0f;
		mIsNetworkAvailable		= false;
		mEnableDebugLogs		= false;
		mNeedToShowCommonData 	= true; //show only once;
		TimeZone currentTimeZone 	= TimeZone.CurrentTimeZone;
		TimeSpan offset 			= currentTimeZone.GetUtcOffset(DateTime.Now);
		// The offset is taken once at DateTime.Now during init, so a later daylight-saving change
		// is not reflected until the manager is initialised again.
		mTimeStamp 					= offset.TotalSeconds;

		DontDestroyOnLoad(this.gameObject);
	}

	//Request Server
	private void RequestServer(eSTEMessageType msgType,
							   Dictionary<string, object> msgData, 
							   Action<STEServerResponse> completionHandler,
							   bool isCompressed = false,
							   bool inSendCompressed = false)
	{
		// Request shape is {"common": {...}, "message_data": {...}}; message_data is left out
		// entirely when msgData is null.
		Dictionary<string, object> jsonData = new Dictionary<string, object>();
		jsonData.Add(STEServerConstants.kREQUESTKEY_MESSAGE_COMMON, GetCommonData(isCompressed));

		if(msgData != null)
		{
			jsonData.Add(STEServerConstants.kREQUESTKEY_MESSAGE_DATA, msgData);
		}

		string formData = Json.Serialize(jsonData).ToString();


		if(mEnableDebugLogs)
		{
			Debug.Log(string.Format("Request message {0} with data : {1}", msgType, formData));
		}

		string kRequestKeyData = STEServerConstants.kREQUESTKEY_DATA;

		if(inSendCompressed)
		{
			//Encode the data 
			byte[] byteData = ASCIIEncoding.ASCII.GetBytes(formData);

			MemoryStream cipherTextStream = new MemoryStream();
			GZipStream cipherStream = new GZipStream(cipherTextStream, CompressionMode.Compress);
			cipherStream.Write(byteData, 0, byteData.Length);
			// Closing the gzip stream before ToArray writes the gzip trailer; reading the array
			// earlier would give an incomplete archive.
			cipherStream.Close();

			byte[] byteArray = cipherTextStream.ToArray();
			string tempData = Convert.ToBase64String(byteArray);
			cipherTextStream.Close();

			// Base64 output can contain +, / and =, which must be URL-escaped to survive as a form
			// value.
			kRequestKeyData = "encoded=1&" + kRequestKeyData + "=" + WWW.EscapeURL(tempData);
		}
		else
		{
			kRequestKeyData = kRequestKeyData + "=" + formData;
		}


		// Unity's overloaded equality makes a destroyed component compare equal to null, so no
		// coroutine is started on a dead object.
		if(this != null)
		{
			StartCoroutine(RequestServer(msgType, kRequestKeyData, formData, completionHandler, isCompressed, inSendCompressed));
		}
		else
		{
			Debug.Log("STEServerInterface : Destroyed But your trying to access it");
		}


 }

	/// <summary>
	/// Resolves the device ID lazily and caches it: the already cached ID wins, then the custom ID
	/// from UseCustomID, then RYUtilities.GetDeviceIdentifier(). Because of this caching,
	/// UseCustomID must be called before the first request to have any effect.
	/// </summary>
	private Dictionary<string, object> GetCommonData(bool isCompressed = false)
	{
		string deviceColor;

		deviceColor = SystemInfo.deviceName;
		deviceColor = SystemInfo.deviceModel;

		Dictionary<string, object> commonData = new Dictionary<string, object>();

		if(String.IsNullOrEmpty(mDeviceUniqueID))	
		{
			if(!String.IsNullOrEmpty(mCustomDeviceID))
			{
				mDeviceUniqueID = mCustomDeviceID;
			}
			else
			{
				mDeviceUniqueID = RYUtilities.GetDeviceIdentifier();
			}
		}

		commonData.Add(STEServerConstants.kREQUESTKEY_DEVICE_UNIQUE_ID, mDeviceUniqueID);
		commonData.Add(STEServerConstants.kREQUESTKEY_APP_VERSION, Application.version);
		commonData.Add("appname", "com.example.fantasticchefs");

		commonData.Add(STEServerConstants.kREQUESTKEY_DEVICE_LANGUAGE, Application.systemLanguage);

		string platformStr 	= Application.platform.ToString();

		commonData.Add(STEServerConstants.kREQUESTKEY_PLATFORM, platformStr);
		commonData.Add(STEServerConstants.kREQUESTKEY_DEVICE_SYSTEM_VER, SystemInfo.operatingSystem);

		commonData.Add(STEServerConstants.kREQUESTKEY_DEVICE_MODEL, SystemInfo.deviceModel);
	    commonData.Add(STEServerConstants.kREQUESTKEY_DEVICE_NAME, deviceColor);
		commonData.Add(STEServerConstants.kREQUESTKEY_SDK_VER, "2.1");
		// Sends the UTC offset computed in InitManager, not the current time.
		commonData.Add(STEServerConstants.kREQUESTKEY_DEVICE_TIMESTAMP, mTimeStamp);

		if(!String.IsNullOrEmpty(mGameLanguage))
		{
			commonData.Add(STEServerConstants.kREQUESTKEY_GAMELANGUAGE, mGameLanguage);
		}

		if(mEnableDebugLogs && mNeedToShowCommonData)
		{
			Debug.Log(string.Format("CommonData :  {0}", 
				MiniJSON.Json.Serialize(commonData)));

			mNeedToShowCommonData = false;
		}


		// Added after the one-time debug log, so the logged common data never shows this key; the
		// same isCompressed flag makes the coroutine inflate the reply.
		if(isCompressed)
		{
			commonData.Add(STEServerConstants.kREQUESTKEY_COMPRESSION, "gz");
		}
		return commonData;
	}

	/// <summary>
	/// Yields one frame, posts the form, and then resolves the outcome in order: timeout first,
	/// then an empty body, then parsing. The handler gets at most one response, and none at all if
	/// the component is destroyed before the request completes.
	/// </summary>
	private IEnumerator RequestServer(eSTEMessageType msgType, 
									  string outMsg, 
									  string inFormData, 
									  Action<STEServerResponse> completionHandler,
									  bool isCompressed = false,
									  bool inSendCompressed = false)
	{
		if(this != null)
		{
			// Because of this yield, the completion handler never runs synchronously inside
			// PostReqest, even for a request that fails.
			yield return null;
			string url = mServerBaseURL + "?" + 
				STEServerConstants.kREQUESTKEY_MESSAGE_TYPE + "=" +
				((int)msgType).ToString();

			//For FormData
			
			WWWForm dataInForm = new WWWForm();

			// Sent as the enum's integer value; an enum member worth 5 is sent as "5".
			dataInForm.AddField(STEServerConstants.kREQUESTKEY_MESSAGE_TYPE, (int)msgType);

			// The form carries the JSON string built in RequestServer, as passed in through
			// inFormData.
			dataInForm.AddField(STEServerConstants.kREQUESTKEY_DATA, inFormData);

			UnityWebRequest httpRequest = UnityWebRequest.Post(mServerBaseURL, dataInForm);


			// Lets the single Dispose call below release the upload and download handlers as well.
			httpRequest.disposeUploadHandlerOnDispose = true;
			httpRequest.disposeDownloadHandlerOnDispose = true;

 
			if(mEnableDebugLogs)
			{
	    		Debug.Log("Robihood: Url requested is " + mServerBaseURL + "?" + WWW.UnEscapeURL(RYUtilities.GetUTF8EncodedString(dataInForm.data)));
			}
      

			httpRequest.SendWebRequest();

	    	float timeSinceRequest = 0.0f;

	    	bool timeOut = false;

	    	if (httpRequest != null)
	    	{
				// The timeout is checked before each yield, so the loop breaks on the first frame
				// where the accumulated time exceeds mTimeOutPeriod; the request is then disposed
				// further down.
				while (!httpRequest.isDone)
				{
					if (timeSinceRequest > mTimeOutPeriod)
					{
						timeOut = true;
						Debug.Log("Error: timeOut");
						break;
					}

					yield return null;
					timeSinceRequest += Time.deltaTime;
				}
			}


	    	if(this != null)
	    	{
		    	STEServerResponse sServerResponse = new STEServerResponse();

		    	// Both a timeout and an empty body, which includes transport errors that return no
		    	// text, report FailedToConnect and clear mIsNetworkAvailable.
		    	if (timeOut)
				{
		    		Debug.Log("Robihood: Error: timeOut");
		    		sServerResponse.m_status =  eSTEResponseStatus.FailedToConnect;
		    		sServerResponse.m_data 	 = "ServerRequest: Time out";
		    		mIsNetworkAvailable 	 = false;

		    		if(mEnableDebugLogs)
		    		{
		    			Debug.Log("Robihood: Error: timeOut");
		    		}
				}
				else if(String.IsNullOrEmpty(httpRequest.downloadHandler.text))
				{
					mIsNetworkAvailable 	 = false;
		    		sServerResponse.m_status =  eSTEResponseStatus.FailedToConnect;
		    		sServerResponse.m_data 	 = "Robihood: ServerRequest: Failed to connect server";

		    		if(mEnableDebugLogs)
		    		{
	    				Debug.Log("Robihood: ServerRequest: Failed to connect server mes" + msgType + " " + httpRequest.error);
		    		}
				}
				else if(httpRequest.downloadHandler.text != null)
				{
					mIsNetworkAvailable = true;
					if(!String.IsNullOrEmpty(httpRequest.downloadHandler.text))
					{
						string jsonResponse = null;
						// GzipInflate treats the reply text's UTF-8 bytes as gzip data; if it
						// throws, jsonResponse stays null, and the response keeps its default
						// status and null data.
						if(isCompressed)
						{
							string uncompressedData = string.Empty;
							Debug.Log("Robihood: Uncompressed data is :" + httpRequest.downloadHandler.text);
							try
							{
								STEUtilities.GzipInflate(httpRequest.downloadHandler.text, out uncompressedData, true);
								jsonResponse = uncompressedData;
							}
							catch(Exception ex)
							{
								Debug.Log("Robihood: Error : ...WWW.Response...." + httpRequest.downloadHandler.text);
								Debug.Log("Robihood: Error : ...GzipInflate...." + ex.Message);
							}
						}
						else
						{
							jsonResponse = httpRequest.downloadHandler.text;
						}
						

						mCurrentResponse = jsonResponse;

						if(mEnableDebugLogs)
						{
			    			Debug.Log("Robihood: Server response mes" + msgType + " data : " + jsonResponse);
						}
						

						//	Parse this string and return json from it.;
						if(jsonResponse != null)
						{
							// A reply that is not a JSON object deserializes to null here and is
							// still stored with Success status, so callers should null-check
							// m_data.
							Dictionary<string, object> jsonDataObject = MiniJSON.Json.Deserialize(jsonResponse) as Dictionary<string, object>;


							try
							{
								sServerResponse.m_data 		= jsonDataObject;
								sServerResponse.m_status 	= eSTEResponseStatus.Success;
							}
							catch
							{
								sServerResponse.m_data 	= "failed due to null";
								sServerResponse.m_status = eSTEResponseStatus.Failure;
								if(mEnableDebugLogs)
								{
									Debug.Log("Robihood: Server response mes" + msgType + " " + jsonResponse);
								}
							}
						}
					}
					else
					{
						sServerResponse = new STEServerResponse();
						sServerResponse.m_status 	= eSTEResponseStatus.Failure;
						sServerResponse.m_data 		= "ServerRequest: Time out";
						if(mEnableDebugLogs)
						{
			    			Debug.Log("Robihood: Server response mes" + msgType + " ServerRequest: Time out");
						}
					}
				}

				// The handler runs before the request is disposed, so it must not keep references
				// to httpRequest.
				if(completionHandler != null)
				{
					completionHandler(sServerResponse);
				}

				//Dispose Http Request explicitly
				if(httpRequest != null)
				{   
					httpRequest.Dispose();
					httpRequest = null;
				}
			}
	  	}
	}

	// Generic api for post reqest
	public void PostReqest(eSTEMessageType messageType, Dictionary<string, object> messageDict, Action<STEServerResponse> completionhandler = null, bool isCompressed = false, bool inSendCompressed = false)
	{
		RequestServer(messageType, messageDict, completionhandler, isCompressed, inSendCompressed);
	}

	//Use Custom Device ID
	public void UseCustomID(string customID)
	{
		mCustomDeviceID = customID;
	}

	public void EnableDebugLogs(bool enableLogs)
	{
		mEnableDebugLogs = enableLogs;
	}

	/// <summary>
	/// Any other server type leaves the current URL unchanged, which is the live URL unless changed
	/// earlier.
	/// </summary>
	public void SetServerType(eSTEServerType serverType)
	{
		if(serverType == eSTEServerType.live_server)
		{
			mServerBaseURL = STEServerConstants.kSTEServerLiveServer;
		}
		else if(serverType == eSTEServerType.stage_server)
		{
			mServerBaseURL = STEServerConstants.kSTEServerStageServer;
		}
		else if(serverType == eSTEServerType.development_server)
		{
			mServerBaseURL = STEServerConstants.kSTEDevelopmentServer;
		}
	}
}
}
