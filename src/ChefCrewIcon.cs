using UnityEngine;

/// <summary>
/// One crew icon: its id and the two sprites it is drawn from.
/// </summary>
[System.Serializable]
public class ChefCrewIcon
{
	public int		m_iconId ;
	public Sprite	m_iconImageBase ;
	public Sprite	m_iconImageInner ;
}
