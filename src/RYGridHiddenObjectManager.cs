/*
 * Builds a grid of ice covers and spawns hidden objects beneath them, then reports which hidden
 * objects have been fully uncovered. createHiddenObjectIceCoverLayout runs first: it fills
 * mIceCoverLayout cell by cell and calls createHiddenObject for each cell that names a
 * hidden-object type. createHiddenObject skips any detail whose COUNT matches an object already
 * spawned, so cells sharing a COUNT yield one object. clearedIceAt then marks single covers
 * collected, and getHiddenObjectToCollect compares the COUNT_IDs of collected and uncollected
 * covers to find objects with no cover left.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class RYGridHiddenObjectManager : MonoBehaviour
{
	[SerializeField]
	private GameObject pIcePrefab;
	[SerializeField]
	private GameObject pHiddenObjectPrefab;
	/// <summary>
	/// Indexed [row, column]; a null entry means the cell has no cover (invalid cell, or no
	/// hidden-object goal), and every reader checks for null.
	/// </summary>
	private RYIceCover[,] mIceCoverLayout;
	/// <summary>
	/// Null until the first hidden object is spawned, and reset to null whenever the layout is
	/// rebuilt.
	/// </summary>
	private List<RYHiddenObject> mHiddenObjects;
	/// <summary>
	/// Row and column bounds for the scan in getHiddenObjectToCollect, copied from the last layout
	/// call.
	/// </summary>
	private int mTotalRows;
	private int mTotalColumns;

	/// <summary>
	/// Linear scan by COUNT_ID; only when no match exists is an object instantiated, placed with
	/// width baseHeight * 1.1098901 and height baseHeight, then scaled and rotated by type.
	/// </summary>
	void createHiddenObject(RYHiddenObjectDetail detail, Vector3 initialPosition, float baseHeight)
	{
		bool exist = false;
		if (mHiddenObjects != null)
		{
			for (int i = 0; i < mHiddenObjects.Count; i++)
			{
				if (mHiddenObjects [i].COUNT_ID == detail.COUNT)
				{
					exist = true;
					break;
				}
			}
		}
		if (!exist)
		{
			Remy.HiddenObjectTypes type = detail.ID;
            // The rotation given here is replaced by the localRotation set two lines below; the
            // object has no parent yet, so local and world rotation coincide.
            GameObject gameObject = ((GameObject) GameObject.Instantiate(this.pHiddenObjectPrefab,
                this.getFinalPosition(detail.ID, initialPosition, baseHeight * 1.1098901f, baseHeight), this.pIcePrefab.transform.rotation));
			gameObject.transform.localScale = this.getLocalScale(type, baseHeight);
			gameObject.transform.localRotation = Quaternion.Euler(this.getLocalRotation(type));
			gameObject.GetComponent<RYHiddenObject>().initialize(detail);
			if (this.mHiddenObjects == null)
			{
				this.mHiddenObjects = new List<RYHiddenObject>();
			}
			this.mHiddenObjects.Add(gameObject.GetComponent<RYHiddenObject>());
            // SetParent keeps the world position by default, so the placement computed above
            // survives parenting.
            gameObject.transform.SetParent(GameSceneManager.SharedInstance().mGridManager.m_currentGrid.transform);
		}
	}

	/// <summary>
	/// Base scale is 0.2 * baseHeight * 1.1098901 on x and y, with y then divided by 1.5, and each
	/// type multiplies y and sometimes x. With baseHeight 1: x ≈ 0.222 and y ≈ 0.148; for eTwoOne,
	/// y doubles to ≈ 0.296 and x stays ≈ 0.222. Types not listed keep the base scale.
	/// </summary>
	Vector3 getLocalScale(Remy.HiddenObjectTypes type, float baseHeight)
	{
		Vector3 localscale = Vector3.one;
        localscale = new Vector3(baseHeight * 1.1098901f / 1f, baseHeight * 1.1098901f / 1f, 1f);
		localscale = 0.2f * localscale;
		localscale.y = localscale.y / 1.5f;

		switch (type)
		{
		case Remy.HiddenObjectTypes.eOneTwo:
			localscale.y = 1.5f * localscale.y;
			break;
		case Remy.HiddenObjectTypes.eTwoOne:
			localscale.y = 2f * localscale.y;
			break;
		case Remy.HiddenObjectTypes.eTwoThree:
			localscale.y = 2.6f * localscale.y;
            localscale.x = 2f * localscale.x;
			break;
		case Remy.HiddenObjectTypes.eThreeTwo:
			localscale.y = 2.8f * localscale.y;
			localscale.x = 2f * localscale.x;
            break;
		case Remy.HiddenObjectTypes.eFourThree:
			localscale.y = 4f * localscale.y;
			localscale.x = 3 *localscale.x;
			break;
		case Remy.HiddenObjectTypes.eThreeFour:
			localscale.y = 3.5f * localscale.y;
			localscale.x = 3f * localscale.x;
			break;
		case Remy.HiddenObjectTypes.eFiveFour:
			localscale.y = 5f * localscale.y;
			localscale.x = 4f * localscale.x;
			break;
		case Remy.HiddenObjectTypes.eFourFive:
			localscale.y = 4.5f * localscale.y;
			localscale.x = 4f *localscale.x;
			break;
		}

		return localscale;
	}

	/// <summary>
	/// eTwoOne, eThreeTwo, eFourThree and eFiveFour turn 90 degrees about z; every other type,
	/// listed or not, keeps zero rotation.
	/// </summary>
	Vector3 getLocalRotation(Remy.HiddenObjectTypes type)
	{
		Vector3 rot = Vector3.zero;

		switch (type)
		{
		case Remy.HiddenObjectTypes.eOneTwo:
			break;
		case Remy.HiddenObjectTypes.eTwoOne:
			rot.z = 90f;
			break;
		case Remy.HiddenObjectTypes.eTwoThree:
			break;
		case Remy.HiddenObjectTypes.eThreeTwo:
			rot.z = 90f;
			break;
		case Remy.HiddenObjectTypes.eThreeFour:
			rot.z = 0f;
			break;
		case Remy.HiddenObjectTypes.eFourThree:
			rot.z = 90f;
			break;
		case Remy.HiddenObjectTypes.eFiveFour:
			rot.z = 90f;
			break;
		case Remy.HiddenObjectTypes.eFourFive:
			rot.z = 0f;
			break;
		}

		return rot;
	}

	/// <summary>
	/// Moves the object from its cell position right by multiples of width and down by multiples of
	/// height, by type. For eThreeTwo from (0,0) with width 1.11 and height 1 the result is (1.11,
	/// -0.5). Types not listed stay at the cell position.
	/// </summary>
	Vector3 getFinalPosition(Remy.HiddenObjectTypes type, Vector3 intialPos, float width, float height)
	{
		Vector3 finalPosition = intialPos;
		switch (type)
		{
		case Remy.HiddenObjectTypes.eOneTwo:
			finalPosition.y -= height / 2f;
			break;
		case Remy.HiddenObjectTypes.eTwoOne:
			finalPosition.x += width / 2f;
			break;
		case Remy.HiddenObjectTypes.eTwoThree:
			finalPosition.x += width / 2f;
			finalPosition.y -= height;
			break;
		case Remy.HiddenObjectTypes.eThreeTwo:
			finalPosition.x += width;
			finalPosition.y -= height / 2f;
			break;
		case Remy.HiddenObjectTypes.eFourThree:
			finalPosition.x += 1.5f * width;
			finalPosition.y -= height;
			break;
		case Remy.HiddenObjectTypes.eThreeFour:
			finalPosition.x += width;
			finalPosition.y -= 1.5f * height;
			break;
		case Remy.HiddenObjectTypes.eFiveFour:
			finalPosition.x += 2* width;
			finalPosition.y -= 1.5f *height;
			break;
		case Remy.HiddenObjectTypes.eFourFive:
			finalPosition.x += 1.5f*width;
			finalPosition.y -= 2 *height;
			break;
		}
		return finalPosition;
	}

	/// <summary>
	/// Resets all state and rebuilds the cover grid. Unless some goal is eHiddenObject, every cell
	/// gets a null cover. Otherwise a cell whose detail has a real type gets a hidden object plus a
	/// cover carrying that detail. A cell with a null or eNone detail gets a plain cover, unless it
	/// is an invalid cell, which gets none.
	/// </summary>
	public void createHiddenObjectIceCoverLayout(RYCell[,] cells, RYHiddenObjectDetail[,] cellLayout, int rowCount,
	                                            int columnCount, float startx, float starty,float baseHeight)
	{
		mTotalRows = rowCount;
		mTotalColumns = columnCount;
		mHiddenObjects = null;

		mIceCoverLayout = new RYIceCover[rowCount, columnCount];
		bool hiddenObjectExist = false;
		for (int i = 0; i < RYGamePlayer.SharedInstance().GOAL_DETAILS.Count; i++) 
		{
			var goal = RYGamePlayer.SharedInstance().GOAL_DETAILS [i];
			if (goal.GOAL_TYPE == Remy.GoalType.eHiddenObject)
			{
				hiddenObjectExist = true;
				break;
			}
		}
		if (!hiddenObjectExist)
		{
			// Clearing the local parameter sends every cell to the final else branch, so no covers
			// or objects are created.
			cellLayout = null;
		}
		for (int i = 0; i < rowCount; i++)
		{
			for (int j = 0; j < columnCount; j++)
			{

				if (cellLayout != null)
				{
					RYHiddenObjectDetail detail = cellLayout [i, j];
					if (detail != null)
					{
						if (detail.ID != Remy.HiddenObjectTypes.eNone)
						{
							// Column pitch is baseHeight * 1.1098901 and row pitch is baseHeight.
							// With baseHeight 1, cell (1, 2) sits at (startx + 2.22, starty - 1).
							// createHiddenObject offsets from this point.
							Vector3 position = new Vector3(startx + (baseHeight + baseHeight * 11.098901f / 100f) * j , starty - baseHeight * 1f * i);
						
							createHiddenObject(detail, position, baseHeight);

							GameObject icePrefab = (GameObject)GameObject.Instantiate(pIcePrefab, position, pIcePrefab.transform.rotation);
                            icePrefab.transform.localScale = new Vector3(baseHeight * 1.1098901f / 1.5f, baseHeight * 1.1098901f / 1.5f, 1f);
							Remy.HiddenObjectTypes type = detail.ID;

							mIceCoverLayout [i, j] = icePrefab.GetComponent<RYIceCover>();
							mIceCoverLayout[i, j].initialize(detail);
                            icePrefab.transform.SetParent(GameSceneManager.SharedInstance().mGridManager.m_currentGrid.transform);
						}
						else
						{
							if (cells [i, j].CELL_TYPE != Remy.CellTypes.eInvalid)
							{
								Vector3 position = new Vector3(startx + (baseHeight + baseHeight * 11.098901f/ 100f) * j , starty - baseHeight * 1f * i);
								GameObject icePrefab = (GameObject)GameObject.Instantiate(pIcePrefab, position, pIcePrefab.transform.rotation);
                                icePrefab.transform.localScale = new Vector3(baseHeight * 1.1098901f / 1.5f, baseHeight * 1.1098901f / 1.5f, 1f);
								mIceCoverLayout[i, j] = icePrefab.GetComponent<RYIceCover>();
								// Plain covers carry type eNone and count -1, so they never share
								// a COUNT_ID with a real hidden object's cover.
								mIceCoverLayout[i, j].initialize(new RYHiddenObjectDetail(Remy.HiddenObjectTypes.eNone, -1));
                                icePrefab.transform.SetParent(GameSceneManager.SharedInstance().mGridManager.m_currentGrid.transform);
							}
							else
							{
								mIceCoverLayout[i, j] = null;
							}
						}
					}
					else
					{
						if (cells [i, j].CELL_TYPE != Remy.CellTypes.eInvalid)
						{
							Vector3 position = new Vector3(startx + (baseHeight + baseHeight * 11.098901f / 100f) * j , starty - baseHeight * 1f * i);
							GameObject icePrefab = (GameObject)GameObject.Instantiate(pIcePrefab, position, pIcePrefab.transform.rotation);
                            icePrefab.transform.localScale = new Vector3(baseHeight * 1.1098901f / 1.5f, baseHeight * 1.1098901f / 1.5f, 1f);
							mIceCoverLayout [i, j] = icePrefab.GetComponent<RYIceCover>();
							mIceCoverLayout[i, j].initialize(new RYHiddenObjectDetail(Remy.HiddenObjectTypes.eNone, -1));
                            icePrefab.transform.SetParent(GameSceneManager.SharedInstance().mGridManager.m_currentGrid.transform);
						}
						else
						{
							mIceCoverLayout[i, j] = null;
						}
					}
				}
				else
				{
					mIceCoverLayout[i, j] = null;
				}
			}
		}
	}

	/// <summary>
	/// Returns true only on the first hit of an existing, uncollected cover, and plays the removal
	/// animation only then. Repeat hits and empty cells return false. i and j must lie inside the
	/// layout, or the array access throws.
	/// </summary>
	public bool clearedIceAt(int i, int j)
	{
		bool ice = false;
		if (mIceCoverLayout != null && mIceCoverLayout [i, j] != null)
		{
			ice = !mIceCoverLayout[i,j].COLLECTED;
			mIceCoverLayout[i, j].COLLECTED = true;
			if (ice)
			{
				mIceCoverLayout[i, j].iceRemoveAnimation();
			}
		}
		return ice;
	}

	/// <summary>
	/// A COUNT_ID is ready when it appears among collected covers and nowhere among uncollected
	/// ones. If covers A and B share count 3 and only A is collected, 3 is in both lists and is
	/// skipped; once B is collected, 3 is returned. Uncollected hidden objects with a ready ID are
	/// returned once each. The result is null rather than empty when none qualify.
	/// </summary>
	public List<RYHiddenObject> getHiddenObjectToCollect()
	{
		List<RYHiddenObject> hidden = null;

		List<int> allHidden = new List<int>();
		List<int> iceCover = new List<int>();

		if (mIceCoverLayout != null)
		{
			for (int i = 0; i < mTotalRows; i++)
			{
				for (int j = 0; j < mTotalColumns; j++)
				{
					if (mIceCoverLayout[i,j] != null)
					{
						if (mIceCoverLayout[i, j].COLLECTED)
						{
							allHidden.Add(mIceCoverLayout[i, j].COUNT_ID);
						}
						else
						{
							iceCover.Add(mIceCoverLayout[i, j].COUNT_ID);
						}
					}
				}
			}
		}

		List<int> toCollect = new List<int>();
		for (int i = 0; i < allHidden.Count; i++)
		{
			if (!iceCover.Contains(allHidden[i]))
			{
				toCollect.Add(allHidden[i]);
			}
		}

		for (int i = 0; i < toCollect.Count; i++)
		{
			for (int j = 0; j < mHiddenObjects.Count; j++)
			{
				if (!mHiddenObjects[j].COLLECTED && mHiddenObjects[j].COUNT_ID == toCollect[i])
				{
					if (hidden == null)
						hidden = new List<RYHiddenObject>();
					if (!hidden.Contains(mHiddenObjects[j]))
					{
						hidden.Add(mHiddenObjects[j]);
					}
				}
			}
		}
		return hidden;
	}
}
