/// <summary>
/// One friend's row of the special event leaderboard: rank, name, score and profile picture.
/// </summary>
public class RYSpecialEventLEaderBoardCell : RYUIScreenHighScoreCell
{
}
