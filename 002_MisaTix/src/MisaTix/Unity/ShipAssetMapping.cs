/*
 * A sprite asset mapping tagged with a ship class, which defaults to ShipClass.Misc.
 */
using System;
using MisaTix.Library.Entities;

namespace MisaTix.Unity
{
    [Serializable]
    public class ShipAssetMapping : SpriteAssetMapping
    {
        public ShipClass shipClass = ShipClass.Misc;
    }
}
