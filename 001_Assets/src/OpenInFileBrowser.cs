/*
 * Opens a folder in the desktop's file browser: the path is made absolute, then explorer.exe, open
 * or xdg-open is chosen by operating system, and a failed start is logged rather than thrown.
 */
using System;
using System.Diagnostics;
using System.IO;

/// <summary>Shows a folder in the platform's file browser; with no desktop to show it on, logs the folder.</summary>
public static class OpenInFileBrowser
{
    public static void Open(string path)
    {
        string folder = Path.GetFullPath(path);
        // Any system that is neither Windows nor macOS goes the xdg-open way, and is checked for a
        // display first.
        bool linux = !OperatingSystem.IsWindows() && !OperatingSystem.IsMacOS();
        if (linux && string.IsNullOrEmpty(Environment.GetEnvironmentVariable("DISPLAY")) && string.IsNullOrEmpty(Environment.GetEnvironmentVariable("WAYLAND_DISPLAY")))
        {
            UnityEngine.Debug.Log("Folder: " + folder);
            return;
        }
        ProcessStartInfo info = new ProcessStartInfo(OperatingSystem.IsWindows() ? "explorer.exe" : OperatingSystem.IsMacOS() ? "open" : "xdg-open");
        // ArgumentList passes the folder as a single argument, so spaces in it need no quoting.
        info.ArgumentList.Add(folder);
        try
        {
            Process.Start(info);
        }
        catch (Exception e)
        {
            UnityEngine.Debug.Log("Could not open " + folder + ": " + e.Message);
        }
    }
}
