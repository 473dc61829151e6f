using System.Collections;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

public class CaptureScreenshot : MonoBehaviour
{
    public Texture2D Screenshot { get; private set; }
    void Start()
    {
        // Half-size placeholder; the capture routine resizes it to the capture rectangle before
        // reading pixels.
        Screenshot = new Texture2D(Screen.width / 2, Screen.height / 2);
    }


    /// <summary>
    /// Takes a screenshot and shows the screenshot popup.
    /// </summary>
    public void TakeScreenshot()
    {
        StartCoroutine(ScreenshotRoutine());
    }


    /// <summary>
    /// Routine for taking a screenshot.
    /// </summary>
    /// <returns>The routine.</returns>
    IEnumerator ScreenshotRoutine()
    {
        yield return new WaitForSeconds(0.01f);

        CaptureIOS();
    }


    /// <summary>
    /// Captures a screenshot on an IOS platform
    /// by starting a routine.
    /// </summary>
    private void CaptureIOS()
    {
        // Captures a square of screen-width sides starting a quarter of the screen height up, so a
        // 1080x1920 screen reads 1080x1080 from y=480.
        StartCoroutine(CaptureIOS(new Rect(0, Screen.height / 4, Screen.width, Screen.width), 0, 0));
    }


    /// <summary>
    /// Actually captures the screenshot from the given coordinates.
    /// </summary>
    /// <param name="source">The rectangle source from which the screenshot will be taken from</param>
    /// <param name="destX">The x coordinate of the texture</param>
    /// <param name="destY">The y coordinate of the texture</param>
    private IEnumerator CaptureIOS(Rect source, int destX, int destY)
    {
        // ReadPixels must run after rendering finishes, otherwise it reads an incomplete frame
        // buffer.
        yield return new WaitForEndOfFrame();

        // The texture must cover the destination offset plus the source size, or ReadPixels would
        // write outside it.
        int newWidth = destX + Mathf.RoundToInt(source.width);
        int newHeight = destY + Mathf.RoundToInt(source.height);

        if (Screenshot == null)
        {
            Screenshot = new Texture2D(newWidth, newHeight, TextureFormat.RGB24, false);
        }
        else if (Screenshot.width != newWidth || Screenshot.height != newHeight)
        {
            Screenshot.Resize(newWidth, newHeight);
        }

        // Waits a second frame so the resize is not followed by reading the same frame's buffer.
        yield return new WaitForEndOfFrame();

        Screenshot.ReadPixels(source, destX, destY, false);
        // Apply uploads the read pixels; without it the sprite would show stale texture data.
        Screenshot.Apply();

        var screenShotRect = new Rect(0, 0, Screenshot.width, Screenshot.height);

        Sprite screenshotSprite = Sprite.Create(Screenshot, screenShotRect, Vector2.zero);
        IngameUIManager.Instance.GameOverPage.SetScreenshot(screenshotSprite);

        byte[] bytes = Screenshot.EncodeToPNG();
        string fileName = "Screenshot.png";
        string pathToSave = Application.persistentDataPath + "/" + fileName;
        // Overwrites the same file on every capture, so only the latest screenshot is kept.
        File.WriteAllBytes(pathToSave, bytes);
    }

}
