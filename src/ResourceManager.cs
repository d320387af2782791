/*
 * Caches assets loaded from Resources by path, with one dictionary each for GameObject, Sprite,
 * Texture, TextAsset and Material. Each Get method returns the cached entry when the path is a
 * key, and otherwise calls the matching Load method. Each Load method calls Resources.Load and
 * overwrites the cache entry for that path. Instance builds the single manager on first use.
 */
using System.Collections.Generic;
using UnityEngine;

public class ResourceManager
{
    private static ResourceManager instance;
    private Dictionary<string, GameObject> objectDic;
    private Dictionary<string, Sprite> spriteDic;
    private Dictionary<string, Texture> textureDic;
    private Dictionary<string, TextAsset> textAssetDic;
    private Dictionary<string, Material> materialDic;

    public static ResourceManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new ResourceManager();
            }

            return instance;
        }
    }

    private ResourceManager()
    {
        objectDic = new Dictionary<string, GameObject>();
        spriteDic = new Dictionary<string, Sprite>();
        textureDic = new Dictionary<string, Texture>();
        textAssetDic = new Dictionary<string, TextAsset>();
        materialDic = new Dictionary<string, Material>();
    }

    /// <summary>
    /// Keys are exact path strings, so two spellings of the same asset path get separate entries.
    /// </summary>
    public GameObject GetObject(string dir)
    {
        if (objectDic.ContainsKey(dir))
        {
            return objectDic[dir];
        }

        return LoadGameObject(dir);
    }

    public GameObject LoadGameObject(string dir)
    {
        GameObject go = Resources.Load<GameObject>(dir);
        // A failed load (Resources.Load returns null) is still stored, so later GetObject calls
        // return null from the cache without retrying; calling LoadGameObject directly loads
        // again.
        objectDic[dir] = go;
        return go;
    }

    public Sprite GetSprite(string dir)
    {
        if (spriteDic.ContainsKey(dir))
        {
            return spriteDic[dir];
        }

        return LoadSprite(dir);
    }

    public Sprite LoadSprite(string dir)
    {
        // Sprites follow the same rule: a null result is cached under its path.
        Sprite sprite = Resources.Load<Sprite>(dir);
        spriteDic[dir] = sprite;
        return sprite;
    }

    public Texture GetTexture(string dir)
    {
        if (textureDic.ContainsKey(dir))
        {
            return textureDic[dir];
        }

        return LoadTexture(dir);
    }

    public Texture LoadTexture(string dir)
    {
        // A missing texture is cached as null, just like the other types.
        Texture texture = Resources.Load<Texture>(dir);
        textureDic[dir] = texture;
        return texture;
    }

    public TextAsset GetTextAsset(string dir)
    {
        if (textAssetDic.ContainsKey(dir))
        {
            return textAssetDic[dir];
        }

        return LoadTextAsset(dir);
    }

    public TextAsset LoadTextAsset(string dir)
    {
        // Text assets are cached the same way; calling LoadTextAsset again reloads and replaces
        // the entry.
        TextAsset textAsset = Resources.Load<TextAsset>(dir);
        textAssetDic[dir] = textAsset;
        return textAsset;
    }

    public Material GetMaterial(string dir)
    {
        if (materialDic.ContainsKey(dir))
        {
            return materialDic[dir];
        }

        return LoadMaterial(dir);
    }

    public Material LoadMaterial(string dir)
    {
        // Materials follow the same cache-and-overwrite rule as the other asset types.
        Material material = Resources.Load<Material>(dir);
        materialDic[dir] = material;
        return material;
    }
}
