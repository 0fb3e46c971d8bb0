using System;
using UnityEngine;

namespace MisaTix.Unity
{
	/// <summary>
	/// Card and map sprites each need both an atlas and a sprite name.
	/// </summary>
	[Serializable]
	public class SpriteAssetMapping
	{  
		/// <summary>
		/// Card art to display.
		/// </summary>
		public UIAtlas cardAtlas = null;
		/// <summary>
		/// Map icon to display.
		/// </summary>
		public UIAtlas mapAtlas = null;
		/// <summary>
		/// Asset name for a card.
		/// </summary>
		public string cardSpriteName;
		/// <summary>
		/// Asset name for a map icon.
		/// </summary>
		public string mapSpriteName;
	}
}
