// Plain stand-in for the Android Ultimate plug-in's controller: not the plug-in. There is no Android
// here: a scheduled notification is told on standard output, one line tagged [notification].
using UnityEngine;

public enum UAUIC_Debug
{
    Disable,
}

public sealed class AndroidUltimatePluginController
{
    static readonly AndroidUltimatePluginController instance = new AndroidUltimatePluginController();

    public static AndroidUltimatePluginController GetInstance() => instance;

    public void SetDebug(UAUIC_Debug debug)
    {
    }

    public void SetDebug(bool debug)
    {
    }

    public void ScheduleNotification(string title, string text, string ticker, int delayMillis, bool sound, bool vibrate)
    {
        Host.Tell("notification", title + " | " + text + " | in " + delayMillis + " ms");
    }
}
