using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Loads a character asset bundle (data.mPath, file:// or http://), instantiates the character
/// and hands it on through OnLoadComplete. Requests made during a load wait their turn.
/// </summary>
public class CharacterAssetLoader2 : MonoBehaviour
{
    public delegate void LoadCompleteDelegate(GameObject character, CharacterData data);

    public delegate void ErrorDelegate(string error);

    public event LoadCompleteDelegate OnLoadComplete;

    public event ErrorDelegate OnErrorOccor;

    private Queue<CharacterData> requests = new Queue<CharacterData>();

    private bool isLoading;

    #region 获取接口
    private static CharacterAssetLoader2 _instance;
    /// <summary>
    /// The scene's loader; made on first use. Not kept across scenes.
    /// </summary>
    public static CharacterAssetLoader2 GetInstance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<CharacterAssetLoader2>();
                if (_instance == null)
                {
                    _instance = new GameObject("CharacterAssetLoader2").AddComponent<CharacterAssetLoader2>();
                }
            }
            return _instance;
        }
    }
    #endregion

    public void StartLoadAsset(CharacterData data)
    {
        requests.Enqueue(data);
        if (!isLoading)
        {
            isLoading = true;
            StartCoroutine(LoadRequests());
        }
    }

    public void TestDownLoad(string url)
    {
        StartCoroutine(TestStartDownLoad(url));
    }

    /// <summary>
    /// Loads the bundle at url as a test character (IDs "test", pose1/face1, no limits) and ends
    /// once the load has finished.
    /// </summary>
    public IEnumerator TestStartDownLoad(string url)
    {
        string json = "{\"mPath\":\"" + url + "\",\"mSerieID\":\"test\",\"mCharacterID\":\"test\","
            + "\"mSelectPose\":\"pose1\",\"mSelectFace\":\"face1\",\"mPoseList\":[],\"mFaceList\":[]}";
        StartLoadAsset(new CharacterData(json));
        while (isLoading)
        {
            yield return null;
        }
    }

    private IEnumerator LoadRequests()
    {
        while (requests.Count > 0)
        {
            CharacterData data = requests.Dequeue();
            WWW www = new WWW(data.mPath);
            yield return www;
            // A failure in the handlers must not stop the queue.
            try
            {
                LoadCharacter(www, data);
            }
            catch (System.Exception e)
            {
                RaiseError("load character failed: " + e.Message);
            }
        }
        isLoading = false;
    }

    private void LoadCharacter(WWW www, CharacterData data)
    {
        if (!string.IsNullOrEmpty(www.error))
        {
            RaiseError("load character failed: " + www.error + " (" + data.mPath + ")");
            return;
        }
        AssetBundle bundle = www.assetBundle;
        if (bundle == null)
        {
            RaiseError("no asset bundle at " + data.mPath);
            return;
        }

        // The prefab named after the character, else the bundle's first GameObject.
        GameObject prefab = bundle.LoadAsset(data.mCharacterID) as GameObject;
        if (prefab == null)
        {
            GameObject[] all = bundle.LoadAllAssets<GameObject>();
            if (all.Length > 0)
            {
                prefab = all[0];
            }
        }
        GameObject character = null;
        if (prefab != null)
        {
            character = Instantiate(prefab) as GameObject;
            if (character.GetComponent<CCharacter>() == null)
            {
                character.AddComponent<CCharacter>();
            }
        }
        // The same bundle file is loaded again for later characters, so it is released now; the
        // instance stays.
        bundle.Unload(false);

        if (character == null)
        {
            RaiseError("no character in " + data.mPath);
            return;
        }
        if (OnLoadComplete != null)
        {
            OnLoadComplete(character, data);
        }
    }

    private void RaiseError(string error)
    {
        if (OnErrorOccor != null)
        {
            OnErrorOccor(error);
        }
    }
}
