/// <summary>
/// How far the player got with the intro cut scene (kept in PlayerPrefs Analytics_FirstLaunch; 0 is a fresh install).
/// </summary>
public class CutSceneStatus
{
    public enum Status
    {
        eNone = 0,
        eSkipped,
        eSeen
    }
}
