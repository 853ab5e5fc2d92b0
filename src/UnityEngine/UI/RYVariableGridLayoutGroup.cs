namespace UnityEngine.UI
{
	/// <summary>
	/// Grid layout of the shop panel whose cells may differ in size.
	/// </summary>
	public class RYVariableGridLayoutGroup : LayoutGroup
	{
	}
}
