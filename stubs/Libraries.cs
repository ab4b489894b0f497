// Stand-ins for three outside libraries that no registry serves: the on-screen joystick's input
// manager (handing on to the engine stand-in's axes), an analytics service and an ad service.
// Nothing is sent anywhere.
using System.Collections.Generic;

namespace CnControls
{
    public static class CnInputManager
    {
        public static float GetAxis(string axisName) { return UnityEngine.Input.GetAxis(axisName); }
    }
}

/// <summary>
/// Keeps the screen names logged.
/// </summary>
public class GoogleAnalyticsV4
{
    static GoogleAnalyticsV4 instance = new GoogleAnalyticsV4();
    public List<string> screens = new List<string>();
    public static GoogleAnalyticsV4 getInstance() { return instance; }
    public void LogScreen(string title) { screens.Add(title); }
}

/// <summary>
/// Records that the banner was removed.
/// </summary>
public static class MoPubAds
{
    public static bool bannerDestroyed;
    public static void destroyBanner() { bannerDestroyed = true; }
}
