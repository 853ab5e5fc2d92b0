public enum VirtualItemsParam
{
    /// <summary>
    /// Values run 0 to 3 in order; reordering members renumbers them.
    /// </summary>
    eName = 0,
    eDescription,
    eCurrencyType,
    eUnlockLevel
}
