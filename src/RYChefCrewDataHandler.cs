using Newtonsoft.Json;
using UnityEngine;
using ZaldaLia.ClanSystem;

/// <summary>
/// Keeps the player's crew (clan) data for ClanManager in the user details (RYUserConfigManager's crew data).
/// </summary>
public class RYChefCrewDataHandler : IClanDataHandler
{
	public void Save(ClanSaveData inData)
	{
		RYUserConfigManager.SharedInstance().SaveCrewData(JsonConvert.SerializeObject(inData));
	}

	public ClanSaveData Load()
	{
		ClanSaveData retVal = null;
		string json = RYUserConfigManager.SharedInstance().GetSavedCrewData();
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
