/*
 * One entry in the rarity row. It shows the base item's icon at the card's rarity and sets
 * selectedRarity in the shared context when clicked. Each Update reloads the icon asynchronously
 * if the context changed since the card's previous Update, and highlights the border while this
 * rarity is selected.
 */
using MisaTix.Library.Items;

using System.Collections;

using UnityEngine;

public class ItemDetailsRarityCard : MonoBehaviour
{
    public UITexture icon;
    public UISprite borderSprite;
    public UILabel label;
    public Color normalBorderColor;
    public Color selectedBorderColor;
    public string resourcePath = "items";

    public ItemDetailsContext dialogContext { get; set; }

    ItemRarity _rarity;
    public ItemRarity rarity {
        get { return _rarity; }
        set {
            _rarity = value;
            // The name is the numeric rarity, a hyphen, then the enum name.
            name = string.Format("{0}-{1}", (int)_rarity, _rarity);
            label.text = _rarity.Name();
        }
    }

    void OnClick() {
        dialogContext.selectedRarity = rarity;
    }

    int _lastIconRefreshFrame = 0;

    IEnumerator LoadItemTextureAsync() {
        // The icon comes from the base item rebuilt at this rarity and rank 1, so a base item must
        // be set.
        var fullIconPath = string.Format("{0}/{1}", resourcePath, dialogContext.GetBaseItemIconAtRarity(rarity));
        var request = Resources.LoadAsync(fullIconPath);

        yield return request;

        // If the asset is missing or not a Texture2D, the icon is cleared to null.
        icon.mainTexture = request.asset as Texture2D;
    }

    void Update() {
        if (dialogContext != null) {
            // Reloads whenever the context changed in or after the frame of this card's previous
            // Update; the frame is then recorded regardless.
            if (_lastIconRefreshFrame <= dialogContext.lastUpdateFrame) {
                StopCoroutine(LoadItemTextureAsync());
                StartCoroutine(LoadItemTextureAsync());
            }

            _lastIconRefreshFrame = Time.frameCount;
            borderSprite.color = dialogContext.selectedRarity != rarity ? normalBorderColor : selectedBorderColor;
        }
    }

    void OnDisable() {
        icon.mainTexture = null;
        // Resetting to 0 makes the first Update after re-enabling reload the icon, since any
        // recorded update frame is at least 0.
        _lastIconRefreshFrame = 0;
    }
}
