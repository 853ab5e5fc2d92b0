/*
 * Looks up per-appliance configuration from the dictionary that RYConfigManager exposes as
 * ApplianceDetails. That dictionary is keyed by the appliance id as a string, and each value holds
 * a nested map of fields. The single shared instance captures the dictionary reference when it is
 * first built, and UpdateApplianceConfig re-reads it. GetApplianceDataFromParam turns an enum into
 * a field name and returns the raw value. GetApplianceItems reads one of three object lists and
 * converts each entry to an int.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
public class RYApplianceDetailManager
{
	/// <summary>
	/// Created on the first SharedInstance call and reused for the rest of the run.
	/// </summary>
	static RYApplianceDetailManager mGlobalRef;
	/// <summary>
	/// Outer keys are appliance ids written in decimal, so id 12 is stored under "12". Each value
	/// is read as a Dictionary&lt;string,object&gt; of appliance fields.
	/// </summary>
	Dictionary<string,object> mApplianceDetails;
	/// <summary>
	/// The constructor is private, so instances only come from SharedInstance. The reference taken
	/// here stays in use until UpdateApplianceConfig replaces it.
	/// </summary>
	RYApplianceDetailManager ()
	{
		mApplianceDetails = RYConfigManager.SharedInstance ().ApplianceDetails;
	}
	public static RYApplianceDetailManager SharedInstance ()
	{
		if (mGlobalRef == null) {
			mGlobalRef = new RYApplianceDetailManager ();
		} 
		return mGlobalRef;
	}

	/// <summary>
	/// Any enum value without a case here leaves the result as null.
	/// </summary>
	string GetKeyFromParam (Remy.ApplianceParam inParam)
	{
		string retVal = null;
		switch (inParam) {
		case Remy.ApplianceParam.eApplianceId:
			retVal = "appliance_id";
			break;		
		case Remy.ApplianceParam.eApplianceBaseId:
			retVal = "appliance_base_id";
			break;		
		case Remy.ApplianceParam.eApplianceTopId:
			retVal = "appliance_top_id";
			break;		
		case Remy.ApplianceParam.eApplianceCenterId:
			retVal = "appliance_center_id";
			break;		
		case Remy.ApplianceParam.eApplianceLeftItems:
			retVal = "left_objects";
			break;		
		case Remy.ApplianceParam.eApplianceRightItems:
			retVal = "right_objects";
			break;		
		case Remy.ApplianceParam.eApplianceAllObjects:
			retVal = "appliance_objects";
			break;
		}
		return retVal;
	}
	/// <summary>
	/// Returns null when the details are missing, the id is absent, or the appliance has no such
	/// field. Values come back uncast, so callers convert them themselves.
	/// </summary>
	public object GetApplianceDataFromParam (int inID, Remy.ApplianceParam inParam)
	{
		object retVal = null;
		string key = GetKeyFromParam (inParam);
		Dictionary<string,object> applianceDict = null;
		string strKey = inID.ToString ();
		if (!RYUtilities.isGameObjectNull (mApplianceDetails)) {
			if (mApplianceDetails.ContainsKey (strKey)) {
				applianceDict = mApplianceDetails [strKey] as Dictionary<string, object>;
				if (applianceDict.ContainsKey (key)) {
					retVal = applianceDict [key];
				} 
			} 
		}
		return retVal;
	}

	/// <summary>
	/// Always returns a list and never null. The list is empty when the id, the appliance entry or
	/// the chosen list is missing.
	/// </summary>
	public List<int> GetApplianceItems (int inId, Remy.ApplianceItemType inType)
	{
		List<int> retVal = new List<int> ();
		string strKey = inId.ToString ();
		if (!RYUtilities.isGameObjectNull (mApplianceDetails)) {

			if (mApplianceDetails.ContainsKey (strKey)) {
				Dictionary<string,object> applianceDict = null;
				List<object> itemList = null;
				applianceDict = mApplianceDetails [strKey] as Dictionary<string, object>;
				switch (inType) {
				case Remy.ApplianceItemType.eLeftItems:
					// These field names match the ones used by GetKeyFromParam, so both lookups
					// read the same data.
					itemList = (applianceDict != null) && applianceDict.ContainsKey ("left_objects") ? applianceDict ["left_objects"] as List<object> : null;
					break;
				case Remy.ApplianceItemType.eRightItems:
					itemList = (applianceDict != null) && applianceDict.ContainsKey ("right_objects") ? applianceDict ["right_objects"] as List<object> : null;
					break;
				case Remy.ApplianceItemType.eAllItems:
					itemList = (applianceDict != null) && applianceDict.ContainsKey ("appliance_objects") ? applianceDict ["appliance_objects"] as List<object> : null;
					break;
				} 
				if (itemList != null) {
					itemList.ForEach (x => { 
						// Each entry goes through a 16-bit conversion before widening to int. A
						// stored 42 becomes 42, but a value above 32767 throws OverflowException.
						int elem = Convert.ToInt16 (x);
						retVal.Add (elem);
					} 
					); 
				}
			}
		}
		return retVal;
	}
	/// <summary>
	/// Call this after the config manager reloads. Later lookups then read the new dictionary
	/// instead of the one captured at construction.
	/// </summary>
	public void UpdateApplianceConfig ()
	{
		mApplianceDetails = RYConfigManager.SharedInstance ().ApplianceDetails;
	}
}
