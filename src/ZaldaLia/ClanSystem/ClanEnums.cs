/*
 * Codes for the clan system: server message types and status codes, the lifecycle of a request,
 * and clan, role, approval, chat, tournament and leaderboard kinds. Most members carry explicit
 * numbers, so reordering them keeps their values.
 */
namespace ZaldaLia.ClanSystem
{
    public enum ServerMessageType
    {
        eRefreshToken = 1,
        eSearchClan = 2,
        eCreateOrEditClan = 3,
        eJoinClan = 4,
        eJoinClanAcknowledgement = 5,
        eDeleteRequestDocument = 6,
        eClanDetails = 7,
        eMemberDetails = 8,
        eUpdatePlayerDetails = 9,
        eMemberStatusOrClanExit = 10,
        eGetMessages = 11,
        eSendMessage = 12,
        eModifyOrDeleteMessage = 13,
        eGetGeneralLeaderboard = 14,
        eCreateTournament = 15,
        eGetTournamentIDs = 16,
        eGetTournament = 17,
        eUpdateTournamentDetails = 18,
        eGetTournamentLeaderBoard = 19
    }

    public enum ServerStatusCode
    {
        eError = 0,
        eOk = 1,
        eInvalidToken = 2,
        eSessionExpired = 3,
        eUnAuthorized = 4,
        eInvalidClan = 5,
        eAlreadyRequestedToJoin = 6,
        eHashUnchanged = 7
    }

    /// <summary>
    /// RequestStatus alone has no explicit numbers: eWaiting is 0 and the rest count up in
    /// declaration order, so inserting a member renumbers the ones after it.
    /// </summary>
    public enum RequestStatus
    {
        eWaiting,
        eProcessing,
        ePaused,
        eSuspended,
        eSuccess,
        eFailed
    }

    public enum ClanType
    {
        eNone = 0,
        eOpen = 1
    }

    public enum Role
    {
        eNone = 0,
        eMember = 1,
        eLeader = 2
    }

    public enum ClanApprovalStatus
    {
        ePending = 0,
        eApproved = 1,
        eRejected = 2
    }

    public enum ChatMessageType
    {
        eNone = 0,
        eTextMessage = 1,
        eEmote = 2,
        eResourceRequest = 3,
        eRequestedResource = 4,
        eCreditedResource = 5,
        eWantsToJoinClan = 6
    }

    public enum ChatModificationType
    {
        eClaim = 1,
        eHelp = 2,
        eAccept = 3,
        eReject = 4,
        eReport = 5,
        eLikeUnlike = 6
    }

    public enum TournamentType
    {
        eIntraClan = 1,
        eInterClan = 2,
        eIndividual = 3
    }

    public enum LeaderBoardType
    {
        eNone = 0,
        eIntraClanLeaderBoard = 1,
        eInterClanLeaderBoard = 2
    }
}
