/*
 * Checks the code that looks at processes and their memory, using the test process itself as the
 * target. ScanForm's polling logs the game process once. MemoryReader.Query refuses calls it
 * cannot serve without touching the buffer. ProcessMemory reads bytes from an address this process
 * allocated. ProcessWatcher reports only processes that started or ended since its last Refresh.
 * Private fields are reached by reflection to put the form and the watcher into the needed state.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using Xunit;

public class ProcessTests
{
    [Fact]
    public void PollProcessStateLogsTheGameRecordOnceWhileItsNameStays()
    {
        Process self = Process.GetCurrentProcess();
        string path = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".log");
        BindingFlags field = BindingFlags.Instance | BindingFlags.NonPublic;
        try
        {
            using (ScanForm form = new ScanForm())
            {
                // The form is pointed at this process, so both polls find a live process with that
                // id. The second poll must not log it again while its name stays the same.
                typeof(ScanForm).GetField("gameProcessId", field).SetValue(form, self.Id);
                Logger logger = (Logger)typeof(ScanForm).GetField("logger", field).GetValue(form);
                Assert.True(logger.Open(path));
                form.PollProcessState();
                form.PollProcessState();
                logger.Close();
            }

            // The trailing tab shows that the process name ends the logged message.
            string expected = StringResources.Get(-1179153835) + self.Id + StringResources.Get(-1179153815) + self.ProcessName + "\t";
            string[] scans = File.ReadAllLines(path).Where(line => line.Contains("\t" + Logger.LogLevel.ProcessScan + "\t")).ToArray();
            Assert.Single(scans);
            Assert.Contains(expected, scans[0]);
        }
        finally
        {
            File.Delete(path);
        }
    }

    [Fact]
    public void QueryRefusesASmallBufferAnOtherModeAndAReservedValue()
    {
        byte[] small = Enumerable.Repeat((byte)0xAA, 16).ToArray();
        // 16 bytes is too little. The call fails, reports a larger size in needed and leaves the
        // 0xAA fill in place.
        Assert.NotEqual(0, MemoryReader.Query(small, out int needed, false, 2, ReadFlags.None, 0));
        Assert.True(needed > small.Length);
        Assert.All(small, b => Assert.Equal(0xAA, b));

        byte[] buffer = new byte[1 << 20];
        // With the fourth argument changed from 2 to 1, or the last from 0 to 1, the call also
        // fails, and the first four bytes stay zero.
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
            memory.OpenProcess();

            Assert.Equal(written, memory.ReadProcessMemory(address, 8, out int error));
            Assert.Equal(0, error);

            // A failed read still returns an array of the requested length, filled with zeros,
            // together with a nonzero error.
            Assert.Equal(new byte[8], memory.ReadProcessMemory(new IntPtr(16), 8, out error));
            Assert.NotEqual(0, error);

            memory.CloseHandle();
            // After CloseHandle, the same valid address can no longer be read.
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
        // The first Refresh meets processes the watcher has not seen, so its report is not empty.
        Assert.NotEqual(string.Empty, watcher.GetReport());

        // Another process of the machine may come or go between two refreshes: a few tries.
        Func<bool> quiet = () =>
        {
            for (int i = 0; i < 5; i++)
            {
                watcher.Refresh();
                if (watcher.GetReport() == string.Empty)
                {
                    return true;
                }
            }
            return false;
        };
        Assert.True(quiet(), "no report while nothing changed");

        // This process's id counts as one that ended earlier and that a new process took: it is
        // reported as new once, and not on each refresh after that.
        FieldInfo ended = typeof(ProcessWatcher).GetField("EndedClients", BindingFlags.Instance | BindingFlags.NonPublic);
        ((SortedDictionary<int, string>)ended.GetValue(watcher)).Add(Process.GetCurrentProcess().Id, string.Empty);
        watcher.Refresh();
        watcher.Refresh();
        Assert.True(quiet(), "no report once the reused id was reported");

        // The child process shows up in the next report. Once it is killed and waited for, its end
        // shows up in the report after that. A sleep executable must be on the PATH.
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
