using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Security.Cryptography;
using System.Text;

/// <summary>
/// Writes the scan's log. Each line holds its time, its level's name, its text and a keyed
/// checksum (HMAC-SHA256) of all that under the key given to the constructor, so a changed line
/// can be told; the key itself is written nowhere. Lines added while no file is open are kept and
/// written at the top of the next file opened.
/// </summary>
internal sealed class Logger
{
    internal enum LogLevel
    {
        Startup,
        Error,
        Plugins,
        SessionInfo,
        ProcessScan,
        MemScan
    }

    private readonly byte[] key;
    private readonly List<string> keptLines = new List<string>();
    private StreamWriter writer;
    private string fileName = String.Empty;
    internal string LastError = String.Empty;

    internal Logger(string pKey)
    {
        key = Encoding.UTF8.GetBytes(pKey);
    }

    internal void Initialize()
    {
        Close();
        LastError = String.Empty;
    }

    internal void Add(LogLevel pLevel, string pText)
    {
        string line = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff", CultureInfo.InvariantCulture) + "\t" + pLevel + "\t" + pText;
        using (HMACSHA256 hmac = new HMACSHA256(key))
        {
            line = line + "\t" + BitConverter.ToString(hmac.ComputeHash(Encoding.UTF8.GetBytes(line))).Replace("-", String.Empty);
        }

        if (writer == null)
        {
            keptLines.Add(line);
            return;
        }
        writer.WriteLine(line);
        writer.Flush();
    }

    internal bool Open(string pPath)
    {
        Close();
        try
        {
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(pPath)));
            writer = new StreamWriter(pPath, true, new UTF8Encoding(false));
            fileName = pPath;
        }
        catch (Exception E)
        {
            LastError = E.Message;
            return false;
        }

        foreach (string line in keptLines)
        {
            writer.WriteLine(line);
        }
        keptLines.Clear();
        writer.Flush();
        return true;
    }

    internal string GetFileName()
    {
        return fileName;
    }

    internal void Close()
    {
        if (writer != null)
        {
            writer.Dispose();
            writer = null;
        }
        fileName = String.Empty;
    }

    /// <summary>
    /// Deletes the files of the open log's extension in its folder that were last written more
    /// than pDays days ago, never the open file; returns how many, or -1 with LastError.
    /// </summary>
    internal int DeleteOldLogs(int pDays)
    {
        if (writer == null)
        {
            LastError = "No log file is open.";
            return -1;
        }

        int Result = 0;
        DateTime limit = DateTime.Now.AddDays(-pDays);
        string openFile = Path.GetFullPath(fileName);
        try
        {
            foreach (string file in Directory.GetFiles(Path.GetDirectoryName(openFile)))
            {
                if (String.Equals(Path.GetExtension(file), Path.GetExtension(openFile), StringComparison.OrdinalIgnoreCase)
                    && !String.Equals(Path.GetFullPath(file), openFile, StringComparison.Ordinal)
                    && (File.GetLastWriteTime(file) < limit))
                {
                    File.Delete(file);
                    Result++;
                }
            }
        }
        catch (Exception E)
        {
            LastError = E.Message;
            return -1;
        }
        return Result;
    }
}
