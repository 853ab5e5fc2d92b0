/// <summary>
/// Timings shared by the UI animations.
/// </summary>
public static class RYUIAnimationManager
{
	public const float mDailyDefaultAnimationDuration = 0.3f ;
}
