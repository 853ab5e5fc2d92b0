/*
 * Holds one chef's card data, with id, name, booster and ingredient type fixed at construction and
 * level and booster range replaceable later through the upgrade method, all exposed through
 * read-only properties.
 */
using UnityEngine;
using Remy;

public class RYChefCard
{

    private int m_chefLevel;
    private string m_chefName;
    private IngredientBoosters m_chefBooster;
    private IngredientsType m_chefIngredient;
    private int m_boosterRange;

    private int m_chefId;

    public RYChefCard(int id, string chefName, int level, IngredientBoosters booster, IngredientsType inType, int boosterRange)
    {
        m_boosterRange = boosterRange;
        m_chefName = chefName;
        m_chefLevel = level;
        m_chefBooster = booster;
        m_chefId = id;
        m_chefIngredient = inType;
    }

    /// <summary>
    /// Replaces only level and booster range, both stored as given with no range check, while the
    /// other four values keep their constructor values.
    /// </summary>
    public void UpdateChefAfterInGameUpgrad(int level, int boosterRange)
    {
        m_boosterRange = boosterRange;
        m_chefLevel = level;
    }


    public string CHEF_NAME
    {
        get { return m_chefName; }
    }

    public int BOOSTER_RANGE
    {
        get { return m_boosterRange; }
    }


    public int CHEF_LEVEL
    {
        get { return m_chefLevel; }
    }


    public int CHEF_ID
    {
        get { return m_chefId; }
    }

    public IngredientBoosters CHEF_BOOSTER
    {
        get { return m_chefBooster; }
    }

    public IngredientsType CHEF_INGREDIENT
    {
        get { return m_chefIngredient; }
    }
}
