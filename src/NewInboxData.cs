using Remy;

/// <summary>
/// One item waiting in the inbox: lives won elsewhere (tournament, badge chest, watch) or lives a crew mate sent.
/// </summary>
public class NewInboxData
{
	private int										mItemCount ;
	private string									mSenderName ;
	private NewInboxItemSourceEnum					mSource ;
	private NewInboxItemType						mItemType ;
	private string									mMessage ;
	private RYCrewHelpMessagePooling.CrewHelpedRequest	mCrewRequest ;

	public NewInboxData( int inCount, string inSenderName, NewInboxItemSourceEnum inSource, NewInboxItemType inType, string inMessage )
	{
		mItemCount = inCount ;
		mSenderName = inSenderName ;
		mSource = inSource ;
		mItemType = inType ;
		mMessage = inMessage ;
	}

	public NewInboxData( RYCrewHelpMessagePooling.CrewHelpedRequest inRequest )
		: this( inRequest.Value, inRequest.SenderName, default( NewInboxItemSourceEnum ), NewInboxItemType.eHearts, inRequest.Message )
	{
		mCrewRequest = inRequest ;
	}

	public int ITEM_COUNT { get { return mItemCount ; } }

	public NewInboxItemType ITEM_TYPE { get { return mItemType ; } }

	public NewInboxItemSourceEnum ITEM_SOURCE { get { return mSource ; } }

	public string SENDER_NAME { get { return mSenderName ; } }

	public string MESSAGE { get { return mMessage ; } }

	/// <summary>
	/// The crew message this item came from; null for the items the game itself put in the inbox.
	/// </summary>
	public RYCrewHelpMessagePooling.CrewHelpedRequest CREW_REQUEST { get { return mCrewRequest ; } }
}
