// Stand-in for the screenshot plug-in: the screen capture (blank, as the renderer is not rebuilt)
// written as a file, and the shot counter kept in PlayerPrefs.
using System.Collections;
using System.IO;
using UnityEngine;

public static class ScreenshotManager
{
    public static int ScreenShotNumber
    {
        get { return PlayerPrefs.GetInt("ScreenShotNumber"); }
        set { PlayerPrefs.SetInt("ScreenShotNumber", value); }
    }

    /// <summary>Writes the capture as fileName, creating its folder; album and callback are not used here.</summary>
    public static IEnumerator Save(string fileName, string albumName, bool callback)
    {
        string folder = Path.GetDirectoryName(Path.GetFullPath(fileName));
        Directory.CreateDirectory(folder);
        File.WriteAllBytes(fileName, CaptureCamera(fileName).EncodeToJPG());
        yield return null;
    }

    public static Texture2D CaptureCamera(string fileName)
    {
        Texture2D capture = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, false);
        capture.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
        capture.Apply();
        return capture;
    }
}
