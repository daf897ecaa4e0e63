using System;
using System.Diagnostics;
using System.Runtime.InteropServices;

/// <summary>
/// Reads another process's memory; on this system through /proc/&lt;id&gt;/mem.
/// </summary>
internal sealed class ProcessMemory
{
    private const int OpenReadOnly = 0;

    [DllImport("libc", EntryPoint = "open", SetLastError = true)]
    private static extern int Open(string pPath, int pFlags);

    [DllImport("libc", EntryPoint = "pread", SetLastError = true)]
    private static extern IntPtr PRead(int pFd, byte[] pBuffer, UIntPtr pCount, long pOffset);

    [DllImport("libc", EntryPoint = "close", SetLastError = true)]
    private static extern int Close(int pFd);

    private Process process;
    private int handle = -1;

    internal void SetProcess(Process pProcess)
    {
        process = pProcess;
    }

    /// <summary>
    /// Opens the process for reading.
    /// </summary>
    internal void OpenProcess()
    {
        CloseHandle();
        handle = Open("/proc/" + process.Id + "/mem", OpenReadOnly);
    }

    internal void CloseHandle()
    {
        if (handle >= 0)
        {
            Close(handle);
            handle = -1;
        }
    }

    /// <summary>
    /// Returns pSize bytes read at pAddress with pError 0; on failure pSize zero bytes and a
    /// nonzero pError (the system's error number).
    /// </summary>
    internal byte[] ReadProcessMemory(IntPtr pAddress, uint pSize, out int pError)
    {
        byte[] Result = new byte[pSize];
        pError = 0;
        long read = (handle < 0) ? -1 : (long)PRead(handle, Result, (UIntPtr)pSize, pAddress.ToInt64());
        if (read != pSize)
        {
            pError = (read < 0) ? Marshal.GetLastWin32Error() : 0;
            if (pError == 0)
            {
                // EIO: the address range is not wholly readable.
                pError = 5;
            }
            Result = new byte[pSize];
        }
        return Result;
    }
}
