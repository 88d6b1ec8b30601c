/*
 * Downloads AssetBundles through Unity's WWW cache and stores each bundle that loads successfully
 * in a dictionary keyed by bundle name. L4_Asset starts LoadAssetBundleFromWWW as a coroutine,
 * then uses IsDownLoaded and GetLoadedBundles to pull assets out of the stored bundles.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// L4のAssetのAssetBundle読み込みを行うPresenter的なやつ
/// </summary>

public class L4_AssetBundleLoader : MonoBehaviour {
    Dictionary<string, AssetBundle> loadedBundles =new Dictionary<string, AssetBundle>();

    /// <summary>
    /// successAction runs once on success or when the bundle is already stored, errorActoin runs
    /// once on failure, and loadingAction runs once per frame while the download is in progress.
    /// </summary>
    public IEnumerator LoadAssetBundleFromWWW(string assetBundleName, string url, Action loadingAction, Action successAction, Action errorActoin, int version = 1) {
        // A bundle that is already stored is reported as success without a new download, even if
        // url or version differ.
        if(loadedBundles.ContainsKey(assetBundleName)) {
            successAction();
            yield break;
        }
        
        // Waits frame by frame until the cache system is ready, because LoadFromCacheOrDownload
        // depends on it.
        while (!Caching.ready) {
            yield return null;
        }

        Debug.Log("L3_Asset "+assetBundleName+" のダウンロードを開始します" );
        using (var www = WWW.LoadFromCacheOrDownload(url, version)) {
            while (!www.isDone) {
                loadingAction();
                yield return null;
            }


            // Both a WWW error and a missing bundle end the coroutine through errorActoin, and
            // nothing is stored.
            if (www.error != null) {
                Debug.LogError("L3_Asset "+assetBundleName+" のダウンロードに失敗しました" ); 
                errorActoin();
                yield break;
            }
            if(www.assetBundle == null) {
                Debug.LogError("L3_Asset "+assetBundleName+" のダウンロードに失敗しました" ); 
                errorActoin();
                yield break;
            }
            // The bundle is stored before successAction runs, so a callback that calls
            // IsDownLoaded or GetLoadedBundles already sees it.
            loadedBundles[assetBundleName] = www.assetBundle;
            Debug.Log("L3_Asset "+assetBundleName+" のダウンロードが完了しました" );
            successAction();
        }
    }

    
    /// <summary>
    /// ロード済みのAssetBundleを返します
    /// </summary>
    /// <param name="assetBundleName"> AssetBundle <param>
    /// <param name="fileName">AssetBundle内にアセットは複数あるので、BundleFileName内の、読み込みたいアセットの名前かパスを指定 <param>
    /// <param name="loadType"><param>
    public object GetLoadedBundles(string assetBundleName,string fileName, Type loadType=null) {
        //指定attestBundleがない（LoadFromCacheOrDownloadで呼ばれているはずなので、ContainsKeyでチェックを行っているのは安全性のため
        if(!loadedBundles.ContainsKey(assetBundleName)) {
            // Returns null for a bundle that was never stored.
            return null;
        }

        //AssetBundleからAssetを読み込んで返す
        if(loadType == null) {
            // When no type is given, the untyped LoadAsset overload is used.
            return loadedBundles[assetBundleName].LoadAsset(fileName);
        }
        return loadedBundles[assetBundleName].LoadAsset(fileName, loadType);
    }

    public bool IsDownLoaded(string name) {
        return loadedBundles.ContainsKey(name);
    }

}
