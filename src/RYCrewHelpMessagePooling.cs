using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using ZaldaLia.ClanSystem;

/// <summary>
/// Moves the lives that crew mates sent to the player from the crew chat into the inbox: each credited-resource
/// message is claimed on the clan server, one after the other, and kept in the user details until the inbox collects it.
/// </summary>
public class RYCrewHelpMessagePooling
{
	#region NESTED TYPES

	/// <summary>
	/// A crew mate's help waiting in the inbox.
	/// </summary>
	[JsonObject(MemberSerialization.OptIn)]
	public class CrewHelpedRequest
	{
		[JsonProperty("clan_id")]
		public string ClanId;
		[JsonProperty("message_id")]
		public string MessageId;
		[JsonProperty("sender_id")]
		public string SenderId;
		[JsonProperty("sender_name")]
		public string SenderName;
		[JsonProperty("message")]
		public string Message;
		[JsonProperty("value")]
		public int Value;
		[JsonProperty("time_stamp")]
		public long TimeStamp;

		public CrewHelpedRequest()
		{
		}

		public CrewHelpedRequest(string inClanId, MessageInfo inMessage)
		{
			ClanId = inClanId;
			MessageId = inMessage.MessageID;
			SenderId = inMessage.SenderID;
			SenderName = inMessage.SenderName;
			Message = inMessage.Message;
			Value = inMessage.Value;
			TimeStamp = inMessage.TimeStamp;
		}
	}

	/// <summary>
	/// Every help waiting in the inbox (saved in the user details).
	/// </summary>
	[JsonObject(MemberSerialization.OptIn)]
	public class CachedMessageInfo
	{
		[JsonProperty("cached_requests")]
		public List<CrewHelpedRequest> mCachedRequests = new List<CrewHelpedRequest>();
	}

	#endregion

	#region FIELDS

	private static RYCrewHelpMessagePooling mGlobalRef;
	private Queue<MessageInfo> mPendingMessages = new Queue<MessageInfo>();
	private bool mIsProcessingMessage = false;
	private int mBatchId = 0;

	#endregion

	#region PROPERTIES

	public static RYCrewHelpMessagePooling Instance
	{
		get
		{
			if (mGlobalRef == null)
			{
				mGlobalRef = new RYCrewHelpMessagePooling();
			}
			return mGlobalRef;
		}
	}

	public bool IsProcessingMessage
	{
		get { return mIsProcessingMessage; }
	}

	#endregion

	#region PUBLIC METHODS

	/// <summary>
	/// Queues the credited-resource messages not yet in the inbox and claims them one by one; IsProcessingMessage stays true until done.
	/// </summary>
	public void PoolAllCrewClaimMessages(List<MessageInfo> inMessages)
	{
		mPendingMessages.Clear();
		if (inMessages != null && ClanManager.Instance.IsMemberOfClan)
		{
			string clanId = ClanManager.Instance.ClanID;
			CachedMessageInfo cached = RYUserConfigManager.SharedInstance().GetCachedCrewMessages();
			long now = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
			foreach (MessageInfo message in inMessages)
			{
				if (message == null || message.MessageType != ChatMessageType.eCreditedResource || string.IsNullOrEmpty(message.MessageID))
				{
					continue;
				}
				if (message.DeleteAfterTimeStamp > 0 && message.DeleteAfterTimeStamp < now)
				{
					continue;
				}
				bool known = cached != null && cached.mCachedRequests != null && cached.mCachedRequests.Exists(r => r.ClanId == clanId && r.MessageId == message.MessageID);
				if (!known)
				{
					mPendingMessages.Enqueue(message);
				}
			}
		}
		mIsProcessingMessage = mPendingMessages.Count > 0;
		if (mIsProcessingMessage)
		{
			mBatchId++;
			ProcessNextMessage(mBatchId);
		}
	}

	/// <summary>
	/// Drops the messages still queued; a claim already sent is still kept when it answers.
	/// </summary>
	public void StopProcessing()
	{
		mPendingMessages.Clear();
		mIsProcessingMessage = false;
		mBatchId++;
	}

	#endregion

	#region PRIVATE METHODS

	private void ProcessNextMessage(int inBatchId)
	{
		if (inBatchId != mBatchId)
		{
			return;
		}
		if (mPendingMessages.Count == 0 || !ClanManager.Instance.IsMemberOfClan)
		{
			mPendingMessages.Clear();
			mIsProcessingMessage = false;
			return;
		}
		MessageInfo message = mPendingMessages.Dequeue();
		string clanId = ClanManager.Instance.ClanID;
		ClanManager.Instance.ClaimReceivedResource((RequestStatus status, ServerBasicData response) =>
		{
			if (status == RequestStatus.eSuccess && response != null && response.Status == ServerStatusCode.eOk)
			{
				CacheRequest(new CrewHelpedRequest(clanId, message));
			}
			ProcessNextMessage(inBatchId);
		}, message.MessageID);
	}

	private void CacheRequest(CrewHelpedRequest inRequest)
	{
		CachedMessageInfo cached = RYUserConfigManager.SharedInstance().GetCachedCrewMessages() ?? new CachedMessageInfo();
		if (cached.mCachedRequests == null)
		{
			cached.mCachedRequests = new List<CrewHelpedRequest>();
		}
		if (!cached.mCachedRequests.Exists(r => r.ClanId == inRequest.ClanId && r.MessageId == inRequest.MessageId))
		{
			cached.mCachedRequests.Add(inRequest);
			RYUserConfigManager.SharedInstance().SaveCachedCrewMessages(cached);
		}
	}

	#endregion
}
