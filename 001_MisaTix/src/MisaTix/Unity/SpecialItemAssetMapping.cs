/*
 * Sprite asset mapping keyed by a SpecialClass, which defaults to SpecialClass.NULL.
 */
using System;
using UnityEngine;
using MisaTix.Library;
using MisaTix.Library.Items;

namespace MisaTix.Unity
{
  [Serializable]
  public class SpecialItemAssetMapping
    : SpriteAssetMapping
  {
    #region Public Properties
    public SpecialClass specialClass = SpecialClass.NULL;
    #endregion
  }
}
