using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Runtime.InteropServices;
using Xunit;

public class ProcessTests
{
    [Fact]
    public void ProcessTableHoldsThisProcessAndReadsBackAsPollProcessStateReadsIt()
    {
        byte[] buffer = new byte[1 << 20];
        Assert.Equal(0, MemoryReader.Query(buffer, out int size, true, 2, ReadFlags.Modules, 0));

        Process self = Process.GetCurrentProcess();
        int offset = 0;
        int count = BitConverter.ToInt32(buffer, offset);
        offset += 4;
        List<int> ids = new List<int>();
        ScanResultSet results = new ScanResultSet();
        ScanRecord own = null;
        string ownModule = null;
        for (int i = 0; i < count; i++)
        {
            ScanRecord record = new ScanRecord(results);
            record.SetProcessId(BitConverter.ToInt32(buffer, offset));
            offset += 4;
            record.SetName(ByteReader.ReadString(buffer, ref offset, false));
            string module = ByteReader.ReadString(buffer, ref offset, true);
            ByteReader.ReadString(buffer, ref offset);
            ids.Add(record.GetProcessId());
            if (record.GetProcessId() == self.Id)
            {
                own = record;
                ownModule = module;
            }
        }

        Assert.Equal(size, offset);
        Assert.NotNull(own);
        Assert.Equal(self.ProcessName, own.GetName());
        Assert.Equal(self.MainModule.FileName, ownModule);
        Assert.Equal(ids.OrderBy(id => id), ids);
    }

    [Fact]
    public void QueryRefusesASmallBufferAnOtherModeAndAReservedValue()
    {
        byte[] small = Enumerable.Repeat((byte)0xAA, 16).ToArray();
        Assert.NotEqual(0, MemoryReader.Query(small, out int needed, false, 2, ReadFlags.None, 0));
        Assert.True(needed > small.Length);
        Assert.All(small, b => Assert.Equal(0xAA, b));

        byte[] buffer = new byte[1 << 20];
        Assert.NotEqual(0, MemoryReader.Query(buffer, out int _, true, 1, ReadFlags.Modules, 0));
        Assert.NotEqual(0, MemoryReader.Query(buffer, out int _, true, 2, ReadFlags.Modules, 1));
        Assert.All(buffer.Take(4), b => Assert.Equal(0, b));
    }

    [Fact]
    public void ProcessMemoryReadsBytesAtAKnownAddressAndFailsOnAnUnmappedOne()
    {
        byte[] written = { 1, 2, 3, 4, 250, 251, 252, 253 };
        IntPtr address = Marshal.AllocHGlobal(written.Length);
        try
        {
            Marshal.Copy(written, 0, address, written.Length);
            ProcessMemory memory = new ProcessMemory();
            memory.SetProcess(Process.GetCurrentProcess());
            Assert.Equal(Process.GetCurrentProcess().Id, memory.GetId());

            Assert.Equal(written, memory.ReadProcessMemory(address, 8, out int error));
            Assert.Equal(0, error);

            Assert.Equal(new byte[8], memory.ReadProcessMemory(new IntPtr(16), 8, out error));
            Assert.NotEqual(0, error);

            memory.CloseHandle();
            Assert.Equal(new byte[4], memory.ReadProcessMemory(address, 4, out error));
            Assert.NotEqual(0, error);
        }
        finally
        {
            Marshal.FreeHGlobal(address);
        }
    }

    [Fact]
    public void ProcessWatcherReportsOnlyChangesBetweenRefreshes()
    {
        ProcessWatcher watcher = new ProcessWatcher();
        watcher.Refresh();
        Assert.NotEqual(string.Empty, watcher.GetReport());

        // Another process of the machine may come or go between two refreshes: a few tries.
        bool quiet = false;
        for (int i = 0; i < 5 && !quiet; i++)
        {
            watcher.Refresh();
            quiet = watcher.GetReport() == string.Empty;
        }
        Assert.True(quiet, "no report while nothing changed");

        Process started = Process.Start(new ProcessStartInfo("sleep", "30") { UseShellExecute = false });
        try
        {
            watcher.Refresh();
            Assert.NotEqual(string.Empty, watcher.GetReport());
        }
        finally
        {
            started.Kill();
            started.WaitForExit();
        }
        watcher.Refresh();
        Assert.NotEqual(string.Empty, watcher.GetReport());
    }
}
