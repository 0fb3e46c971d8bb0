using System;
using UnityEngine;
using MisaTix.Library.Entities;

namespace MisaTix.Unity
{
  /// <summary>
  /// Sprite mapping keyed by ship class; the default is None.
  /// </summary>
  [Serializable]
  public class ShipAssetMapping
    : SpriteAssetMapping
  {
    /// <summary>
    /// Ship class mapping for sprites and atlases.
    /// </summary>
    public ShipClass shipClass = ShipClass.None;
    
  }

}
