using UnityEngine;

/// <summary>
/// A comic strip shown when a chef is opened: its pictures, call-outs and banners, where each goes and when.
/// </summary>
public class RYComicStripScriptableObject : ScriptableObject
{
	public Sprite[]		m_comicImagesSprites ;
	public Vector2[]	m_imageSizeDelta ;
	public Vector3[]	m_imageLocalPositions ;

	public Sprite[]		m_callOutSprites ;
	public Vector3[]	m_callOutLocalPositions ;
	public Vector2[]	m_callOutSizeDelta ;
	public Vector3[]	m_callOutRotaion ;
	public Vector3[]	m_callOutStringPositions ;
	public Vector2[]	m_callOutStringSizeDelta ;
	public string[]		m_calloutStrings ;
	public int[]		m_callOutCountInEachStrip ;

	public string[]		m_bannerStrings ;
	public Vector3[]	m_bannerStringPositions ;
	public Vector2[]	m_bannerStringSizeDelta ;
	public Vector3[]	m_bannerStringsRotaion ;
	public Color[]		m_bannerStringsColor ;
	public int[]		m_banerstringCountInEachStrip ;

	public float[]		m_timeBetweenEachTrip ;
	public float		mTimeBetweenEachCallout ;
}
