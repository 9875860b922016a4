/*
 * Grabs the screen into a Texture2D and hands it to callbacks the caller registers.
 * InitCaptureScreen stores three callbacks and, one frame later, a capture rect and an RGB24
 * texture sized to match. ClickToCapture starts a coroutine that calls CaptureShow(false) and
 * writes a screenshot file. It can flash the splash callback, then polls until the file appears or
 * about ten seconds pass. It loads the file into a new texture kept in PhotoCompound and passes it
 * to CaptureComplete. isCaptureingImage stops a second capture from starting while one runs, and
 * both the timeout and the normal ending clear it.
 */
using UnityEngine;
using System.Collections;
using System.IO;

public class CaptureScreenAr : MonoBehaviour
{
    private static CaptureScreenAr _instance;

    /// <summary>
    /// CaptureShow and SplashFunction get a boxed bool, and CaptureComplete gets the finished
    /// Texture2D. Each call site checks for null, so any of them may be left unassigned.
    /// </summary>
    public System.Action<object> CaptureComplete, CaptureShow, SplashFunction;
    public bool isCaptureingImage;
    /// <summary>
    /// Holds the RGB24 texture made by StartInit until StartCapture replaces it with the loaded
    /// screenshot; StartCaptureOrigin reads pixels into whichever texture is current.
    /// </summary>
    public Texture2D PhotoCompound;
    Rect captureRect;

    bool isShowSplash = true;

    public static CaptureScreenAr GetInstance
    {
        get { return _instance; }
    }

    void Awake()
    {
        _instance = this;
    }

    /// <summary>
    /// Init the CaptureScreen class
    /// </summary>
    public void InitCaptureScreen(Rect _captureRect, System.Action<object> splashDelegate, System.Action<object> completeDelegate, System.Action<object> onShow)
    {
        SplashFunction = splashDelegate;
        CaptureComplete = completeDelegate;
        CaptureShow = onShow;
        // The rect and the texture are set one frame later, not during this call.
        StartCoroutine(StartInit(_captureRect));
    }

    IEnumerator StartInit(Rect _captureRect)
    {
        yield return new WaitForEndOfFrame();
        captureRect = _captureRect;

        // The texture is the floored rect. A 640.9 x 640.9 rect gives 640 x 640.
        PhotoCompound = new Texture2D(Mathf.FloorToInt(captureRect.width),
            Mathf.FloorToInt(captureRect.height),
            TextureFormat.RGB24, false);

    }

    IEnumerator StartCapture()
    {
        yield return new WaitForSeconds(0.5f);

        if (CaptureShow != null)
        {
            CaptureShow(false);
        }

        // Waiting to the end of the frame lets the CaptureShow(false) change reach a rendered
        // frame before the screenshot is requested.
        yield return new WaitForEndOfFrame();

        // Reset for each capture. The poll below spends 0.1 per 0.1-second wait, so about 100
        // polls (roughly ten seconds) are allowed.
        timeLock = 10F;
   
        string capturePath = Application.persistentDataPath + "/"+"ssss.png";

        if (!Application.isMobilePlatform)
        {
           
            // In the editor and desktop players the screenshot is written next to the project folder
            // rather than into persistentDataPath, so the path goes two levels above dataPath.
            var di = new DirectoryInfo(string.Format("{0}../../", Application.dataPath));
            capturePath = di.FullName+"ssss.png";
        }
        Debug.Log(capturePath); 
        // The old file is removed first so that the File.Exists poll can only succeed for the new
        // screenshot.
        if (File.Exists(capturePath))
        {
            File.Delete(capturePath);
        }
        // Only the file name is passed; the engine resolves it against the same folder capturePath
        // points to, so the two must agree.
        Application.CaptureScreenshot("ssss.png");
        yield return new WaitForEndOfFrame();

        if (CaptureShow != null)
        {
            CaptureShow(true);
        }
        // With the splash enabled, it is switched on for one frame and off on the next.
        if (isShowSplash && SplashFunction != null)
        {
            SplashFunction(true);
        }
        yield return new WaitForEndOfFrame();

        if (isShowSplash && SplashFunction != null)
        {
            SplashFunction(false);
        }
      
        // The file appears after the call returns, so this loop waits for it. On timeout
        // CaptureComplete is never called, although CaptureShow(true) has already run.
        while (!File.Exists(capturePath))
        {
            yield return new WaitForSeconds(0.1f);
            timeLock -= 0.1F;
            Debug.Log("wait...");
            if (timeLock < 0)
            {
                isCaptureingImage = false;
                yield break;
            }
        }
        yield return new WaitForEndOfFrame();

        string loadPath = "file://" + capturePath;
        WWW w = new WWW(loadPath);
        yield return w;
        Texture2D screenshot = new Texture2D(2, 2);
        screenshot.LoadImage(w.bytes);
        w.Dispose();
        screenshot.Apply();

        if (File.Exists(capturePath))
        {
            File.Delete(capturePath);
        }
        yield return new WaitForEndOfFrame();

        // CaptureComplete receives the same texture object that PhotoCompound now holds.
        PhotoCompound = screenshot;


        if (CaptureComplete != null)
        {
            CaptureComplete(PhotoCompound);
        }
        isCaptureingImage = false;

    }
    /// <summary>
    /// Copies a floored sub-rectangle of a readable texture into a new texture of that size. For
    /// x=10.7, y=20.2, width 100.9 and height 50.5, it reads a 100x50 block starting at (10,20).
    /// </summary>
    Texture2D ScaleTextureCutOut(Texture2D originalTexture, float x, float y, float originalWidth, float originalHeight)
    {
        int newX = Mathf.FloorToInt(x);
        int newY = Mathf.FloorToInt(y);
        int newWidth = Mathf.FloorToInt(originalWidth);
        int newHeight = Mathf.FloorToInt(originalHeight);

        Color[] colors = originalTexture.GetPixels(newX, newY,
            newWidth, newHeight);

        Texture2D newTexture = new Texture2D(newWidth, newHeight);

        newTexture.SetPixels(colors);
        newTexture.Apply();

        return newTexture;
    }

    //The Capture Script
    public void ClickToCapture(bool isShowSplashEffect)
    {
        isShowSplash = isShowSplashEffect;
        // A call made while a capture runs starts nothing, logs an error and clears the flag.
        if (!isCaptureingImage)
        {
            isCaptureingImage = true;
            StartCoroutine("StartCapture"); 
        }
        else
        {
            isCaptureingImage = false;
            UnityEngine.Debug.LogError("capture failed");
        }
    }


    /// <summary>
    /// Capture Original
    /// </summary>
    IEnumerator StartCaptureOrigin()
    {
        yield return new WaitForSeconds(0.5f);


        if (CaptureShow != null)
        {
            CaptureShow(false);
        }

        yield return new WaitForEndOfFrame();


        // Runs after WaitForEndOfFrame so the frame is fully rendered, and copies captureRect from
        // the screen into the texture at its origin. The rect and texture come from StartInit, so
        // InitCaptureScreen must have finished first.
        PhotoCompound.ReadPixels(captureRect, 0, 0);
        PhotoCompound.Apply();

        yield return new WaitForEndOfFrame();


        // Unlike StartCapture, this path only ever switches the splash off.
        if (isShowSplash && SplashFunction != null)
        {
            SplashFunction(false);
        }

        if (CaptureShow != null)
        {
            CaptureShow(true);
        }

        yield return new WaitForSeconds(0.1f);

        if (CaptureComplete != null)
        {
            CaptureComplete(PhotoCompound);
        }
        isCaptureingImage = false;

    }

  
    
    string state = string.Empty;
    /// <summary>
    /// Countdown for the screenshot poll in StartCapture, which resets it to 10 before each
    /// capture.
    /// </summary>
    float timeLock = 10F;
}
