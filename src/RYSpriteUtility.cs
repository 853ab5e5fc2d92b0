/*
 * A lazily created singleton that loads sprites from Resources by id and caches them.
 * SharedInstance returns the instance set in Awake or, if none exists, builds a GameObject under
 * the utility manager's controller and adds this component. GetSpriteOfID checks the cache and
 * otherwise loads the sprite and stores whatever comes back.
 */
using System.Collections.Generic;
using UnityEngine;

public class RYSpriteUtility : MonoBehaviour
{
    private static RYSpriteUtility m_GlobalRef = null;

    public enum SpriteIds
    {
        row_booster = 21,
        brown_platform = 31,
        red_platform = 32,
        green_platform = 33,
        pink_platform = 34,
        yellow_platform = 35,
        credit_image = 42,
        lives = 43,
        stars = 44,
        goldbar = 45,
        no_network = 46,
        quit_image = 47
    }

    private Dictionary<int, Sprite> m_spriteDict = new Dictionary<int, Sprite>();

    private void Awake()
    {
        m_GlobalRef = this;
    }

    private Sprite LoadSpriteOfId(int spriteId)
    {
        var tSprite = (Sprite) null;

        // Casting to the enum gives its member name as text, e.g. 43 becomes lives and the path
        // Sprites/lives; an id with no member becomes its digits.
        var spriteName = (SpriteIds) spriteId;

        var spritePath = "Sprites/" + spriteName;

        tSprite = LoadSprite(spritePath);
        // This runs only after a cache miss, so the key is new; a failed load is cached as null
        // and not retried.
        m_spriteDict.Add(spriteId, tSprite);

        return tSprite;
    }

    private Sprite LoadSprite(string path)
    {
        try
        {
            var sprite = Resources.Load<Sprite>(path);
            return sprite;
        }
        catch (System.Exception)
        {
            return null;
        }
    }

    public static RYSpriteUtility SharedInstance()
    {
        if (m_GlobalRef == null)
        {
            var controller = RYUtilityManagerController.GetController();
            var spriteUtilityObject = new GameObject("SpriteUtility");
            spriteUtilityObject.transform.parent = controller.transform;
            m_GlobalRef = spriteUtilityObject.AddComponent<RYSpriteUtility>();
        }

        return m_GlobalRef;
    }

    public Sprite GetSpriteOfID(int spriteId)
    {
        if (m_spriteDict.ContainsKey(spriteId)) return m_spriteDict[spriteId];

        return LoadSpriteOfId(spriteId);
    }

    public Sprite GetSpriteOfID(SpriteIds spriteId)
    {
        if (m_spriteDict.ContainsKey((int) spriteId)) return m_spriteDict[(int) spriteId];

        return LoadSpriteOfId((int) spriteId);
    }

    private void UnloadSpriteOdID(int spriteId)
    {
        if (m_spriteDict.ContainsKey(spriteId))
        {
            Resources.UnloadAsset(m_spriteDict[spriteId]);
            m_spriteDict.Remove(spriteId);
        }
    }
}
