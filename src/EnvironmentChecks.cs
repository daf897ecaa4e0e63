using System;
using System.IO;

internal static class EnvironmentChecks
{
    /// <summary>
    /// The game keeps its settings per user on Windows Vista and later.
    /// </summary>
    internal static bool IsUserFolderEnabled()
    {
        return (Environment.OSVersion.Platform == PlatformID.Win32NT) && (Environment.OSVersion.Version.Major >= 6);
    }

    /// <summary>
    /// The game's folder in the user's documents, the one ScanForm.GetSettingsRoot builds, exists.
    /// </summary>
    internal static bool UserFolderExists()
    {
        return Directory.Exists(Environment.GetFolderPath(Environment.SpecialFolder.Personal) + Path.DirectorySeparatorChar + StringResources.Get(-1179149609));
    }
}
