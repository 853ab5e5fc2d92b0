using System;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.EventSystems;
using System.IO;


public class RYBOT
{
	private bool aiRunning = false;
	public bool BOT_PLAYING {
		get { return aiRunning; }
	}

	private static RYBOT m_bot = null;
	private static RYbotSettings m_settings;

	private int m_match3 = 0;
	private int m_match6 = 0;
	private int m_match10 = 0;
	private int m_match15 = 0;

	IngredientDet[] ingdetails = new IngredientDet[5];

	private class IngredientDet
	{
		public int[] matchLength = new int[20];
		public IngredientDet()
		{
			for(int i = 0;i < matchLength.Length;i++)
			{
				matchLength[i] = 0;
			}
		}

		public void clear()
		{
			for(int i = 0;i < matchLength.Length;i++)
			{
				matchLength[i] = 0;
			}
		}

		public string getMatchDetails()
		{
			string str = string.Empty;
			for(int i = 3; i < 16; i++)
			{
				str += matchLength[i].ToString();
				str += ",";
			}

			int count = 0;
			for(int i = 16; i < matchLength.Length; i++)
			{
				count += matchLength[i];
			}

			str += count.ToString();


			return str;
		}
	}

	private RYBOT()
	{
		for (int i = 0; i < 5; i++)
		{
			ingdetails[i] = new IngredientDet();
		}
	}

	public static RYBOT SharedInstance()
	{        
		if (m_bot == null)
		{
			m_bot = new RYBOT();
			GameObject go = new GameObject("BOT_SETTINGS");
			go.AddComponent<RYbotSettings> ();
			m_settings = go.GetComponent<RYbotSettings> ();
		}

		return m_bot;
	}

	public void clearData()
	{
		m_match3 = 0;
		m_match6 = 0;
		m_match10 = 0;
		m_match15 = 0;

		for (int i  = 0; i  < ingdetails.Length; i++)
		{
			if(ingdetails[i] != null)
			{
				ingdetails[i].clear();
			}
		}
	}

	public void matchSuccessful(List<RYCell> match)
	{
		int matchCount = match != null ? match.Count : 0;

		if(matchCount > 2)
		{
			switch(matchCount)
			{
			case 3:
			case 4:
			case 5:
				m_match3++;
				break;
			case 6:
			case 7:
			case 8:
			case 9:
				m_match6++;
				break;
			case 10:
			case 11:
			case 12:
			case 13:
			case 14:
				m_match10++;
				break;
			case 15:
				m_match15++;
				break;
			}

			try
			{
				ingdetails[(int)(match[0].CELL_INDEX) - 1].matchLength[matchCount]++;
			}
			catch
			{
			}
		}
	}

	private static FileStream m_fileStream;
	public void writeHitPointsInFile(int level, double hitpoint, bool isCompleted)
	{
		string fileName = Application.persistentDataPath + "/hitPoints.txt";
		if(File.Exists(fileName))
		{
			m_fileStream = new FileStream(@fileName, FileMode.Append, FileAccess.Write);
			StreamWriter writter = new StreamWriter(m_fileStream);
			string isCompletedStr = isCompleted ? "Level Completed" : "Level Failed";
			writter.WriteLine(level.ToString() + "," + hitpoint.ToString() + "," + isCompletedStr);
			writter.Close();
			m_fileStream.Close();
		}
		else
		{
			m_fileStream = new FileStream(@fileName, FileMode.Create, FileAccess.Write);
			StreamWriter writter = new StreamWriter(m_fileStream);
			string isCompletedStr = isCompleted ? "Level Completed" : "Level Failed";
			writter.WriteLine(level.ToString() + "," + hitpoint.ToString() + "," + isCompletedStr);
			writter.Close();
			m_fileStream.Close();
		}
	}

	public void writeLog(bool levelComplete)
	{
		#if UNITY_EDITOR || UNITY_ANDROID || UNITY_IOS

		string headerStr = "level,moves_made,level_completed,hitpoints,strawberry3,strawberry4,strawberry5" +
			",strawberry6,strawberry7,strawberry8,strawberry9,strawberry10,strawberry11,strawberry12,strawberry13,strawberry14,strawberry15,strawberry15&more,meat3,meat4,meat5,meat6,meat7,meat8,meat9,meat10" +
			",meat11,meat12,meat13,meat14,meat15,meat15&more,bracolli3,bracolli4,bracolli5,bracolli6,bracolli7,bracolli8,bracolli9,bracolli10,bracolli11,bracolli12,bracolli13,bracolli14,bracolli15" +
			",bracolli15&more,cheese3,cheese4,cheese5,cheese6,cheese7,cheese8,cheese9,cheese10,cheese11,cheese12,cheese13,cheese14,cheese15,cheese15&more,spice3,spice4,spice5,spice6,spice7" +
			",spice8,spice9,spice10,spice11,spice12,spice13,spice14,spice15,spice15&more";
		string valueStr = RYGamePlayer.SharedInstance ().CURRENT_LEVEL.ToString () + "," + 
			RYGamePlayer.SharedInstance ().TOTAL_MOVES_MADE.ToString () + "," + 
			levelComplete.ToString () + "," + RYGamePlayer.SharedInstance ().HITPOINTS_ACHIEVED.ToString () + ",";

		for (int i = 0; i < 5; i++)
		{
			valueStr += ingdetails[i].getMatchDetails() + ",";
		}

		string fileName = Application.persistentDataPath + "/bot.txt";
		if(File.Exists(fileName))
		{
		}
		else
		{

			m_fileStream = new FileStream(@fileName, FileMode.Create, FileAccess.Write);
			StreamWriter writter = new StreamWriter(m_fileStream);
			writter.WriteLine(headerStr);
			writter.Close();
			m_fileStream.Close();
		}

		FileStream fs = new FileStream(@fileName, FileMode.Append, FileAccess.Write);
		StreamWriter writtterLine = new StreamWriter(fs);
		writtterLine.WriteLine(valueStr);
		writtterLine.Close();
		fs.Close();

		#endif
	}

	public List<List<RYCell>> getAllPossibleMatches(Remy.IngredientsType type)
	{
		RYGridManager m_grid = GameSceneManager.SharedInstance ().mGridManager;
		List<bool> bools = new List<bool>();
		RYCell[,] cells = m_grid.CELL_HOLDER;
		int m_rows = m_grid.TOTAL_ROWS;
		int m_cols = m_grid.TOTAL_COLUMNS;
		for(int a = 0; a < m_rows; a++)
		{
			for(int b = 0; b < m_cols; b++)
			{
				if(cells[a, b].CELL_TYPE == Remy.CellTypes.eNormal)
				{
					if(cells[a, b].CELL_INDEX == type)
					{
						bools.Add(true);
					}
					else
					{
						bools.Add(false);
					}
				}
				else
				{
					bools.Add(false);
				}
			}
		}

		List<object> matches = FloodFillingAlgo.allPossibleMatches(m_rows, m_cols, bools);

		List<List<RYCell>> stabMatches = new List<List<RYCell>>();
		for ( int idxM = 0; idxM < matches.Count; ++idxM )
		{
			List<int> curMatchIds = matches[ idxM ] as List<int>;
			List<RYCell> curMatch = new List<RYCell>();
			for ( int idx = 0; idx < curMatchIds.Count; ++idx )
			{
				curMatch.Add( cells[ getRowIndexById( curMatchIds[idx], m_cols ), getColumnIndexById( curMatchIds[idx], m_cols ) ]);
			}
			if(curMatch.Count > 2)
			{
				bool contain = true;

				for(int i = 0; i < stabMatches.Count; i++)
				{
					List<RYCell> nxt = stabMatches[i];
					for(int j = 0; j < nxt.Count; j++)
					{
						if(!curMatch.Contains(nxt[j]))
						{
							contain = false;
							i = stabMatches.Count;
							break;
						}
					}
				}

				if(!contain || stabMatches.Count == 0)
				{
					stabMatches.Add(curMatch);
				}
			}
		}
	
		return stabMatches;
	}

	public List<List<RYCell>> getAllPossibleIsLands(Remy.IngredientsType type)
	{
		RYGridManager m_grid = GameSceneManager.SharedInstance ().mGridManager;
		List<bool> bools = new List<bool>();
		RYCell[,] cells = m_grid.CELL_HOLDER;
		int m_rows = m_grid.TOTAL_ROWS;
		int m_cols = m_grid.TOTAL_COLUMNS;
		for(int a = 0; a < m_rows; a++)
		{
			for(int b = 0; b < m_cols; b++)
			{
				if(cells[a, b].CELL_TYPE == Remy.CellTypes.eNormal)
				{
					if(cells[a, b].CELL_INDEX == type)
					{
						bools.Add(true);
					}
					else
					{
						bools.Add(false);
					}
				}
				else
				{
					bools.Add(false);
				}
			}
		}

		List<object> matches = IsLandAlgo.allPossibleMatches(m_rows, m_cols, bools);

		List<List<RYCell>> stabMatches = new List<List<RYCell>>();
		for ( int idxM = 0; idxM < matches.Count; ++idxM )
		{
			List<int> curMatchIds = matches[ idxM ] as List<int>;
			List<RYCell> curMatch = new List<RYCell>();
			for ( int idx = 0; idx < curMatchIds.Count; ++idx )
			{
				curMatch.Add( cells[ getRowIndexById( curMatchIds[idx], m_cols ), getColumnIndexById( curMatchIds[idx], m_cols ) ]);
			}

			if(curMatch.Count <= 3)
			{
				stabMatches.Add(curMatch);
			}
		}

		return stabMatches;
	}

	private int getRowIndexById(int id, int col)
	{
		return (((int)(id)) / col);
	}
	private int getColumnIndexById(int id, int col)
	{
		return ((int)(id) % col);
	}

	private int totalCollectibleInTheMatch(List<RYCell> match, Remy.Collectibles type)
	{
		RYGridManager m_grid = GameSceneManager.SharedInstance ().mGridManager;
		int count = 0;
		for(int i = 0; i < match.Count; i++)
		{
			Remy.Collectibles tempCollect = m_grid.getCollectibleInTheCell(match[i]);
			if(tempCollect == type)
			{
				count++;
			}
		}

		return count;
	}

	private int totalStarsAdjcentToTheMatch(List<RYCell> match, Remy.IngredientsType type)
	{
		RYGridManager m_grid = GameSceneManager.SharedInstance ().mGridManager;

		int totalStars = 0;

		List<RYCell> adjcentCells = new List<RYCell>();

		for(int i = 0; i < match.Count; i++)
		{
			List<RYCell> adjCells = m_grid.getAdjacentCells(match[i]);

			if(adjCells != null)
			{
				for(int j = 0; j < adjCells.Count; j++)
				{
					if(!(adjcentCells.Contains(adjCells[j])) && !(match.Contains(adjCells[j])))
					{
						adjcentCells.Add(adjCells[j]);
					}
				}
			}
		}

		for(int i = 0; i < adjcentCells.Count; i++)
		{
			if(adjcentCells[i].CELL_INDEX == type)
			{
				totalStars++;
			}
		}

		return totalStars;
	}

	public RYbotSettings getSetting()
	{
		return m_settings;
	}

	public void newPlay()
	{
		aiRunning = true;

		List<RYCell> finalMatch = null;
		List<List<RYCell>> fruitMatches = getAllPossibleMatches(Remy.IngredientsType.eFruits);
		List<List<RYCell>> vegeMatches = getAllPossibleMatches(Remy.IngredientsType.eVeggies);
		List<List<RYCell>> dairyMatches = getAllPossibleMatches(Remy.IngredientsType.eMilkProducts);
		List<List<RYCell>> meatMatches = getAllPossibleMatches(Remy.IngredientsType.eMeat);
		List<List<RYCell>> spiceMatches = getAllPossibleMatches (Remy.IngredientsType.eSpices);
		int[] maxValues = new int[]{ -1, 0, 0, 0, 0, 0 };

		int maxCount = 0;
		for(int i = 0;i < fruitMatches.Count;i++)
		{
			List<RYCell> tempList = fruitMatches[i];
			if(tempList.Count > maxCount)
			{
				maxCount = tempList.Count;
			}
		}

		maxValues[(int)Remy.IngredientsType.eFruits] = maxCount;

		maxCount = 0;
		for(int i = 0;i < vegeMatches.Count;i++)
		{
			List<RYCell> tempList = vegeMatches[i];
			if(tempList.Count > maxCount)
			{
				maxCount = tempList.Count;
			}
		}

		maxValues[(int)Remy.IngredientsType.eVeggies] = maxCount;

		maxCount = 0;
		for(int i = 0;i < meatMatches.Count;i++)
		{
			List<RYCell> tempList = meatMatches[i];
			if(tempList.Count > maxCount)
			{
				maxCount = tempList.Count;
			}
		}

		maxValues[(int)Remy.IngredientsType.eMeat] = maxCount;

		maxCount = 0;
		for(int i = 0;i < dairyMatches.Count;i++)
		{
			List<RYCell> tempList = dairyMatches[i];
			if(tempList.Count > maxCount)
			{
				maxCount = tempList.Count;
			}
		}

		maxValues[(int)Remy.IngredientsType.eMilkProducts] = maxCount;

		maxCount = 0;
		for(int i = 0;i < spiceMatches.Count;i++)
		{
			List<RYCell> tempList = spiceMatches[i];
			if(tempList.Count > maxCount)
			{
				maxCount = tempList.Count;
			}
		}
		maxValues[(int)Remy.IngredientsType.eSpices] = maxCount;

		List<GoalDetail> goals = RYGamePlayer.SharedInstance ().GOAL_DETAILS;

		Remy.IngredientsType ingrType = Remy.IngredientsType.eNone;
		Remy.Collectibles collectType = Remy.Collectibles.eNone;
		Remy.IngredientsType adjacentIngredientType = Remy.IngredientsType.eNone;

		List<Remy.IngredientsType> ingrList = new List<Remy.IngredientsType>{ Remy.IngredientsType.eFruits, 
			Remy.IngredientsType.eVeggies, Remy.IngredientsType.eSpices, 
			Remy.IngredientsType.eMilkProducts, Remy.IngredientsType.eMeat };

		int max = -1;
		for(int i = 0;i < goals.Count;i++)
		{
			if(goals[i].GOAL_TYPE == Remy.GoalType.eIngredients && goals[i].COUNT > 0 && !ingrList.Contains((Remy.IngredientsType)goals[i].SubType))
			{
				adjacentIngredientType = (Remy.IngredientsType)goals[i].SubType;
				break;
			}
		}

		if(adjacentIngredientType != Remy.IngredientsType.eNone)
		{
			List<List<RYCell>> m_merged = new List<List<RYCell>>();
			m_merged.AddRange (fruitMatches);
			m_merged.AddRange (vegeMatches);
			m_merged.AddRange (dairyMatches);
			m_merged.AddRange (spiceMatches);
			m_merged.AddRange (meatMatches);

			int maxAdjacent = 0;
			for(int i = 0; i < m_merged.Count; i++)
			{
				int count = totalStarsAdjcentToTheMatch (m_merged [i], adjacentIngredientType);
				if(count > maxAdjacent)
				{
					finalMatch = m_merged[i];
					maxAdjacent = count;
				}
			}
		}


		if(finalMatch == null)
		{
			for(int i = 0;i < goals.Count;i++)
			{
				if(goals[i].GOAL_TYPE == Remy.GoalType.eCollectible && goals[i].COUNT > 0)
				{
					collectType = (Remy.Collectibles)goals[i].SubType;
					break;
				}
			}

			if(collectType != Remy.Collectibles.eNone)
			{
				List<List<RYCell>> m_merged = new List<List<RYCell>>();
				m_merged.AddRange (fruitMatches);
				m_merged.AddRange (vegeMatches);
				m_merged.AddRange (dairyMatches);
				m_merged.AddRange (spiceMatches);
				m_merged.AddRange (meatMatches);

				int maxCollects = 0;
				for(int i = 0; i < m_merged.Count; i++)
				{
					int count = totalCollectibleInTheMatch (m_merged [i], collectType);
					if(count > maxCollects)
					{
						finalMatch = m_merged[i];
						maxCollects = count;
					}
				}
			}
		}

		if(finalMatch == null)
		{
			for(int i = 0;i < goals.Count;i++)
			{
				if(goals[i].GOAL_TYPE == Remy.GoalType.eIngredients && ingrList.Contains((Remy.IngredientsType)goals[i].SubType) && goals[i].COUNT > 0)
				{
					Remy.IngredientsType tempIngr = (Remy.IngredientsType)goals[i].SubType;

					if(maxValues[(int)tempIngr] > max)
					{
						max = maxValues[(int)tempIngr];
						ingrType = tempIngr;
					}
				}
			}
		}

		if(ingrType != Remy.IngredientsType.eNone)
		{
			List<List<RYCell>> propriataeMatch = null;
			switch(ingrType)
			{


			case Remy.IngredientsType.eFruits:
				propriataeMatch = fruitMatches;
				break;
			case Remy.IngredientsType.eMeat:
				propriataeMatch = meatMatches;
				break;
			case Remy.IngredientsType.eMilkProducts:
				propriataeMatch = dairyMatches;
				break;
			case Remy.IngredientsType.eSpices:
				propriataeMatch = spiceMatches;
				break;
			case Remy.IngredientsType.eVeggies:
				propriataeMatch = vegeMatches;
				break;
			default:
				propriataeMatch = null;
				break;
			}
				
			if(propriataeMatch != null)
			{
				for(int i = 0; i < propriataeMatch.Count; i++)
				{
					List<RYCell> cellList = propriataeMatch[i];
					if(cellList.Count == maxValues[(int)ingrType])
					{
						finalMatch = cellList;
						break;
					}
				}
			}
		}

		if(finalMatch == null)
		{
			float maxScore = -1;
			List<RYCell> currMatch = null;
			List<List<RYCell>> mergedMatches = new List<List<RYCell>>();
			mergedMatches.AddRange (fruitMatches);
			mergedMatches.AddRange (vegeMatches);
			mergedMatches.AddRange (dairyMatches);
			mergedMatches.AddRange (spiceMatches);
			mergedMatches.AddRange (meatMatches);
			for(int i = 0; i < mergedMatches.Count; i++)
			{
				List<RYCell> currMatches = mergedMatches[i];
				float score = getScoreForTheMatch(currMatches);

				if(score > maxScore)
				{
					currMatch = currMatches;
					maxScore = score;
				}
			}

			if(currMatch != null)
			{
				finalMatch = currMatch;
			}
		}

		if(finalMatch != null && finalMatch.Count > 0)
		{
			makeTheMatch(finalMatch);
		}
		else
		{
			aiRunning = false;
		}
	}

	private float getScoreForTheMatch(List<RYCell> match)
	{
		RYChefAnimation chef = null;
		if(match != null && match.Count > 0)
		{
			chef = GameSceneManager.SharedInstance ().mChefController.GetChefObjectFronIngredient (match [0].CELL_INDEX);
		}

		float tempValue = 0.0f;
		float hitpoint = chef != null ? chef.CHEF_HIT_POINT: 50.0f;
		int matchLength = match == null ? 0 : match.Count;
		float comboScore = RYConfigManager.SharedInstance ().getComboMultipliers (matchLength);
		tempValue = hitpoint * matchLength * comboScore;
		return tempValue;
	}

	private void makeTheMatch(List<RYCell> match)
	{
		RYGridManager m_grid = GameSceneManager.SharedInstance ().mGridManager;
		if((match[0].CELL_BOOSTER & (int)RYBoosterType.eBoosterType_Stripe) != 0)
		{
			match.Reverse();
		}

		if(match != null && match.Count > 2)
		{
			m_grid.pointerDownOn(match[0]);

			for(int i = 0; i < match.Count; i++)
			{
				m_grid.pointerEnteredOn(match[i]);
			}

			m_grid.pointerUpOn(match[match.Count -1]);
			aiRunning = false;
		}
		else
		{
			aiRunning = false;
		}
	}

	public void Play()
	{
		newPlay ();
	}
}
