/*
 * A serializable set of atlas and sprite-name references, one pair for card display and one for
 * map display.
 */
using System;

namespace MisaTix.Unity
{
    [Serializable]
    public class SpriteAssetMapping
    {
        public UIAtlas cardAtlas;
        public UIAtlas mapAtlas;
        public string cardSpriteName;
        public string mapSpriteName;
    }
}
