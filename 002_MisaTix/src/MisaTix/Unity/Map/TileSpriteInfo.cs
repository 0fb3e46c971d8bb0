/*
 * Serializable description of one map tile sprite: a sprite name and a layer ID edited in the
 * inspector. The name is limited to the sprites in the parent provider's map atlas. Instances are
 * made only through Create, which sets the parent.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using AdvancedInspector;
using UnityEngine;

namespace MisaTix.Unity.Map
{
	[Serializable]
	[AdvancedInspector]
	public class TileSpriteInfo
	{
	    [Inspect(0)]
	    [Restrict("ValidAtlasSprites")]
	    public string spriteName {
	        get { return this._spriteName; }
	        set { this._spriteName = value; }
	    }

	    [Inspect(1)]
	    public int layerId = 0;

	    /// <summary>
	    /// Unity serializes fields, not properties, so this parent is not saved and must be set
	    /// again after loading.
	    /// </summary>
	    public ITileInfoProvider parent { get; set; }

        [SerializeField]
        private string _spriteName;

        private TileSpriteInfo() { }

	    public static TileSpriteInfo Create(ITileInfoProvider parent)
	    {
	        var result = new TileSpriteInfo();
	        result.parent = parent;
	        return result;
	    }

	    private IList ValidAtlasSprites()
	    {
	        if (parent == null || parent.mapAtlas == null)
	        {
	            // Without a parent or atlas, the only choice offered is the current name, so it
	            // stays valid.
	            return new[] {this._spriteName};
	        }
	
	        var spriteNames = parent.mapAtlas.spriteList.Select(o => o.name);

	        return spriteNames.ToList();
	    }
	}
}
