/*
 * Key names used in event-tracking payloads: authentication, events, purchases, campaigns,
 * sessions, user details, push token, logs, game sync and churn.
 */
namespace RensaVo
{
public class STEventKeys
{
	//Authenticate Keys

	public const string kEVENT_API_KEY							    =	"api_key";
	public const string kEVENT_SECRET_KEY							=	"api_secret";
	/// <summary>
	/// Same string as STEServerConstants.kREQUESTKEY_TOKEN, so both constants name the same JSON
	/// key.
	/// </summary>
	public const string kEVENTKEY_TOKEN								=	"token";


	//Event Tracking Keys
	public const string kEVENTKEY_EVENTS						=	"events";
	/// <summary>
	/// Each event entry carries a name and a type, a numeric value under val_i or a text value
	/// under val_s, and an attributes object under attr.
	/// </summary>
	public const string kEVENTKEY_EVENT_NAME					=	"name";
	public const string kEVENTKEY_EVENT_TYPE					=	"type";
	public const string kEVENTKEY_EVENT_NUMERIC_VALUE			=	"val_i";
	public const string kEVENTKEY_EVENT_TEXT_VALUE				=	"val_s";
	public const string kEVENTKEY_EVENT_ATTRIBUTES				=	"attr";



	//IAP Tracking
	public const string kEVENTKEY_IAP_PURCHASES					=	"purchases";
	/// <summary>
	/// Purchase entries identify a pack by id and name, with a currency code, cost and quantity.
	/// </summary>
	public const string kEVENTKEY_IAP_PRODUCT_ID				=	"pack_id";
	public const string kEVENTKEY_IAP_PRODUCT_NAME				=	"pack_name";
	public const string kEVENTKEY_IAP_PRODUCT_CURRENCYCODE		=	"cur";
	public const string kEVENTKEY_IAP_PRODUCT_COST				=	"cost";
	public const string kEVENTKEY_IAP_PRODUCT_QUANTITY			=	"quant";


	//Campaigns Keys
	public const string kEVENTKEY_CAMPAIN_ID					=	"c_id";
	/// <summary>
	/// Campaign IDs have two distinct key strings, c_id and campaign_id, so a payload must use the
	/// one its receiver expects.
	/// </summary>
	public const string kEVENTKEY_CAMPAIN_EVENT_CID			    =   "campaign_id";

	//Session Length
	public const string kEVENTKEY_SESSION						=	"session";
	/// <summary>
	/// Session length is sent under "length" inside the "session" object.
	/// </summary>
	public const string kEVENTKEY_SESSION_LENGTH				=	"length";


	//User Details
	public const string kEVENTKEY_USERDETAILS					=	"details";
	
	public const string kEVENTKEY_GCID 							= 	"gcid";
	public const string kEVENTKEY_FBID 							= 	"fbid";	
	public const string kEVENTKEY_IDFA 							= 	"idfa";

    public const string kEVENTKEY_MONGOID                       =   "mid";

	public const string kEVENTKEY_IDFV							=	"idfv";
	//Campaign
	public const string kEVENTKEY_CAMPAIN 						= 	"campaign";
	public const string kEVENTKEY_ID 							= 	"id";
    public const string kEVENT_CAMPAIN_WHAT                     =   "what";
    public const string kEVENT_CAMPAIN_ABTEST_ID                =   "ab_test";
	//Push Notification H
	public const string kEVENTKEY_PUSHTOKEN						= 	"push_token";

	//Log Send
	public const string kEVENTKEY_LOGS							=	"logs";

	//GameSync
	public const string kEVENTKEY_GAMESYNC_OLDID				=		"old_id";


	public const string kEVENTKEY_CHURN_DETAILS					=		"churn_details";
}

}
