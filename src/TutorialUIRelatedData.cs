/// <summary>
/// A command handed to the tutorial interface through UpdateDetails, with its data.
/// </summary>
public class TutorialUIRelatedData
{
	public TutorialScreenCommand	mType ;
	public object					mData ;

	/// <summary>
	/// mData takes any object, null included; nothing checks it against mType.
	/// </summary>
	public TutorialUIRelatedData( TutorialScreenCommand inType, object inData )
	{
		mType = inType ;
		mData = inData ;
	}
}
