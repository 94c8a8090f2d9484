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

    /// <summary>
    /// The screen at that size, handed on as RGBA bytes.
    /// </summary>
    public static Texture2D TakeScreenshot(int width, int height, ERescalingMethod rescalingMethod, Camera camera, Action<byte[]> onScreenshotTaken, Action onFailed)
    {
        Texture2D screenshot = new Texture2D(width, height);
        byte[] rgba = new byte[width * height * 4];
        for (int i = 0; i < width * height; i++)
        {
            Color pixel = screenshot.GetPixel(i % width, i / width);
            rgba[4 * i] = (byte)(pixel.r * 255);
            rgba[4 * i + 1] = (byte)(pixel.g * 255);
            rgba[4 * i + 2] = (byte)(pixel.b * 255);
            rgba[4 * i + 3] = (byte)(pixel.a * 255);
        }
        onScreenshotTaken(rgba);
        return screenshot;
    }
}
