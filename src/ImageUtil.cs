using System;
using System.Collections;
using UnityEngine;

public static class ImageUtil
{
    /// <summary>
    /// Waits for the end of the frame, reads the screen into a texture and hands it on.
    /// </summary>
    public static IEnumerator CreateScreenshotTexture2D(Action<Texture2D> callback)
    {
        yield return new WaitForEndOfFrame();

        var texture = new Texture2D(Screen.width, Screen.height);
        texture.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
        texture.Apply();

        callback(texture);
    }
}
