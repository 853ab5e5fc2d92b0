public enum SpecialEventParam
{
    /// <summary>
    /// Values run 0 to 6 in order; inserting a member renumbers those after it.
    /// </summary>
    eEventID = 0,
    eEventName,
    eEventtype,
    eHeartType,
    eResetLevelOnFail,
    eChefDetails,
    eLevelMapChefDetails
}
