// Stand-in for the Google Play OBB Downloader plug-in (GooglePlayDownloader): the expansion file is already on the
// device, so FetchOBB has nothing to download.
using UnityEngine;

public static class GooglePlayDownloader
{
    public static void FetchOBB() { EngineHost.Print("[obb] expansion file already on the device"); }
}
