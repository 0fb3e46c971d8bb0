/*
 * A sprite asset mapping tagged with a special item class, which defaults to SpecialClass.None.
 */
using System;
using MisaTix.Library.Items;

namespace MisaTix.Unity
{
    [Serializable]
    public class SpecialItemAssetMapping : SpriteAssetMapping
    {
        public SpecialClass specialClass = SpecialClass.None;
    }
}
