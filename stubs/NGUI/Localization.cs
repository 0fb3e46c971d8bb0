// Stand-in for NGUI: Localization, the chosen language (kept in PlayerPrefs) among the languages loaded.
using UnityEngine;

public static class Localization
{
    static string mLanguage;

    /// <summary>Languages the loaded localization data offers; null until some are loaded.</summary>
    public static string[] knownLanguages { get; set; }

    /// <summary>The chosen language, remembered in PlayerPrefs under "Language".</summary>
    public static string language
    {
        get
        {
            if (string.IsNullOrEmpty(mLanguage))
            {
                string fallback = knownLanguages != null && knownLanguages.Length > 0 ? knownLanguages[0] : "English";
                mLanguage = PlayerPrefs.GetString("Language", fallback);
            }
            return mLanguage;
        }
        set
        {
            if (mLanguage == value) return;
            mLanguage = value;
            PlayerPrefs.SetString("Language", value);
        }
    }
}
