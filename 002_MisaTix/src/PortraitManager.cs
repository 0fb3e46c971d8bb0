/*
 * Loads player portraits from a web URL template into PortraitCaches keyed by image size, as a
 * pre-instantiated singleton. Awake builds caches from the inspector definitions, and Start reads
 * the URL template and subscribes to settings changes. The LoadPortrait coroutine serves a live
 * cached texture or downloads one, hiding the UITexture meanwhile and storing the result or the
 * default. All caches are flushed on disable and when ShowPortraits differs from the value read in
 * Start.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using AdvancedInspector;
using MisaTix.Unity;
using MisaTix.Unity.UI;
using UnityEngine;
using Object = UnityEngine.Object;

[AdvancedInspector]
public class PortraitManager : PreInstantiatedSingleton<PortraitManager>
{
    [Inspect(0)]
    public int defaultMaxCacheSize = 5;

    [Inspect(1)]
    public float defaultCacheExpireTime = 0f;

    [Inspect(10)]
    public PortraitCacheInfo[] cacheDefinitions;

    private const string uriKey = "portraitResources";
    private string _baseUrl;
    private bool _prevPortraitOption;
    /// <summary>
    /// Keyed by imageSize, so two definitions with the same size make Awake throw on the duplicate
    /// key.
    /// </summary>
    private readonly Dictionary<int, PortraitCache> _portraitCache = new Dictionary<int, PortraitCache>();

    [Inspect(100)]
    private void DumpCacheContents()
    {
        foreach (var kvp in _portraitCache)
        {
            kvp.Value.DumpContents();
        }
    }
    /// <summary>
    /// An undefined size gets a cache built on the spot from the default settings, with a null
    /// default texture.
    /// </summary>
    public IEnumerator LoadPortrait(string playerName, int size, UITexture portrait)
    {
        if (!_portraitCache.ContainsKey(size))
        {
            var info = new PortraitCacheInfo {cacheExpireTime = defaultCacheExpireTime, imageSize = size, maxCacheSize = defaultMaxCacheSize, defaultTexture = null};
            _portraitCache.Add(size, PortraitCache.Build(info));
        }

        var cache = _portraitCache[size];
        if (!TibProxy.accountManager.systemSettings.ShowPortraits)
        {
            portrait.mainTexture = cache.defaultTexture;
            yield break;
        }
        PortraitCacheEntry entry;


        // TryGetPortrait has already renewed the expiry to now plus the cache's expire time, so
        // this passes only when that expire time is positive; with the default 0 every call
        // downloads again.
        if (cache.TryGetPortrait(playerName, out entry) && entry.expireTime > RealTime.time)
        {
            portrait.mainTexture = entry.texture;
            yield break;
        }

            

        // _baseUrl is a format string taking size as {0} and player name as {1}; it is only
        // assigned in Start.
        var url = string.Format(_baseUrl, size, playerName);

        var www = new WWW(url);

        // The texture stays hidden during the download and is shown again on both the error and
        // success paths.
        portrait.gameObject.SetActive(false);

        yield return www;
            
        if (!string.IsNullOrEmpty(www.error))
        {
            this.LogW("Error loading portrait: " + www.error);
            // entry is non-null here only when a cached entry failed the expiry test; it keeps its
            // existing texture.
            if (entry == null)
            {
                // Add default to cache
                entry = cache.AddDefault(playerName);
            }
            portrait.mainTexture = entry.texture;
            portrait.gameObject.SetActive(true);
            yield break;
        }

        var downloaded = www.texture;
        if (entry == null)
        {
            entry = (null == downloaded) ? cache.AddDefault(playerName) : cache.Add(playerName, downloaded);
        }
        else if (null != downloaded)
        {
            cache.UpdatePortrait(entry, downloaded);
        }

        portrait.mainTexture = entry.texture;
        portrait.gameObject.SetActive(true);
    }
    protected override void Awake()
    {
        base.Awake();

        // Set up caches
        for (int i = 0; i < cacheDefinitions.Length; i++)
        {
            var entry = PortraitCache.Build(cacheDefinitions[i]);
            _portraitCache.Add(cacheDefinitions[i].imageSize, entry);
        }
    }
    private void Start()
    {
        if (!WebFileManager.Instance.definedUriLocations.TryGetValue(uriKey, out _baseUrl))
        {
            var e = new KeyNotFoundException("Could not find base portrait URI in WebFileManager");
            this.LogE(e);
            throw e;
        }
        _prevPortraitOption = TibProxy.accountManager.systemSettings.ShowPortraits;
        // Removing before adding keeps a single subscription if Start runs more than once.
        TibProxy.accountManager.onSettingsUpdatedEvent -= AccountManager_onSettingsUpdatedEvent;
        TibProxy.accountManager.onSettingsUpdatedEvent += AccountManager_onSettingsUpdatedEvent;

    }
    private void OnDisable()
    {
        Flush();
    }
    private void Flush()
    {
        foreach (var cache in _portraitCache.Keys)
        {
            _portraitCache[cache].Flush();
        }

    }

    private void AccountManager_onSettingsUpdatedEvent(object sender, SettingsUpdatedEventEventArgs e)
    {
        if (_prevPortraitOption != TibProxy.accountManager.systemSettings.ShowPortraits)
        {
            Flush();
        }
    }
}
