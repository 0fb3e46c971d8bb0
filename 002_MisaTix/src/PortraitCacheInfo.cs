/*
 * Inspector settings for one portrait cache: the image size that keys it, slot count, entry
 * lifetime in RealTime seconds and fallback texture.
 */
using System;
using MisaTix.Unity;
using UnityEngine;
using AdvancedInspector;

[AdvancedInspector]
[Serializable]
public class PortraitCacheInfo
{
    [Inspect(0)]
    public int imageSize;

    [Inspect(1)]
    public int maxCacheSize;

    [Inspect(2)]
    public float cacheExpireTime;

    [Inspect(3)]
    public Texture2D defaultTexture;
}
