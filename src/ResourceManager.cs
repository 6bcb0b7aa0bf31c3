using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;
using Ionic.Zlib;
using System.IO;

public class ResourceManager : MonoBehaviour
{
    public static ResourceManager Instance = null;
    void Awake()
    {
        Instance = this;
    }

   
    private WWW curResWWW;
    [SerializeField] private string abServerUrl = "http://192.168.199.131";
    private string fileDir = string.Empty;
    public string curProgressBar = string.Empty;
    void Start()
    {
        fileDir = string.Format("file://{0}/_AssetBunldes/",Directory.GetParent(Application.dataPath));
    }

    /// <summary>
    /// A null or empty resName ends the coroutine without calling either callback. A different
    /// resVersion makes LoadFromCacheOrDownload fetch the bundle again instead of reusing the
    /// cached copy.
    /// </summary>
    public IEnumerator DownloadResource(string resName, int resVersion, Action<AssetBundle> callBack, Action<string> errorBack)
    {
        if (!string.IsNullOrEmpty(resName))
        {
            string abUrl = abServerUrl + "/" + resName;
            WWW abWWW = WWW.LoadFromCacheOrDownload(abUrl, resVersion);
             curResWWW = abWWW;
            yield return abWWW;

            AssetBundle sceneAb = null;

            if (abWWW.isDone)
            {
                if (!string.IsNullOrEmpty(abWWW.error))
                {
                    errorBack("www error!");
                }
                else
                {
                    sceneAb = abWWW.assetBundle;
                    callBack(sceneAb);
                }
            }
        }
    }

    void Update()
    {
        // Progress text has the form "url~~~progress", with progress from 0 to 1; it stays refreshed
        // after the download is done, so it ends at 1.
        if (curResWWW != null && curProgressBar != null)
        {
            curProgressBar = curResWWW.url + "~~~" + curResWWW.progress.ToString();
        }
    }

}
