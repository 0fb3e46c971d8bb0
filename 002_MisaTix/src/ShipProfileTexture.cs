using UnityEngine;
using MisaTix.Library.Entities;
using MisaTix.Unity;

/// <summary>
/// The picture of a ship class, loaded from Resources as "{resourcePath}/{texturePrefix}{class value}",
/// for example "profile/entity_ship_3".
/// </summary>
public class ShipProfileTexture : MonoBehaviour
{
    public string resourcePath = "profile";
    public string texturePrefix = "entity_ship_";
    public UITexture profileTexture;

    private ShipClass _loadedClass = ShipClass.None;

    /// <summary>
    /// Loads only when the class differs from the one shown, so calling this every frame is cheap.
    /// </summary>
    public void Show(ShipClass shipClass)
    {
        if (shipClass != _loadedClass || profileTexture.mainTexture == null)
        {
            Unload();
            string fileName = string.Format("{0}/{1}{2}", resourcePath, texturePrefix, (int)shipClass);
            var tex = Resources.Load<Texture2D>(fileName);
            if (tex == null)
            {
                this.LogD("did not load " + fileName);
            }
            profileTexture.mainTexture = tex;
            _loadedClass = shipClass;
        }
        NGUITools.SetActiveSelf(profileTexture.gameObject, true);
    }

    public void Hide()
    {
        NGUITools.SetActiveSelf(profileTexture.gameObject, false);
    }

    public void Unload()
    {
        var tex = profileTexture.mainTexture;
        profileTexture.mainTexture = null;
        _loadedClass = ShipClass.None;
        if (tex != null)
        {
            Resources.UnloadAsset(tex);
        }
    }
}
