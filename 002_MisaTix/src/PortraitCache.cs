/*
 * Caches portrait textures for one image size in a fixed-length array built from
 * PortraitCacheInfo. Lookups scan by player name and renew an entry's expiry on a hit. A new entry
 * always goes into the last slot, evicting and destroying what was there, and SortCache then moves
 * non-null entries to the front in descending expiry, so the next eviction hits the entry closest
 * to expiring. Textures other than defaultTexture are destroyed when their entry is removed,
 * replaced or flushed.
 */
using System;
using System.Text;
using UnityEngine;

public class PortraitCache
{
    public Texture2D defaultTexture { get; private set; }
    public int imageSize { get; private set; }
    private PortraitCacheEntry[] _cache;
    private float _expireTime;
    private int _nextOpenCacheIdx;

    /// <summary>
    /// Instances come only from Build.
    /// </summary>
    private PortraitCache() { }

    public static PortraitCache Build(PortraitCacheInfo def)
    {
        var build = new PortraitCache
        {
            defaultTexture = def.defaultTexture,
            _expireTime = def.cacheExpireTime,
            imageSize = def.imageSize,
            _cache = new PortraitCacheEntry[def.maxCacheSize]
        };
        return build;
    }
    /// <summary>
    /// A hit pushes the entry's expiry to now plus the cache's expire time without re-sorting.
    /// </summary>
    public bool TryGetPortrait(string playerName, out PortraitCacheEntry portrait)
    {
        for (int i = 0; i < _cache.Length; i++)
        {
            if (_cache[i] != null && _cache[i].playerName.Equals(playerName))
            {
                portrait = _cache[i];
                portrait.expireTime = RealTime.time + _expireTime;
                return true;
            }
        }
        portrait = null;
        return false;
    }
    /// <summary>
    /// Unlike TryGetPortrait, leaves the entry's expiry untouched.
    /// </summary>
    public bool Contains(string playerName)
    {
        for (int i = 0; i < _cache.Length; i++)
        {
            if (_cache[i] != null && _cache[i].playerName.Equals(playerName))
            {
                return true;
            }
        }
        return false;
    }
    public PortraitCacheEntry AddDefault(string playerName)
    {
        return Add(playerName, defaultTexture);
    }
    /// <summary>
    /// For a known name, the texture is swapped through UpdatePortrait (the old one is destroyed
    /// unless it is the shared default) and the expiry renewed. Otherwise a new entry takes the
    /// last slot.
    /// </summary>
    public PortraitCacheEntry Add(string playerName, Texture2D texture)
    {
        PortraitCacheEntry entry;
        // Check if we already have it and update
        if (TryGetPortrait(playerName, out entry))
        {
            UpdatePortrait(entry, texture);
        }
        else
        {
            entry = new PortraitCacheEntry(playerName, texture);
            Add(entry);
        }
        return entry;
    }
    /// <summary>
    /// Bubble sort with one pass per slot: nulls sink and later expiries rise. [A(5), null, B(9)]
    /// becomes [A, B, null] on the first pass and [B, A, null] on the second.
    /// </summary>
    private void SortCache()
    {
        _nextOpenCacheIdx = _cache.Length - 1;

        for (int pass = 0; pass < _cache.Length; pass++)
            for (int i = 0; i < _cache.Length - 1; i++)
            {
                if (_cache[i + 1] == null) continue;
                if (_cache[i] == null)
                {
                    Swap(i, i + 1);
                    _nextOpenCacheIdx = i + 1; 
                }
                else if (_cache[i].expireTime < _cache[i+1].expireTime)
                {
                    Swap(i, i + 1);
                }
            }

    }
    private void Swap(int a, int b)
    {
        var temp = _cache[a];
        _cache[a] = _cache[b];
        _cache[b] = temp;
    }
    /// <summary>
    /// Evicting the last slot first releases that entry's texture before the new entry overwrites
    /// it.
    /// </summary>
    private void Add(PortraitCacheEntry portrait)
    {
        portrait.expireTime = RealTime.time + _expireTime;
        if (_cache[_cache.Length-1] != null)
        {
            Remove(_cache.Length - 1);
        }
        _cache[_cache.Length - 1] = portrait;
        SortCache();
    }

    /// <summary>
    /// Drops the reference to the shared default first, because SetTexture destroys whatever
    /// texture it replaces.
    /// </summary>
    public void UpdatePortrait(PortraitCacheEntry portrait, Texture2D texture2D)
    {
        if (portrait.texture == defaultTexture) portrait.texture = null;
        portrait.SetTexture(texture2D);
        portrait.expireTime = RealTime.time + _expireTime;
        SortCache();
    }

    /// <summary>
    /// Guards only the upper index.
    /// </summary>
    private void Remove(int cacheIdx)
    {
        if (cacheIdx <= (_cache.Length - 1))
        {
            if (_cache[cacheIdx] != null)
            {
                var texture = _cache[cacheIdx].texture;
                _cache[cacheIdx].texture = null;
                if (texture != null && texture != defaultTexture)
                    UnityEngine.Object.Destroy(texture);
                _cache[cacheIdx] = null;
            }
        }
    }
    /// <summary>
    /// Non-default textures are destroyed along with their entries.
    /// </summary>
    public void Flush()
    {
        // Flush the cache
        for (int i = 0; i < _cache.Length; i++)
        {
            if (_cache[i] != null)
            {
                Remove(i);
            }
            _cache[i] = null;
        }
    }
    /// <summary>
    /// Logs one bracketed item per slot in order, marking empty slots, missing textures and the
    /// default texture.
    /// </summary>
    public void DumpContents()
    {
        var sb = new StringBuilder();
        for (int i = 0; i < _cache.Length; i++)
        {
            if (_cache[i] == null)
            {
                sb.Append("[null]");
            }
            else if (_cache[i].texture == null)
            {
                sb.Append("[" + _cache[i].playerName + "nullTex:" + _cache[i].expireTime + "]");
            }
            else if (_cache[i].texture == defaultTexture)
            {
                sb.Append("[" + _cache[i].playerName + "- defaultTex:" + _cache[i].expireTime + "]");
            }
            else
            {
                sb.Append("[" + _cache[i].playerName + ":" + _cache[i].expireTime + "]");
            }
        }
        Debug.Log(imageSize + ": " + sb.ToString());
    }
}
