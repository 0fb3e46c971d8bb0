// Stand-in for NGUI: UITexture, a widget showing a whole texture.
using UnityEngine;

public class UITexture : UIWidget
{
    [SerializeField] Texture mTexture;

    public Texture mainTexture
    {
        get { return mTexture; }
        set
        {
            if (mTexture == value) return;
            mTexture = value;
            MarkAsChanged();
        }
    }

    /// <summary>Sizes the widget to the texture, then snaps it to whole pixels.</summary>
    public override void MakePixelPerfect()
    {
        if (mTexture != null)
        {
            width = mTexture.width;
            height = mTexture.height;
        }
        base.MakePixelPerfect();
    }
}
