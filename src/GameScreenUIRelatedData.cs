using Remy;

/// <summary>
/// A command handed to the game play screen through UpdateDetails, with its data.
/// </summary>
public class GameScreenUIRelatedData
{
	public GameScreenCommand	mType ;
	public object				mData ;

	public GameScreenUIRelatedData( GameScreenCommand inType, object inData )
	{
		mType = inType ;
		mData = inData ;
	}
}
