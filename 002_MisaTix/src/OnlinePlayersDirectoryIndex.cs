/*
 * Builds the online players' directory list by sorting OnlinePlayerInfos by name, ignoring case,
 * and putting a letter heading before the first player of each initial. Headings are kept per
 * letter in _alphaHeadings, so each FilteredValues call reuses the same heading objects.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Every online player, by name, under one heading per initial letter.
/// </summary>
public class OnlinePlayersDirectoryIndex : PlayerDirectoryIndex
{
    private readonly Transform _alphaHeadingPrefab;

    /// <summary>
    /// Letter headings are made once and reused, like the corporation's rank headings.
    /// </summary>
    private readonly Dictionary<string, PlayerDirectoryCellInfo> _alphaHeadings = new Dictionary<string, PlayerDirectoryCellInfo>();

    public OnlinePlayersDirectoryIndex(Transform groupHeading, Transform alphaHeading) : base(groupHeading)
    {
        _alphaHeadingPrefab = alphaHeading;
    }

    protected override IEnumerable<PlayerDirectoryCellInfo> FilteredValues()
    {
        // The capacity of players plus 26 headings is only a size hint; the list still grows if
        // "#" or other initials add more headings.
        var result = new List<PlayerDirectoryCellInfo>(OnlinePlayerInfos.Count + 26);
        string currentLetter = null;

        foreach (var info in OnlinePlayerInfos.Values.OrderBy(i => i.player.Name, System.StringComparer.OrdinalIgnoreCase))
        {
            // A null or empty name goes under "#"; "amy" and "Al" both give "A".
            string letter = string.IsNullOrEmpty(info.player.Name) ? "#" : info.player.Name.Substring(0, 1).ToUpperInvariant();
            // A heading is added only when the initial changes: "Al", "amy", "Bo" give A, Al, amy,
            // B, Bo.
            if (letter != currentLetter)
            {
                currentLetter = letter;
                result.Add(GetAlphaHeading(letter));
            }
            result.Add(info);
        }

        return result;
    }

    private PlayerDirectoryCellInfo GetAlphaHeading(string letter)
    {
        PlayerDirectoryCellInfo heading;
        if (!_alphaHeadings.TryGetValue(letter, out heading))
        {
            heading = new PlayerDirectoryCellInfo(_alphaHeadingPrefab, letter);
            _alphaHeadings.Add(letter, heading);
        }
        return heading;
    }
}
