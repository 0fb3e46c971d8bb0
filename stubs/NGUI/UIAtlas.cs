// Stand-in for NGUI: UIAtlas, a material plus the list of sprites cut from its texture.
using System.Collections.Generic;
using UnityEngine;

public class UIAtlas : MonoBehaviour
{
    [SerializeField] Material material;
    [SerializeField] List<UISpriteData> mSprites = new List<UISpriteData>();

    public Material spriteMaterial
    {
        get { return material; }
        set { material = value; }
    }

    public List<UISpriteData> spriteList
    {
        get { return mSprites; }
        set { mSprites = value ?? new List<UISpriteData>(); }
    }

    /// <summary>The sprite with this name, or null when the atlas has none.</summary>
    public UISpriteData GetSprite(string name)
    {
        if (string.IsNullOrEmpty(name)) return null;
        for (int i = 0; i < mSprites.Count; ++i)
            if (mSprites[i] != null && mSprites[i].name == name) return mSprites[i];
        return null;
    }
}
