using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Text;

[Flags]
internal enum ReadFlags
{
    None = 0,
    Modules = 0x1
}

internal enum RecordType
{
    None
}

/// <summary>
/// Writes the table of running processes into a buffer.
/// </summary>
internal static class MemoryReader
{
    private const int ErrorInvalidParameter = 87;
    private const int ErrorInsufficientBuffer = 122;
    internal static readonly Encoding Latin1 = Encoding.GetEncoding(28591);

    /// <summary>
    /// Mode 2 writes a 4-byte record count, then for each process its 4-byte id, its name (8-bit),
    /// its main module's file path (UTF-16; only with ReadFlags.Modules, else empty) and its start
    /// time (8-bit; empty where it can't be read), each string NUL-terminated; sorted orders the
    /// records by id. Returns 0 when the table fits in pBuffer; otherwise a nonzero result with
    /// pSize set to the bytes needed and pBuffer untouched. Another mode or a nonzero reserved
    /// value is refused.
    /// </summary>
    internal static int Query(byte[] pBuffer, out int pSize, bool pSorted, int pMode, ReadFlags pFlags, int pReserved)
    {
        pSize = 0;
        if ((pMode != 2) || (pReserved != 0))
        {
            return ErrorInvalidParameter;
        }

        List<Process> processes = new List<Process>(Process.GetProcesses());
        if (pSorted)
        {
            processes.Sort((a, b) => a.Id.CompareTo(b.Id));
        }

        MemoryStream table = new MemoryStream();
        table.Write(BitConverter.GetBytes(processes.Count), 0, 4);
        foreach (Process process in processes)
        {
            string name = String.Empty;
            string module = String.Empty;
            string started = String.Empty;
            try
            {
                name = process.ProcessName;
                if ((pFlags & ReadFlags.Modules) != 0)
                {
                    module = process.MainModule.FileName;
                }
            }
            catch { }
            try
            {
                started = process.StartTime.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
            }
            catch { }

            table.Write(BitConverter.GetBytes(process.Id), 0, 4);
            WriteString(table, Latin1, name, 1);
            WriteString(table, Encoding.Unicode, module, 2);
            WriteString(table, Latin1, started, 1);
        }

        pSize = (int)table.Length;
        if (pSize > pBuffer.Length)
        {
            return ErrorInsufficientBuffer;
        }
        table.Position = 0;
        table.Read(pBuffer, 0, pSize);
        return 0;
    }

    private static void WriteString(Stream pStream, Encoding pEncoding, string pText, int pTerminatorSize)
    {
        byte[] bytes = pEncoding.GetBytes(pText);
        pStream.Write(bytes, 0, bytes.Length);
        pStream.Write(new byte[pTerminatorSize], 0, pTerminatorSize);
    }
}

internal static class ByteReader
{
    /// <summary>
    /// Reads the NUL-terminated string at pOffset, UTF-16 when pUnicode, 8-bit otherwise, and
    /// moves pOffset past its terminator.
    /// </summary>
    internal static string ReadString(byte[] pBuffer, ref int pOffset, bool pUnicode)
    {
        int width = pUnicode ? 2 : 1;
        int end = pOffset;
        while ((end + width <= pBuffer.Length) && ((pBuffer[end] != 0) || (pUnicode && (pBuffer[end + 1] != 0))))
        {
            end += width;
        }
        string Result = (pUnicode ? Encoding.Unicode : MemoryReader.Latin1).GetString(pBuffer, pOffset, end - pOffset);
        pOffset = end + width;
        return Result;
    }

    internal static string ReadString(byte[] pBuffer, ref int pOffset)
    {
        return ReadString(pBuffer, ref pOffset, false);
    }
}

/// <summary>
/// The records of one poll of the process table.
/// </summary>
internal sealed class ScanResultSet
{
    private readonly List<ScanRecord> records = new List<ScanRecord>();

    internal void Add(ScanRecord pRecord)
    {
        records.Add(pRecord);
    }
}

internal sealed class ScanRecord
{
    private int processId;
    private RecordType type = RecordType.None;
    private string name = String.Empty;
    private readonly List<string> details = new List<string>();

    /// <summary>
    /// The new record joins pSet.
    /// </summary>
    internal ScanRecord(ScanResultSet pSet)
    {
        pSet.Add(this);
    }

    internal void SetProcessId(int pId) { processId = pId; }
    internal int GetProcessId() { return processId; }
    internal void SetType(RecordType pType) { type = pType; }
    internal void SetName(string pName) { name = pName; }
    internal string GetName() { return name; }
    internal void AddDetail(string pDetail) { details.Add(pDetail); }
}
