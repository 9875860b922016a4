using UnityEngine;
using System.Collections;
using System.IO;

public class AsyncGetImage : MonoBehaviour
{
    /// <summary>
    /// Folder for cached images, set in Awake; every cache file is this path plus "/" plus
    /// url.GetHashCode().
    /// </summary>
    private string _asyncImagePath;//图片存储路径     
    /// <summary>
    /// Payload of the LoadImageComplete message: the caller fills serieID, and the loader sets
    /// waterMarkImage before sending. Being a struct, it is copied into each call, so the caller's
    /// own value is not changed.
    /// </summary>
    public struct Struct_WaterMark
    {
        public string serieID;
        public Texture2D waterMarkImage;
    }
    // Use this for initialization
    void Start()
    {

    }

    void Awake()
    {
        //下载资源的指定路径，经过测试如果将路径设置在Resources目录下，Texture2D.SaveImageToAssets和File.WriteAllBytes这两种办法都不起作用。             

        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            _asyncImagePath = Application.temporaryCachePath;

        }
        else if (Application.platform == RuntimePlatform.Android)
        {
            _asyncImagePath = Application.temporaryCachePath;
        }
        else
        {//windows平台   
            // Other platforms write beside the project data, in a folder made here when missing.
            _asyncImagePath = Application.dataPath + "/ImageCache";
            Directory.CreateDirectory(_asyncImagePath);
        }
    }

    // Update is called once per frame
    void Update()
    {

    }
    /// <summary>
    /// 根据传入的URL显示一张网络图片
    /// </summary>
    /// <param name="url">网络图片url</param>
    /// <param name="texture">用来显示图片的UITexture</param>
    public void SetAsyncImage(string url, UITexture texture)
    {
        if (string.IsNullOrEmpty(url))
        {
            Debug.Log("url is null ");
            return;
        }

        // A missing cache file means a download; otherwise the cached file is read, though
        // LoadLocalImage may still fall back to a download.
        if (!File.Exists(_asyncImagePath + "/" + url.GetHashCode()))
        {
            Debug.Log("No such image file!"+_asyncImagePath+"/"+url.GetHashCode());

            StartCoroutine(DownlaodImage(url, texture));
        }
        else
        {
            StartCoroutine(LoadLocalImage(url, texture));
        }
    }


    IEnumerator DownlaodImage(string url, UITexture texture)
    {
        WWW www = new WWW(url);
        yield return www;
        // On failure the error is only logged: no texture is set, nothing is cached and no fade
        // starts.
        if (www.error != null)
        {
            Debug.Log("!!!!" + www.error);
        }
        else
        {
            Texture2D image = www.texture;

            byte[] pngData = image.EncodeToPNG();
            File.WriteAllBytes(_asyncImagePath + "/" + url.GetHashCode(), pngData);//将图片保存至缓存路径

            texture.mainTexture = image;

            // The fade checks the UITexture on this object, not the passed one, and starts only
            // when its alpha is exactly 0; TweenAlpha then brings alpha to 1 over one second.
            if (GetComponent<UITexture>() != null && GetComponent<UITexture>().alpha == 0f)
            {
                TweenAlpha.Begin(gameObject, 1f, 1f);
            }
        }
    }

    IEnumerator LoadLocalImage(string url, UITexture texture)
    {
        string filePath = "file:///" + _asyncImagePath + "/" + url.GetHashCode();

        string checkPath = _asyncImagePath + "/" + url.GetHashCode();
        FileInfo fileInfo = null;

        fileInfo = new FileInfo(checkPath);
        System.Diagnostics.FileVersionInfo info;
        info = System.Diagnostics.FileVersionInfo.GetVersionInfo(checkPath);
        // Cached files of 1024 bytes or less are downloaded again instead: 1024 bytes gives
        // Ceiling(1.0) = 1, which is not above 1, while 1025 bytes gives 2 and loads from disk.
        if (System.Math.Ceiling((fileInfo.Length / 1024.0)) > 1)
        {
            WWW www = new WWW(filePath);
            yield return www;
            texture.mainTexture = www.texture;
            if (GetComponent<UITexture>() != null && GetComponent<UITexture>().alpha == 0f)
            {
                TweenAlpha.Begin(gameObject, 1f, 1f);
            }
        }
        else
        {
            StartCoroutine(DownlaodImage(url, texture));
        }
    }

    /// <summary>
    /// 根据传入的URL显示一张网络图片
    /// </summary>
    /// <param name="url">网络图片url</param>
    /// <param name="messgeToSend">加载完成后接收LoadImageComplete消息的对象</param>
    /// <param name="data">随消息一起发送的水印数据</param>
    public void SetAsyncImage(string url, GameObject messgeToSend, AsyncGetImage.Struct_WaterMark data)
    {
        if (!File.Exists(_asyncImagePath + "/" + url.GetHashCode()))
        {
            Debug.Log("No such image file!" + _asyncImagePath + "/" + url.GetHashCode());

            StartCoroutine(DownlaodImage(url, messgeToSend, data));
        }
        else
        {
            StartCoroutine(LoadLocalImage(url, messgeToSend, data));
        }
    }

    IEnumerator DownlaodImage(string url, GameObject messgeToSend, AsyncGetImage.Struct_WaterMark data)
    {
        WWW www = new WWW(url);
        yield return www;
        if (www.error != null)
        {
            Debug.Log("!!!!" + www.error);
        }
        else
        {
            Texture2D image = www.texture;

            byte[] pngData = image.EncodeToPNG();
            // The image is re-encoded as PNG before caching, so the cached file is PNG whatever
            // format the server sent.
            File.WriteAllBytes(_asyncImagePath + "/" + url.GetHashCode(), pngData);//将图片保存至缓存路径
            data.waterMarkImage = image;
            messgeToSend.SendMessage("LoadImageComplete", data);
        }
    }

    IEnumerator LoadLocalImage(string url,GameObject messgeToSend, AsyncGetImage.Struct_WaterMark data)
    {
        string filePath = "file:///" + _asyncImagePath + "/" + url.GetHashCode();

        Debug.Log("getting local image:" + filePath);
        WWW www = new WWW(filePath);
        yield return www;
        // Unlike the texture overload, no size check is made; a read error is logged and no
        // message is sent.
        if (www.error != null)
        {
            Debug.Log("!!!!" + www.error);
        }
        else
        {
            data.waterMarkImage = www.texture;
            messgeToSend.SendMessage("LoadImageComplete", data);
        }
    }
}
