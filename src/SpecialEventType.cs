public enum SpecialEventType
{
    /// <summary>
    /// Starts at 1, so a default (zero) value matches no member.
    /// </summary>
    e2D_Event = 1,
    e3D_Event,
    eBasketUpgrade
}
