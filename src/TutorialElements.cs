public enum TutorialElements
{
    /// <summary>
    /// eTutorialChef is 0, the value of an unset field.
    /// </summary>
    eTutorialChef = 0,
    eTutorialDialogue
}
