using System.Collections.Generic;
using Remy;

/// <summary>
/// One conveyor track of the board: the grid ids of its cells in the order things move along it.
/// </summary>
public class Track
{
	private readonly List<int> mTrackOrder;

	public TrackType TRACK_TYPE { get; private set; }

	public Track(TrackType inTrackType, List<int> inTrackOrder)
	{
		TRACK_TYPE = inTrackType;
		mTrackOrder = inTrackOrder;
	}

	public List<int> GetTrackOrder()
	{
		return new List<int>(mTrackOrder);
	}
}
