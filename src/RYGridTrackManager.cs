/*
 * Builds one track piece per positive entry of a layout list. Each piece is a new game object
 * placed at the matching grid cell's position and scale. The pieces are kept in a list so later
 * calls can start their looping animation, change their sorting order or destroy them. createTrack
 * must run before animateTrack or changeTrackSortingOrder have anything to act on.
 */
using System.Collections.Generic;
using Spine.Unity;
using UnityEngine;

/// <summary>
/// Draws the conveyor tracks of the level under their cells and runs their belt animation.
/// </summary>
public class RYGridTrackManager : MonoBehaviour
{
	private const string kTrackAnimation = "idle";

	private readonly List<cellSpinAnimationModel> mTrackPieces = new List<cellSpinAnimationModel>();

	public void createTrack(List<int> inTrackLayout)
	{
		// Old pieces are destroyed before the null checks, so a call with a null layout or grid
		// still clears the track.
		clearTrack();
		RYGridManager grid = GameSceneManager.SharedInstance().mGridManager;
		GameObject[,] positions = grid.GRID_POSITIONS;
		if (inTrackLayout == null || positions == null)
			return;
		SkeletonDataAsset trackAsset = RYCellDisplayManager.SharedInstance().getTrackSkeletonDataFromResource();
		// The loop stops at the shorter of the layout and the grid's cell count, so layout entries
		// past the last cell are ignored.
		for (int id = 0; id < inTrackLayout.Count && id < grid.TOTAL_ROWS * grid.TOTAL_COLUMNS; id++)
		{
			if (inTrackLayout[id] <= 0)
				continue;
			Transform at = positions[grid.getRowIndexById(id), grid.getColumnIndexById(id)].transform;
			GameObject piece = new GameObject("Track_" + id);
			// The piece goes under the current grid when there is one, else under this manager.
			piece.transform.SetParent(grid.m_currentGrid != null ? grid.m_currentGrid.transform : transform, true);
			piece.transform.position = at.position;
			piece.transform.localScale = at.localScale;
			cellSpinAnimationModel model = piece.AddComponent<cellSpinAnimationModel>();
			model.setSkeletonAsset(trackAsset);
			// The layout value picks the skin; a value of 3 selects "track_3".
			model.changeSkin("track_" + inTrackLayout[id]);
			model.ChangeOrder(7);
			mTrackPieces.Add(model);
		}
	}

	public void animateTrack()
	{
		for (int i = 0; i < mTrackPieces.Count; i++)
		{
			if (mTrackPieces[i] != null)
				mTrackPieces[i].playAnimationNoRandom(kTrackAnimation, true);
		}
	}

	public void changeTrackSortingOrder(int inOrder)
	{
		for (int i = 0; i < mTrackPieces.Count; i++)
		{
			if (mTrackPieces[i] != null)
				mTrackPieces[i].ChangeOrder(inOrder);
		}
	}

	private void clearTrack()
	{
		for (int i = 0; i < mTrackPieces.Count; i++)
		{
			if (mTrackPieces[i] != null)
				Destroy(mTrackPieces[i].gameObject);
		}
		mTrackPieces.Clear();
	}
}
