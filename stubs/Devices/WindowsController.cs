// Stand-in for WindowsController (ExitWindowsEx wrapper). It only logs the request to stderr and
// Trace; it never powers off, reboots or logs off this machine.
using System;
using System.Diagnostics;

public enum RestartOptions
{
    PowerOff
}

public static class WindowsController
{
    public static void ExitWindows(RestartOptions how, bool force)
    {
        string msg = "WindowsController.ExitWindows(" + how + ", force=" + force + ") requested; not done by the stand-in";
        Console.Error.WriteLine(msg);
        Trace.WriteLine(msg);
    }
}
