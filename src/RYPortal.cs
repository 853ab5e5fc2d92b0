/*
 * A board portal marker that keeps its grid coordinates and its type and id. It plays a Spine
 * animation chosen by that type. Awake loads the shared portal skeleton. intializeAsset then picks
 * the animation and shifts the marker by 0.4 board units, so the type must be set before that
 * call.
 */
using UnityEngine;
using Remy;
using Spine;
using Spine.Unity;

public class RYPortal : MonoBehaviour {

    [SerializeField] private  cellSpinAnimationModel m_portalSpine;
    [SerializeField] private  MeshRenderer m_portalMesh;

	[SerializeField] private Remy.CellPortalType m_portal_type;
	[SerializeField] private int m_portal_id;

	[SerializeField] private int x_coOrdinate;
	[SerializeField] private int y_coOrdinate;

    public CellPortalType PORTAL_TYPE
    {
        get {return m_portal_type;}
    }

	public int PORTAL_ID
    {
        get {return m_portal_id;}
    }

    public int X
    {
        get {return x_coOrdinate;}
    }

    public int Y
    {
        get {return y_coOrdinate;}
    }

    public void Awake()
    {
        SkeletonDataAsset portalAsset = RYCellDisplayManager.SharedInstance().getPortalSkeletonData();
        // Loads the skeleton without tying it to a cell.
        m_portalSpine.setSkeletonAsset(portalAsset,(RYCell)null);
        m_portalMesh.sortingOrder = 10;
    }

    public void setCoOrdinates(int inX, int inY)
    {
        x_coOrdinate = inX;
        y_coOrdinate = inY;
    }

    public void setCellPortal(CellPortalType inPortalType, int inPortalId)
    {
        m_portal_type = inPortalType;
        m_portal_id = inPortalId;
    }

    public void intializeAsset(float inUnitDistance)
    {
        Vector3 posn = this.transform.position;
        // With a unit distance of 1.5, the offset is 0.6: entry portals move down by it and exit
        // portals up by it.
        float adj = inUnitDistance * 0.4f;

        string animation = "portal_up";
        if (m_portal_type == CellPortalType.eEntry)
        {
            animation = "portal_down";
            posn.y -= adj;
        }
        else if (m_portal_type == CellPortalType.eExit)
        {
            animation = "portal_up";
            posn.y += adj; 
        }
        else
        {
            // Any other type hides the mesh and keeps its position, but still plays the
            // "portal_up" animation.
            m_portalMesh.enabled = false;
        }

        m_portalSpine.playAnimationNoRandom(animation, true);
        this.transform.position = posn;
    }
}
