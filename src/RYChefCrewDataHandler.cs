using Newtonsoft.Json;
using UnityEngine;
using ZaldaLia.ClanSystem;

/// <summary>
/// Keeps the player's crew (clan) data in a file under the persistent data path for ClanManager.
/// </summary>
public class RYChefCrewDataHandler : IClanDataHandler
{
	private const string kFileName = "chef_crew_data";

	public void Save(ClanSaveData inData)
	{
		string json = JsonConvert.SerializeObject(inData);
		RYUtilities.SaveToFile(kFileName, RYUtilities.GetUTF8EncodedBytes(json), Application.persistentDataPath, true);
	}

	public ClanSaveData Load()
	{
		ClanSaveData retVal = null;
		string json = RYUtilities.LoadFromFile(kFileName);
		if (!string.IsNullOrEmpty(json))
		{
			try
			{
				retVal = JsonConvert.DeserializeObject<ClanSaveData>(json);
			}
			catch (JsonException e)
			{
				Debug.LogError("RYChefCrewDataHandler: " + e.Message);
			}
		}
		return retVal;
	}
}
