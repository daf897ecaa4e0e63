/*
 * Checks IniReader's parsing through the option file that sets AddressTable flags. Each test
 * writes an ini file to a temp path, builds the reader and deletes the file at once, so every
 * later query runs on what the constructor kept. The first test repeats the loop that joins flags
 * to the table and counts the keys found. The second builds a reader with true as its second
 * argument and checks exact-case matching.
 */
using System;
using System.IO;
using System.Text.RegularExpressions;
using Xunit;

// Tests make controls and start processes: one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class IniReaderTests
{
    // The section, keys and comment marker that ScanForm's constructor uses.
    private static readonly string Section = StringResources.Get(-1179150030);
    private static readonly string Marker = StringResources.Get(-1179150022);
    private static readonly string[] Keys = {
        StringResources.Get(-1179150044), StringResources.Get(-1179149995), StringResources.Get(-1179150011),
        StringResources.Get(-1179149963), StringResources.Get(-1179149977) };

    [Fact]
    public void OptionFileSetsTheAddressTablesFlagsAsScanFormJoinsThem()
    {
        string path = Path.GetTempFileName();
        // Traced: [other] holds Keys[4], so it must not count for Section. The section header and
        // Keys[1] are upper-cased, and a reader built with false still matches them. Keys[2] sits
        // behind the marker, so it is no key. The value of Keys[3] ends before the trailing
        // marker. The keys found are 0, 1 and 3, so flags ends at 3.
        File.WriteAllLines(path, new[] {
            "[other]",
            Keys[4] + "=1",
            Marker + " a comment line",
            "[" + Section.ToUpperInvariant() + "]",
            Keys[0] + " = Yes",
            Keys[1].ToUpperInvariant() + "=0",
            Marker + Keys[2] + "=1",
            Keys[3] + "=on " + Marker + " trailing comment" });
        IniReader ini = new IniReader(path, false, Marker);
        File.Delete(path);

        AddressTable table = new AddressTable(StringResources.Get(-1179149609).ToLowerInvariant());
        table.ClearFlags();
        int flags = 0;
        foreach (string key in Keys)
        {
            if (ini.KeyExists(Section, key))
            {
                // Keys[1] reads false but is still set, so it counts both in flags and among the
                // DescribeFlags entries.
                table.SetFlag(key, ini.ReadBool(Section, key));
                flags++;
            }
        }
        table.BuildAddressTable();

        Assert.Equal(3, flags);
        Assert.True(ini.ReadBool(Section, Keys[0]));
        Assert.False(ini.ReadBool(Section, Keys[1]));
        Assert.False(ini.KeyExists(Section, Keys[2]));
        Assert.True(ini.ReadBool(Section, Keys[3]));
        Assert.False(ini.KeyExists(Section, Keys[4]));
        Assert.True(ini.ReadBool("OTHER", Keys[4]));
        // Each flag set gives one entry of the (hidden) flag format.
        Assert.Equal(3, Regex.Matches(table.DescribeFlags(), Regex.Escape(StringResources.Get(-1179155277))).Count);
    }

    [Fact]
    public void CaseSensitiveReaderMatchesOnlyTheWrittenCase()
    {
        string path = Path.GetTempFileName();
        File.WriteAllLines(path, new[] { "[Options]", "Key=true", "Other=maybe" });
        IniReader ini = new IniReader(path, true, ";");
        File.Delete(path);

        Assert.True(ini.ReadBool("Options", "Key"));
        Assert.False(ini.KeyExists("options", "Key"));
        Assert.False(ini.KeyExists("Options", "KEY"));
        // A value that is not one of the true words reads as false, not as an error.
        Assert.False(ini.ReadBool("Options", "Other"));
    }
}
