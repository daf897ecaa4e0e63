/*
 * Checks Logger's file output. Lines added before Open are kept and written once a file opens.
 * Each line holds a timestamp, level name and message, separated by tabs, and ends with an
 * HMAC-SHA256 checksum keyed by the key the Logger was built with. Open creates missing folders
 * and reports failure through its result and LastError. DeleteOldLogs prunes the folder of the
 * open file.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using Xunit;

public class LoggerTests : IDisposable
{
    private const string Key = "a-key-fragment!";
    /// <summary>
    /// Each test instance gets a fresh folder, which Dispose deletes with all its contents.
    /// </summary>
    private readonly string folder = Path.Combine(Path.GetTempPath(), "rF_Scan.Tests." + Guid.NewGuid().ToString("N"));

    public void Dispose()
    {
        if (Directory.Exists(folder))
            Directory.Delete(folder, true);
    }

    private static bool MatchesChecksum(string line)
    {
        // The checksum is the field after the last tab. It is recomputed over everything before
        // that tab as uppercase hex without dashes, so any change to the timestamp, level or
        // message breaks it.
        int tab = line.LastIndexOf('\t');
        using (HMACSHA256 hmac = new HMACSHA256(Encoding.UTF8.GetBytes(Key)))
        {
            string expected = BitConverter.ToString(hmac.ComputeHash(Encoding.UTF8.GetBytes(line.Substring(0, tab)))).Replace("-", "");
            return line.Substring(tab + 1) == expected;
        }
    }

    [Fact]
    public void RunLinesReachTheFileInOrderWithLevelsAndChecksums()
    {
        Logger logger = new Logger(Key);
        logger.Add(Logger.LogLevel.Startup, "before any file");
        logger.Initialize();
        // Neither the folder nor its logs subfolder exists yet, so Open must create both.
        string path = Path.Combine(folder, "logs", "run.log");
        Assert.True(logger.Open(path));
        Assert.Equal(path, logger.GetFileName());
        logger.Add(Logger.LogLevel.SessionInfo, "lap one");
        logger.Add(Logger.LogLevel.MemScan, "values");
        logger.Close();
        Assert.Equal(string.Empty, logger.GetFileName());

        string[] lines = File.ReadAllLines(path);
        Assert.Equal(3, lines.Length);
        Assert.Contains("\tStartup\tbefore any file\t", lines[0]);
        Assert.Contains("\tSessionInfo\tlap one\t", lines[1]);
        Assert.Contains("\tMemScan\tvalues\t", lines[2]);
        Assert.True(DateTime.TryParse(lines[1].Split('\t')[0], out DateTime _));
        // Only checksums made with the key reach the file, never the key itself.
        Assert.DoesNotContain(Key, File.ReadAllText(path));
        Assert.All(lines, line => Assert.True(MatchesChecksum(line)));
        Assert.False(MatchesChecksum(lines[1].Replace("lap one", "lap two")));
        Assert.False(MatchesChecksum(lines[2].Replace("MemScan", "Error")));

        // The kept line went to the first file only.
        Assert.True(logger.Open(Path.Combine(folder, "logs", "next.log")));
        logger.Close();
        Assert.Empty(File.ReadAllLines(Path.Combine(folder, "logs", "next.log")));
    }

    [Fact]
    public void OpenOnAPathThatCannotBeWrittenFails()
    {
        Directory.CreateDirectory(folder);
        File.WriteAllText(Path.Combine(folder, "file"), "");
        Logger logger = new Logger(Key);
        // A folder cannot be made below an ordinary file, so Open fails here.
        Assert.False(logger.Open(Path.Combine(folder, "file", "sub", "run.log")));
        Assert.NotEqual(string.Empty, logger.LastError);
        Assert.Equal(string.Empty, logger.GetFileName());
    }

    [Fact]
    public void DeleteOldLogsRemovesOnlyOldFilesOfTheLogsKind()
    {
        Logger logger = new Logger(Key);
        // With no file open there is no folder to prune, so the call gives -1 and an error text.
        Assert.Equal(-1, logger.DeleteOldLogs(2));
        Assert.NotEqual(string.Empty, logger.LastError);

        Directory.CreateDirectory(folder);
        DateTime old = DateTime.Now.AddDays(-3);
        foreach (string name in new[] { "old.log", "new.log", "old.txt" })
            File.WriteAllText(Path.Combine(folder, name), name);
        File.SetLastWriteTime(Path.Combine(folder, "old.log"), old);
        File.SetLastWriteTime(Path.Combine(folder, "old.txt"), old);
        string open = Path.Combine(folder, "open.log");
        Assert.True(logger.Open(open));
        // Of the four files only old.log goes. It is older than 2 days and ends in .log. old.txt
        // has another extension, new.log is recent, and open.log is the file in use, though
        // backdated.
        File.SetLastWriteTime(open, old);

        Assert.Equal(1, logger.DeleteOldLogs(2));
        Assert.False(File.Exists(Path.Combine(folder, "old.log")));
        Assert.True(File.Exists(Path.Combine(folder, "new.log")));
        Assert.True(File.Exists(Path.Combine(folder, "old.txt")));
        Assert.True(File.Exists(open));
        logger.Close();
    }
}
