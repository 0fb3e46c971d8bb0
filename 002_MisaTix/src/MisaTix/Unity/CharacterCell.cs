/*
 * A pooled UI row for a character list. Initialize fills the labels and a ship sprite from an
 * AccountCharacterTuple, and a UIToggle with a colour group highlights the row while it is
 * selected. The OnSpawned hook attaches the toggle handler, and OnDespawned clears every label,
 * the toggle state and the colour, so a reused cell keeps nothing from its previous character. The
 * toggle stays disabled until a toggleGroup is assigned.
 */
using System;
using System.Globalization;
using MisaTix.Library;
using MisaTix.Library.Entities;
using MisaTix.Unity.UI;
using UnityEngine;

namespace MisaTix.Unity
{
	[RequireComponent(typeof(UISpriteColorGroupController))]
	[RequireComponent(typeof(UIToggle))]
	public class CharacterCell : MonoBehaviour
	{
		public UIToggle toggle { get; private set; }

		public UILabel accountNameLabel, corpLabel, lastLoginLabel, levelLabel, shipTypeLabel, hardCoreLabel;
		public UISprite shipSprite;
		public string shipSpritePrefix = "entity_ship_";
		public int focusedColorGroup;
		public float focusDuration;
		public Color focusedColor;
		public Color normalColor;

		private AccountCharacterTuple _charInfo;
		private UISpriteColorGroupController _colorController;

		public int toggleGroup
		{
			get
			{
				return toggle.group;
			}
			set
			{
				toggle.group = value;
				// Assigning a group is what enables the toggle, which Awake and OnDespawned
				// disable.
				toggle.enabled = true;
			}
		}

        public string accountName
        {
            get
            {
                return _charInfo.accountName;
            }
        }

        public string accountPassword
        {
            get
            {
                return _charInfo.accountPassword;
            }
        }

	    public bool isPasswordSaved
	    {
	        get
	        {
	            return _charInfo.isPasswordSaved;
	        }
	    }

		/// <summary>
		/// Loads all the data from the specified <paramref name="charInfo"/>.
		/// </summary>
		/// <param name="charInfo">The character information model.</param>
		public void Initialize(AccountCharacterTuple charInfo)
		{
			// The GameObject takes the account name, and OnDespawned resets it to "Clone".
			name = charInfo.accountName;
			_charInfo = charInfo;
			accountNameLabel.text = charInfo.accountName;
			levelLabel.text = charInfo.character.Level.ToString(CultureInfo.InvariantCulture);
		    // This overwrites the previous text with two decimals; for example, 12.5 shows as
		    // 12.50, using the current culture's separator.
		    levelLabel.text = string.Format("{0:0.00}", charInfo.character.Level);
			shipTypeLabel.text = charInfo.character.Ship.ToString();
			corpLabel.text = !string.IsNullOrEmpty(charInfo.character.Corporation)
				? charInfo.character.Corporation
				: string.Empty;
			// DateTime.MinValue means no recorded activity and leaves the date blank; other dates
			// show as month/day/two-digit year.
			lastLoginLabel.text = !DateTime.MinValue.Equals(charInfo.character.LastActivity)
				? string.Format("{0:MM/dd/yy}", charInfo.character.LastActivity)
				: string.Empty;

			var shipType = charInfo.character.Ship;
			// An unset, not-yet-chosen or Specter ship hides the sprite and returns early, so
			// hardCoreLabel is not updated for these ships.
			if (shipType.Equals((ShipClass) SByte.MinValue) ||
				shipType.Equals(ShipClass.NotYetChosen) ||
				shipType.Equals(ShipClass.Specter))
			{
				shipSprite.enabled = false;
				return;
			}
			hardCoreLabel.enabled = charInfo.account.Hardcore;
			// For example, the prefix "entity_ship_" and ship value 3 give the sprite
			// "entity_ship_3".
			shipSprite.spriteName = string.Format("{0}{1}", shipSpritePrefix, (int) shipType);
			shipSprite.enabled = true;
		}

		/// <summary>
		/// Pressing a row that is already on refires the toggle's onChange with UIToggle.current
		/// set, so listeners still hear a repeat selection.
		/// </summary>
		public void OnPress(bool isPressed)
		{
			if (isPressed && toggle.value)
			{
				UIToggle.current = toggle;
				EventDelegate.Execute(toggle.onChange);
				UIToggle.current = null;
			}
		}
		#region Unity Events
		private void Awake()
		{
			if (_colorController == null)
				_colorController = GetComponent<UISpriteColorGroupController>();
			if (toggle == null)
				toggle = GetComponent<UIToggle>();
			toggle.enabled = false;
		}

		private void OnSpawned()
		{
			Log.D(this, "OnSpawned", string.Empty);
			_colorController.SetColor(focusedColorGroup, 0, normalColor);
			EventDelegate.Add(toggle.onChange, OnToggleChanged);
		}

		private void OnDespawned()
		{
			Log.D(this, "OnDespawned", string.Empty);
			toggle.onChange.Clear();
			toggle.enabled = false;
			// optionCanBeNone is true only briefly, so the toggle can be switched off even inside
			// a group.
			toggle.optionCanBeNone = true;
			toggle.value = false;
			toggle.optionCanBeNone = false;
			_colorController.SetColor(focusedColorGroup, 0, normalColor);
			hardCoreLabel.enabled = false;
			accountNameLabel.text = string.Empty;
			levelLabel.text = string.Empty;
			levelLabel.text = string.Empty;
			shipTypeLabel.text = string.Empty;
			corpLabel.text = string.Empty;
			lastLoginLabel.text = string.Empty;
			name = "Clone";
		}
		#endregion

		/// <summary>
		/// Fades the row to the focused or normal colour over focusDuration.
		/// </summary>
		private void OnToggleChanged()
		{
			if (toggle.value)
			{
				_colorController.SetColor(focusedColorGroup, focusDuration, focusedColor);
				return;
			}
			_colorController.SetColor(focusedColorGroup, focusDuration, normalColor);
		}

	}
}
