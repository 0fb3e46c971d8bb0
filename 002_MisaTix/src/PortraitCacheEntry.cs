/*
 * Holds one player's portrait texture and the RealTime moment its cache entry expires. SetTexture
 * swaps the texture and destroys the previous one, and CompareTo orders entries by expiry.
 */
using System;
using UnityEngine;

    public class PortraitCacheEntry : IComparable<PortraitCacheEntry>
    {
        public readonly string playerName;
        public Texture2D texture;
        public float expireTime;

        public PortraitCacheEntry(string player, Texture2D texture)
        {
            playerName = player;
            this.texture = texture;
        }

        /// <summary>
        /// Any non-null previous texture is destroyed, shared or not, so callers holding a shared
        /// texture must clear it first.
        /// </summary>
        public void SetTexture(Texture2D texture2D)
        {
            var oldTexture = texture;
            texture = texture2D;
            if (oldTexture != null)
            {
                UnityEngine.Object.Destroy(oldTexture);
            }
        }


        /// <summary>
        /// A null other sorts before this entry.
        /// </summary>
        public int CompareTo(PortraitCacheEntry other)
        {
            if (other == null) return 1;
            return expireTime.CompareTo(other.expireTime);
        }
    }
