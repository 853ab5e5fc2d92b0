using Spine.Unity;
using UnityEngine;

/// <summary>
/// The art of the kitchen sets (ScriptableObjects/ApplianceDetails): appliance parts, shelf items, where items stand and their animations.
/// </summary>
public class RYEnvtScriptableHolder : ScriptableObject
{
	public Sprite[]				m_Appliances_base_Sprite ;
	public Sprite[]				m_Appliances_center_Sprite ;
	public Sprite[]				m_Appliances_top_Sprite ;
	public Sprite[]				m_Items_Sprite ;
	public GameObject[]			m_ItemPossition ;
	public SkeletonDataAsset[]	m_ItemAnimationController ;
}
