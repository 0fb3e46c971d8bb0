// Stand-in for NGUI: UISprite, a widget showing one named sprite of an atlas.
using UnityEngine;

public class UISprite : UIWidget
{
    [SerializeField] UIAtlas mAtlas;
    [SerializeField] string mSpriteName;

    public string spriteName
    {
        get { return mSpriteName; }
        set
        {
            if (mSpriteName == value) return;
            mSpriteName = value;
            MarkAsChanged();
        }
    }

    public UISpriteData GetAtlasSprite()
    {
        return mAtlas != null ? mAtlas.GetSprite(mSpriteName) : null;
    }

    /// <summary>Sizes the widget to the sprite including its padding, then snaps it to whole pixels.</summary>
    public override void MakePixelPerfect()
    {
        UISpriteData sp = GetAtlasSprite();
        if (sp != null)
        {
            width = sp.width + sp.paddingLeft + sp.paddingRight;
            height = sp.height + sp.paddingTop + sp.paddingBottom;
        }
        base.MakePixelPerfect();
    }
}
