using System.Collections.Generic;

using UnityEngine;

/// <summary>
/// Emoticon and gift art by keyword: sprites from Resources/Emoticon, effect prefabs from
/// Resources/Emoticon/Prefab. Each is loaded once and kept.
/// </summary>
public class AssetManager
{
    public static AssetManager instance;

    Dictionary<string, Sprite> loadedSprites = new Dictionary<string, Sprite>();
    Dictionary<string, GameObject> loadedPrefabs = new Dictionary<string, GameObject>();

    public void Init()
    {
        instance = this;
    }

    public Sprite LoadSprite(string keyword)
    {
        if (!loadedSprites.ContainsKey(keyword))
        {
            loadedSprites[keyword] = Resources.Load<Sprite>("Emoticon/" + keyword);
        }
        return loadedSprites[keyword];
    }

    public GameObject LoadPrefab(string keywordPrefab)
    {
        if (!loadedPrefabs.ContainsKey(keywordPrefab))
        {
            loadedPrefabs[keywordPrefab] = Resources.Load<GameObject>("Emoticon/Prefab/" + keywordPrefab);
        }
        return loadedPrefabs[keywordPrefab];
    }
}
