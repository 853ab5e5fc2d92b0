public enum TutorialScreenCommand
{
    /// <summary>
    /// eHideElements is 0, the value a default command carries.
    /// </summary>
    eHideElements = 0,
    eAnimateHand,
    eStopHandAnim,
    eAnimateChef,
    eShakeDialogue
}
