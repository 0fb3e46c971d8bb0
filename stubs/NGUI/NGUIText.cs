// Stand-in for NGUI: NGUIText, the shared text settings and the wrap/measure routines labels use.
// There are no fonts: every glyph is half the font size wide and a line is the font size high.
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public static class NGUIText
{
    public enum Alignment
    {
        Automatic,
        Left,
        Center,
        Right,
        Justified,
    }

    public static int fontSize = 16;
    public static float fontScale = 1f;
    public static int rectWidth = 1000000;
    public static int rectHeight = 1000000;
    public static int regionWidth = 1000000;
    public static int regionHeight = 1000000;
    public static int maxLines = 0;
    public static float spacingY = 0f;
    public static bool encoding = true;
    public static Alignment alignment = Alignment.Left;

    /// <summary>Width of one glyph and height of one line, set by Update.</summary>
    public static float glyphWidth = 8f;
    public static float finalLineHeight = 16f;

    public static void Update() { Update(true); }

    public static void Update(bool request)
    {
        glyphWidth = 0.5f * fontSize * fontScale;
        finalLineHeight = (fontSize + spacingY) * fontScale;
    }

    /// <summary>Width and height the text takes once printed: its widest line and its line count.</summary>
    public static Vector2 CalculatePrintedSize(string text)
    {
        if (string.IsNullOrEmpty(text)) return Vector2.zero;
        string[] lines = text.Split('\n');
        int widest = 0;
        foreach (string line in lines) widest = Mathf.Max(widest, VisibleLength(line));
        return new Vector2(widest * glyphWidth, lines.Length * finalLineHeight - spacingY * fontScale);
    }

    /// <summary>Wraps the text at regionWidth, keeping the lines that fit regionHeight and maxLines; false when some text was dropped.</summary>
    public static bool WrapText(string text, out string finalText, bool keepCharCount)
    {
        if (regionWidth < 1 || regionHeight < 1 || finalLineHeight <= 0f)
        {
            finalText = "";
            return false;
        }
        if (string.IsNullOrEmpty(text))
        {
            finalText = "";
            return true;
        }

        int lineLimit = Mathf.FloorToInt((regionHeight + spacingY * fontScale) / finalLineHeight);
        if (maxLines > 0) lineLimit = Mathf.Min(lineLimit, maxLines);
        if (lineLimit < 1)
        {
            finalText = "";
            return false;
        }

        int perLine = Mathf.Max(1, Mathf.FloorToInt(regionWidth / glyphWidth + 0.001f));
        List<string> lines = WrapLines(text, perLine);
        bool fits = lines.Count <= lineLimit;
        if (!fits) lines.RemoveRange(lineLimit, lines.Count - lineLimit);
        finalText = string.Join("\n", lines);
        return fits;
    }

    /// <summary>Breaks each paragraph into lines of at most perLine visible characters, at spaces where it can.</summary>
    internal static List<string> WrapLines(string text, int perLine)
    {
        var lines = new List<string>();
        foreach (string paragraph in text.Replace("\r\n", "\n").Split('\n'))
        {
            var line = new StringBuilder();
            int visible = 0;
            int lastSpace = -1;
            for (int i = 0; i < paragraph.Length; )
            {
                int symbol = encoding ? ParseSymbol(paragraph, i) : 0;
                if (symbol > 0)
                {
                    line.Append(paragraph, i, symbol);
                    i += symbol;
                    continue;
                }
                char ch = paragraph[i++];
                if (visible == perLine)
                {
                    if (ch == ' ')
                    {
                        lines.Add(line.ToString());
                        line.Clear();
                        visible = 0;
                        lastSpace = -1;
                        continue;
                    }
                    if (lastSpace >= 0)
                    {
                        string head = line.ToString(0, lastSpace);
                        string tail = line.ToString(lastSpace + 1, line.Length - lastSpace - 1);
                        lines.Add(head);
                        line.Clear().Append(tail);
                        visible = VisibleLength(tail);
                    }
                    else
                    {
                        lines.Add(line.ToString());
                        line.Clear();
                        visible = 0;
                    }
                    lastSpace = -1;
                }
                if (ch == ' ') lastSpace = line.Length;
                line.Append(ch);
                ++visible;
            }
            lines.Add(line.ToString());
        }
        return lines;
    }

    /// <summary>Characters that print, markup not counted.</summary>
    public static int VisibleLength(string text)
    {
        if (string.IsNullOrEmpty(text)) return 0;
        int n = 0;
        for (int i = 0; i < text.Length; )
        {
            int symbol = encoding ? ParseSymbol(text, i) : 0;
            if (symbol > 0) i += symbol;
            else { ++n; ++i; }
        }
        return n;
    }

    static readonly string[] sTags = { "[-]", "[b]", "[/b]", "[i]", "[/i]", "[u]", "[/u]", "[s]", "[/s]", "[c]", "[/c]", "[sub]", "[/sub]", "[sup]", "[/sup]", "[/url]" };

    /// <summary>Length of the markup tag starting at index ([rrggbb], [rrggbbaa], [-], [b], [url=...] ...), or 0.</summary>
    public static int ParseSymbol(string text, int index)
    {
        if (index >= text.Length || text[index] != '[') return 0;
        foreach (string tag in sTags)
            if (string.CompareOrdinal(text, index, tag, 0, tag.Length) == 0) return tag.Length;
        if (string.CompareOrdinal(text, index, "[url=", 0, 5) == 0)
        {
            int close = text.IndexOf(']', index);
            return close > 0 ? close - index + 1 : 0;
        }
        foreach (int digits in new[] { 6, 8 })
        {
            if (index + digits + 1 >= text.Length || text[index + digits + 1] != ']') continue;
            bool hex = true;
            for (int i = 1; i <= digits && hex; ++i) hex = System.Uri.IsHexDigit(text[index + i]);
            if (hex) return digits + 2;
        }
        return 0;
    }

    /// <summary>The colour as the six hex digits markup uses (RRGGBB).</summary>
    public static string EncodeColor(Color c)
    {
        int r = Mathf.RoundToInt(Mathf.Clamp01(c.r) * 255f);
        int g = Mathf.RoundToInt(Mathf.Clamp01(c.g) * 255f);
        int b = Mathf.RoundToInt(Mathf.Clamp01(c.b) * 255f);
        return r.ToString("X2") + g.ToString("X2") + b.ToString("X2");
    }
}
