/*
 * Builds analytics messages as string-keyed dictionaries and posts them through
 * STEServerInterface. Init's reply callback decides success from the reply's own status field,
 * keeps any token the reply carries, and raises OnSDKInitalizationComplete with the outcome
 * whether or not it succeeded. Every later message starts from NewMessage, which adds that token
 * only once one is held, so messages sent before a successful Init carry none. Events and
 * purchases go one at a time, wrapped in a one-item list under their type's key.
 */
using System;
using System.Collections.Generic;
using RYCommonAPI;

namespace RensaVo
{
	/// <summary>
	/// The RensaVo analytics SDK's entry point: Init authenticates the app with the analytics server (a server sync holding
	/// its app id and key) and tells OnSDKInitalizationComplete the outcome; events, user details and purchases are then
	/// posted to the server through STEServerInterface.
	/// </summary>
	public class RensaVoEventsManager : STEAutoSingletonManager<RensaVoEventsManager>
	{
		#region VARIABLES

		/// <summary>
		/// Raised from the Init reply with false when the request failed, the reply was not a
		/// dictionary, or its status was missing or not success.
		/// </summary>
		public static event Action<bool> OnSDKInitalizationComplete;

		/// <summary>
		/// Token from the last successful Init; a successful reply without a token leaves the
		/// previous one in place.
		/// </summary>
		private string mToken;

		#endregion

		#region SETUP

		public void EnableServer(eSTEServerType inServerType)
		{
			STEServerInterface.Instance.SetServerType(inServerType);
		}

		public void EnableDebugLogs(bool inEnable)
		{
			STEServerInterface.Instance.EnableDebugLogs(inEnable);
		}

		/// <summary>
		/// Authenticates the app; succeeds when the server answers with the success status (301), keeping the token it hands back.
		/// </summary>
		public void Init(string inAppId, string inApiKey)
		{
			Dictionary<string, object> message = new Dictionary<string, object>();
			message[STEventKeys.kEVENT_API_KEY] = inAppId;
			message[STEventKeys.kEVENT_SECRET_KEY] = inApiKey;
			STEServerInterface.Instance.PostReqest(eSTEMessageType.eServerSync, message, response =>
			{
				// Reply data counts only when the transport status is Success and the data is a
				// dictionary; otherwise reply is null and success is false.
				Dictionary<string, object> reply = response != null && response.m_status == eSTEResponseStatus.Success ? response.m_data as Dictionary<string, object> : null;
				bool success = reply != null && reply.ContainsKey(STEServerConstants.kREQUESTKEY_MESSAGE_STATUS)
					&& Convert.ToInt32(reply[STEServerConstants.kREQUESTKEY_MESSAGE_STATUS]) == STEServerConstants.kREQUESTKEY_STATUS_SUCCESS;
				if (success)
				{
					Dictionary<string, object> data = reply.ContainsKey(STEServerConstants.kREQUESTKEY_DATA) ? reply[STEServerConstants.kREQUESTKEY_DATA] as Dictionary<string, object> : null;
					// The token is looked for first inside the reply's data dictionary, then at
					// the reply's top level.
					object token = data != null && data.ContainsKey(STEventKeys.kEVENTKEY_TOKEN) ? data[STEventKeys.kEVENTKEY_TOKEN] : (reply.ContainsKey(STEventKeys.kEVENTKEY_TOKEN) ? reply[STEventKeys.kEVENTKEY_TOKEN] : null);
					mToken = token != null ? token.ToString() : mToken;
				}
				if (OnSDKInitalizationComplete != null)
				{
					OnSDKInitalizationComplete(success);
				}
			});
		}

		#endregion

		#region EVENTS

		public void SendEvent(STEvent inEvent)
		{
			Dictionary<string, object> eventData = new Dictionary<string, object>();
			eventData[STEventKeys.kEVENTKEY_EVENT_NAME] = inEvent.eventName;
			// An event is text when textValue is non-empty, numeric otherwise; the numeric value
			// is sent in both cases, the text only for text events.
			bool isText = !string.IsNullOrEmpty(inEvent.textValue);
			eventData[STEventKeys.kEVENTKEY_EVENT_TYPE] = (int)(isText ? STEventType.eText : STEventType.eNumeric);
			eventData[STEventKeys.kEVENTKEY_EVENT_NUMERIC_VALUE] = inEvent.numericValue;
			if (isText)
			{
				eventData[STEventKeys.kEVENTKEY_EVENT_TEXT_VALUE] = inEvent.textValue;
			}
			if (inEvent.attributes != null)
			{
				eventData[STEventKeys.kEVENTKEY_EVENT_ATTRIBUTES] = inEvent.attributes;
			}
			Post(eSTEMessageType.eEvents, STEventKeys.kEVENTKEY_EVENTS, new List<object> { eventData });
		}

		public void SendUserEvent(STEUserEvent inEvent)
		{
			Dictionary<string, object> message = NewMessage();
			// Details default to an empty dictionary so the key is always present; each id is
			// added only when non-empty.
			message[STEventKeys.kEVENTKEY_USERDETAILS] = inEvent.details ?? new Dictionary<string, object>();
			AddIfGiven(message, STEventKeys.kEVENTKEY_GCID, inEvent.gcID);
			AddIfGiven(message, STEventKeys.kEVENTKEY_FBID, inEvent.fbID);
			AddIfGiven(message, STEventKeys.kEVENTKEY_MONGOID, inEvent.mongoID);
			AddIfGiven(message, STEventKeys.kEVENTKEY_IDFA, inEvent.idfa);
			AddIfGiven(message, STEventKeys.kEVENTKEY_IDFV, inEvent.idfv);
			// Unlike Post, user details go at the message's top level rather than inside a list.
			STEServerInterface.Instance.PostReqest(eSTEMessageType.eUserDetails, message);
		}

		public void SendInAppEvent(STEInAppEvent inEvent)
		{
			Dictionary<string, object> purchase = new Dictionary<string, object>();
			purchase[STEventKeys.kEVENTKEY_EVENT_NAME] = inEvent.eventName;
			purchase[STEventKeys.kEVENTKEY_IAP_PRODUCT_ID] = inEvent.productID;
			// The name falls back to the product id, and the quantity is at least 1: 0 or -3 is
			// sent as 1.
			purchase[STEventKeys.kEVENTKEY_IAP_PRODUCT_NAME] = string.IsNullOrEmpty(inEvent.productName) ? inEvent.productID : inEvent.productName;
			purchase[STEventKeys.kEVENTKEY_IAP_PRODUCT_CURRENCYCODE] = inEvent.currencyCode;
			purchase[STEventKeys.kEVENTKEY_IAP_PRODUCT_COST] = inEvent.productCost;
			purchase[STEventKeys.kEVENTKEY_IAP_PRODUCT_QUANTITY] = Math.Max(1, inEvent.productQuanity);
			Post(eSTEMessageType.eInAppPurchases, STEventKeys.kEVENTKEY_IAP_PURCHASES, new List<object> { purchase });
		}

		#endregion

		#region HELPERS

		private Dictionary<string, object> NewMessage()
		{
			Dictionary<string, object> message = new Dictionary<string, object>();
			AddIfGiven(message, STEventKeys.kEVENTKEY_TOKEN, mToken);
			return message;
		}

		private void Post(eSTEMessageType inType, string inListKey, List<object> inItems)
		{
			Dictionary<string, object> message = NewMessage();
			message[inListKey] = inItems;
			STEServerInterface.Instance.PostReqest(inType, message);
		}

		/// <summary>
		/// Null and empty values leave the key out rather than sending an empty string.
		/// </summary>
		private static void AddIfGiven(Dictionary<string, object> inMessage, string inKey, string inValue)
		{
			if (!string.IsNullOrEmpty(inValue))
			{
				inMessage[inKey] = inValue;
			}
		}

		#endregion
	}
}
