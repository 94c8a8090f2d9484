using System;
using UnityEngine;

/// <summary>
/// Screen helpers: the boot splash and screenshots.
/// </summary>
public static class ScreenUtil
{
    public enum ERescalingMethod
    {
        BILINEAR
    }

    /// <summary>
    /// Removes the boot splash once the first scene is shown. The splash is the player's launch
    /// image: once frames run there is none left to remove.
    /// </summary>
    public static void Destroy()
    {
    }

    public static Texture2D TakeScreenshot(int width, int height, ERescalingMethod rescalingMethod, Camera camera, Action<byte[]> onScreenshotTaken, Action onFailed)
    {
        throw new NotImplementedException();
    }
}
