using System.Collections.Generic;

using UnityEngine;

/// <summary>
/// Title badge sprites by the keywords of StaticData.badgeList, from Resources/Badge. Each is
/// loaded once and kept.
/// </summary>
public class BadgeManager
{
    public static BadgeManager instance;

    Dictionary<string, Sprite> loadedSprites = new Dictionary<string, Sprite>();

    public void Init()
    {
        instance = this;
    }

    public Sprite LoadSprite(string keyword)
    {
        if (!loadedSprites.ContainsKey(keyword))
        {
            loadedSprites[keyword] = Resources.Load<Sprite>("Badge/" + keyword);
        }
        return loadedSprites[keyword];
    }
}
