using System;
using System.Collections.Generic;
using System.IO;

/// <summary>
/// Reads an option file once: [section] headers and key=value lines. A line that starts with the
/// comment marker, and the rest of a line after it, is a comment.
/// </summary>
internal sealed class IniReader
{
    private readonly Dictionary<string, Dictionary<string, string>> sections;
    private readonly StringComparer comparer;

    internal IniReader(string pPath, bool pCaseSensitive, string pCommentMarker)
    {
        comparer = pCaseSensitive ? StringComparer.Ordinal : StringComparer.OrdinalIgnoreCase;
        sections = new Dictionary<string, Dictionary<string, string>>(comparer);
        Dictionary<string, string> section = GetSection(String.Empty);

        foreach (string rawLine in File.ReadAllLines(pPath))
        {
            string line = rawLine;
            int comment = line.IndexOf(pCommentMarker, StringComparison.Ordinal);
            if (comment >= 0)
            {
                line = line.Substring(0, comment);
            }
            line = line.Trim();

            if (line.StartsWith("[") && line.EndsWith("]"))
            {
                section = GetSection(line.Substring(1, line.Length - 2).Trim());
            }
            else if (line.Contains("="))
            {
                int equals = line.IndexOf('=');
                section[line.Substring(0, equals).Trim()] = line.Substring(equals + 1).Trim();
            }
        }
    }

    private Dictionary<string, string> GetSection(string pName)
    {
        Dictionary<string, string> section;
        if (!sections.TryGetValue(pName, out section))
        {
            section = new Dictionary<string, string>(comparer);
            sections.Add(pName, section);
        }
        return section;
    }

    internal bool KeyExists(string pSection, string pKey)
    {
        Dictionary<string, string> section;
        return sections.TryGetValue(pSection, out section) && section.ContainsKey(pKey);
    }

    /// <summary>
    /// True for 1, true, yes or on in any case; false otherwise and when the key is missing.
    /// </summary>
    internal bool ReadBool(string pSection, string pKey)
    {
        if (!KeyExists(pSection, pKey))
        {
            return false;
        }
        switch (sections[pSection][pKey].ToLowerInvariant())
        {
            case "1":
            case "true":
            case "yes":
            case "on":
                return true;
        }
        return false;
    }
}
