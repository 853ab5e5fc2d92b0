using System;
using System.Collections.Generic;
using Remy;

/// <summary>
/// One task of a chef journal day: what to do, how many times, and the chef, level or recipes it names.
/// </summary>
public class TaskDetail
{
	#region PROPERTIES

	public bool IS_NEW_JOURNAL_TASK { get; private set; }
	public JournalTaskType TASK_TYPE { get; private set; }
	public string DESCRIPTION_KEY { get; private set; }
	public int COUNT { get; set; }
	public bool IS_COMPLETE { get; set; }
	public int CHEF_ID { get; private set; }
	public int EVOLVE_LEVEL { get; private set; }
	public int UPGRADE_LEVEL { get; private set; }
	public int LEVEL_NUMBER { get; private set; }
	public List<int> RECIPE_ID { get; private set; }

	#endregion

	#region CONSTRUCTORS

	public TaskDetail(bool inIsNew, JournalTaskType inType, string inDescription, int inCount)
	{
		IS_NEW_JOURNAL_TASK = inIsNew;
		TASK_TYPE = inType;
		DESCRIPTION_KEY = inDescription;
		COUNT = inCount;
		RECIPE_ID = new List<int>();
	}

	/// <summary>
	/// inValue is the chef id of a discover-chef task, the level number of the others.
	/// </summary>
	public TaskDetail(bool inIsNew, JournalTaskType inType, string inDescription, int inCount, int inValue) : this(inIsNew, inType, inDescription, inCount)
	{
		if (inType == JournalTaskType.eDiscoverChefs)
		{
			CHEF_ID = inValue;
		}
		else
		{
			LEVEL_NUMBER = inValue;
		}
	}

	public TaskDetail(bool inIsNew, JournalTaskType inType, string inDescription, int inCount, int inChefId, int inEvolveLevel, int inUpgradeLevel) : this(inIsNew, inType, inDescription, inCount)
	{
		CHEF_ID = inChefId;
		EVOLVE_LEVEL = inEvolveLevel;
		UPGRADE_LEVEL = inUpgradeLevel;
	}

	/// <summary>
	/// inRecipeIds: the recipe ids, separated by commas.
	/// </summary>
	public TaskDetail(bool inIsNew, JournalTaskType inType, string inDescription, int inCount, string inRecipeIds) : this(inIsNew, inType, inDescription, inCount)
	{
		if (!string.IsNullOrEmpty(inRecipeIds))
		{
			foreach (string id in inRecipeIds.Split(new char[] { ',', ' ', ';' }, StringSplitOptions.RemoveEmptyEntries))
			{
				int recipe;
				if (int.TryParse(id, out recipe))
				{
					RECIPE_ID.Add(recipe);
				}
			}
		}
	}

	#endregion
}
