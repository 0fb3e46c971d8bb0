/*
 * Extends the sprite mapping with an asteroid class, defaulting to (AsteroidClass)-128.
 */
using System;
using MisaTix.Library;
using MisaTix.Library.Entities;

namespace MisaTix.Unity
{
	[Serializable]
	public class AsteroidAssetMapping : SpriteAssetMapping
	{
		public AsteroidClass asteroidClass = (AsteroidClass) SByte.MinValue;
	}
}
