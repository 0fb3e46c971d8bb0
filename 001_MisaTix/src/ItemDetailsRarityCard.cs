/*
 * Shows one rarity in the popup's rarity picker, with the base item's icon at that rarity and a
 * highlighted border while it is the context's selected rarity. A click sets the context's
 * selectedRarity. Update reloads the icon asynchronously when the context has changed since the
 * last refresh.
 */
using System;
using System.Collections;
using Spellbook.Unity.SBUI;
using MisaTix.Library.Items;
using MisaTix.Library.Missions;
using MisaTix.Unity;
using UnityEngine;
using Random = UnityEngine.Random;

public class ItemDetailsRarityCard : MonoBehaviour {
	public ItemDetailsContext dialogContext { get; set; }
	public string resourcePath = "items";
	public UITexture icon;
	public UISprite borderSprite;
	public UILabel label;
	public Color normalBorderColor;
	public Color selectedBorderColor;

	private ItemRarity _rarity;
	public ItemRarity rarity {
		get {
			return _rarity;
		}
		set {
			_rarity = value;
			// Name is the rarity's numeric value, a dash and its enum name, e.g. value 2 gives 2-
			// followed by the name.
			name = string.Format("{0}-{1}", (int) _rarity, _rarity);
			label.text = _rarity.Name();
		}
	}

	private int _lastIconRefreshFrame = 0;

	private void OnClick() {
		dialogContext.selectedRarity = rarity;
	}

	private IEnumerator LoadItemTextureAsync() {
		var icon = dialogContext.GetBaseItemIconAtRarity (rarity); 
		var path = string.Format("{0}/{1}", resourcePath, icon);
		
		ResourceRequest request = Resources.LoadAsync(path);
		yield return request;

		// An asset that is not a Texture2D leaves the icon empty.
		this.icon.mainTexture = (request.asset as Texture2D);
	}
	
	private void Update() {
		if (dialogContext != null) {
			// Only update the icon when necessary due to high memory use
			if ( _lastIconRefreshFrame <= dialogContext.lastUpdateFrame) {
				StopCoroutine(LoadItemTextureAsync());
				StartCoroutine(LoadItemTextureAsync());
			}
			_lastIconRefreshFrame = Time.frameCount;	

			borderSprite.color = dialogContext.selectedRarity == rarity ? selectedBorderColor : normalBorderColor;
		}
	}

	private void OnDisable() {
		icon.mainTexture = null;
		// Zeroed so the first Update after re-enabling reloads the icon.
		_lastIconRefreshFrame = 0;
	}
}
