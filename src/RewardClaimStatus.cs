/// <summary>
/// eCannotClaimYet is 0, so a default-initialised status is not claimable.
/// </summary>
public enum RewardClaimStatus
{
    eCannotClaimYet = 0,
    eClaimmable,
    eClaimed,
    eMissed
}
