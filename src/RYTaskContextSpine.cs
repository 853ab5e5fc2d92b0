/// <summary>
/// The spine of the level-complete screen that tells what the level's task was (a first cook, a new recipe).
/// </summary>
public class RYTaskContextSpine : RYSpineAnimationUIModel
{
	private const string kFirstTimeSkin = "first_time" ;
	private const string kNewRecipeSkin = "new_recipe" ;

	public void AssignContextGoalUIProperties( bool inIsFirstTime, bool inIsNewRecipe )
	{
		AssignSpine();
		if( inIsFirstTime )
		{
			ChangeSkin( kFirstTimeSkin );
		}
		else if( inIsNewRecipe )
		{
			ChangeSkin( kNewRecipeSkin );
		}
	}
}
