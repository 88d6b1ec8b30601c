/*
 * Registers assets by name as either Resources or AssetBundle entries, then loads or instantiates
 * them by that name. Add fills three parallel dictionaries keyed by asset name, and
 * AddAssetBundleUrl fills a separate map keyed by bundle name. AssetBundle assets go through the
 * one L4_AssetBundleLoader component that Initialize creates. DownloadAssetBundle runs its
 * download coroutine, and Load can return a bundle asset only after that download has stored the
 * bundle. Resources assets need neither Initialize nor a download.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
public class L4_Asset {

    public enum AssetType {
        Resources,
        AssetBundle
    }

    //AssetBundleを取得、生成するやつ
    static L4_AssetBundleLoader assetBundleLoader;
    
    //各情報を格納するやつ
    static Dictionary<string, AssetType> types = new Dictionary<string, AssetType>();
    /// <summary>
    /// For Resources entries this holds the folder path; for AssetBundle entries it holds the
    /// bundle name, which is also the key used by assetUrl and the loader.
    /// </summary>
    static Dictionary<string, string> targets = new Dictionary<string, string>();
    /// <summary>
    /// Holds the resource file name, or the asset name inside the bundle; Add falls back to the
    /// asset name when none is given.
    /// </summary>
    static Dictionary<string, string> fileNames = new Dictionary<string, string>();
    static Dictionary<string, string> assetUrl = new Dictionary<string, string>();

    /// <summary>
    /// Guards Initialize so that repeated calls do not create a second loader GameObject.
    /// </summary>
    static bool isInitialized = false;

    /// <summary>
    /// 初期化
    /// ゲーム実行時に、最初に一回呼ぶ
    /// そうしないとAssetBundleのロードロジックのインスタンスが生成されない
    /// Resourcesのみを読み込むのであればする必要はない
    /// </summary>
    public static void Initialize() {
        if(isInitialized) {
            return;
        }
        GameObject o = new GameObject("L4_AssetBundleLoader");
        L4.DontDestroyOnLoad(o);
        // Load, DownloadAssetBundle and IsDownLoaded reach AssetBundles through this component, so
        // it must exist before they are called on bundle entries.
        assetBundleLoader = o.AddComponent<L4_AssetBundleLoader>();
        isInitialized = true;
    }

    /// <summary>
    /// 新しいAssetを登録
    /// </summary>
    /// <param name="assetName"> AssetBundle指定していた場合のファイル名　Resouces指定の場合は、対象リソースまでのパスを含む  Resources/~~~~.prfab </param>
    /// <param name="assetType"> ResourcesかAssetBundlを指定 </param>
    /// <param name="target"> Resourcesの場合は ファイルまでのパス　AssetBundleの場合はAssetBundleのファイル名 </param>
    /// <param name="fileName"> Resorcesの場合のファイル名の指定 </param>
    public static void Add(string assetName, AssetType assetType, string target, string fileName = "") {
        // A null or empty fileName falls back to assetName, so Add("Enemy", AssetType.Resources,
        // "Prefabs") later loads "Prefabs/Enemy".
        if( String.IsNullOrEmpty(fileName) ) {
            fileName = assetName;
        }
        if(IsAdded(assetName)) {
            Debug.LogWarning("L4.Asset:「"+assetName+"」は既にAddされています。AssetType「"+assetType+"」 target「"+target+"」で上書きされます" );
        }
        // Adding a name a second time overwrites all three entries after the warning above.
        types[assetName] = assetType;
        targets[assetName] = target;
        fileNames[assetName] = fileName;
    }

    /// <summary>
    /// 追加済みかどうかを返す
    /// </summary>
    /// <param name="assetName"> AssetBundle指定していた場合のファイル名　Resouces指定の場合は、対象リソースまでのパスを含む  Resources/~~~~.prfab </param>
    public static bool IsAdded(string assetName) {
        return types.ContainsKey(assetName);
    }


    //AssetBundleをダウンロードするURLを登録する
    public static void AddAssetBundleUrl(string assetBundleName, string url) {
        if(assetUrl.ContainsKey(assetBundleName)) {
            Debug.LogWarning("L4_Asset.AddAssetBundleUrl:「"+assetBundleName+"」は既に登録されています。assetBundleName「"+assetBundleName +"」 url"+url +"」で上書きされます" );
        }
        assetUrl[assetBundleName] = url;
    }
    /// <summary>
    /// Assetをインスタンス化して返す
    /// </summary>
    /// <param name="fileName"> Resouces指定の場合は、対象リソースまでのパスを含む  Resources/~~~~.prfab </param>
    public static GameObject Instantiate(string fileName) {
        GameObject o = null;

        //指定されたファイルが登録されていない場合はエラー
        if(!types.ContainsKey(fileName)) {
            // An unregistered name throws here, whereas Load logs an error and returns null.
            throw new Exception("L4_Asset : ["+fileName+"] is not added!");
        }

        if(types[fileName] == AssetType.Resources) {
            //登録されているパスとファイル名からロードする
            string path = targets[fileName];
            // Appends a trailing slash when it is missing: "Prefabs" becomes "Prefabs/", and
            // "Prefabs/" is kept as is. An empty target makes Substring throw, so targets must be
            // non-empty.
            if( path.Substring(path.Length-1, 1) != "/") {
                path += "/";
            }
            
            o = Resources.Load(path + fileNames[fileName], typeof(GameObject)) as GameObject;
            if(o == null) {
                Debug.LogWarning( "L4_Asset:「"+fileName +"」は Resources.Load( "+path + fileName +" ) の結果Nullでした" );
            }
        } 
        //AssetBundleで読み込む場合
        else if(types[fileName] == AssetType.AssetBundle) {
            // Goes through Load, which returns null when the bundle has not been downloaded yet.
            o = Load(fileName, typeof(GameObject)) as GameObject;
        }
        if(o == null) {
            return null;
        }
        // Returns a new copy of the loaded prefab rather than the prefab itself.
        return GameObject.Instantiate(o);
    }

    /// <summary>
    /// Assetをロードして返す(返り値はobject型なので、必要に応じてキャストしてください)
    /// </summary>
    /// <param name="fileName"> AssetBundle指定していた場合のファイル名　Resouces指定の場合は、対象リソースまでのパスを含む  Resources/~~~~.prfab </param>
    public static object Load(string fileName){ 
        // Forwards with typeof(object) as the type filter, leaving the cast to the caller.
        return Load(fileName, typeof(object) );
    }
    public static object Load(string fileName, System.Type loadType) {
        object o = null;
        if(!types.ContainsKey(fileName)) {
            Debug.LogError("L4_Asset:「"+fileName +"」はAddされていません！");
            return o;
        }
        if(types[fileName] == AssetType.Resources) {
            //登録されているパスとファイル名からロードする
            string path = targets[fileName];
            if( path.Substring(path.Length-1, 1) != "/") {
                path += "/";
            }
            o = Resources.Load(path + fileNames[fileName], loadType);
            if(o == null) {
                Debug.LogWarning( "L4_Asset:「"+fileName +"」は Resources.Load( "+path + fileName +" ) の結果Nullでした" );
            }

        } 
        //AssetBundleで読み込む場合
        else if(types[fileName] == AssetType.AssetBundle) {
            //ダウンロードされていないと返せない
            if(!IsDownLoaded(targets[fileName])) {
                // A bundle asset is available only after DownloadAssetBundle has stored its
                // bundle; until then this path returns null.
                Debug.LogWarning( "L4_Asset:「"+targets[fileName] +"」は ダウンロードされていません" );
                return null;
            }
            // targets supplies the bundle name, and fileNames supplies the asset name or path
            // inside that bundle.
            o = assetBundleLoader.GetLoadedBundles(targets[fileName], fileNames[fileName], loadType);
        }
        return o;
    }
    public static void DownloadAssetBundle(string assetBundleName, Action loadingAction, Action successAction, Action errorAction, int version = 1) {
        if(!assetUrl.ContainsKey( assetBundleName) ) {
            Debug.LogWarning("L4_Asset.DownloadAssetBundle:「"+assetBundleName +"」はURLが登録されていません" );
            // When no URL is registered, errorAction runs synchronously before this method
            // returns.
            errorAction();
            return;
        }
        // The coroutine runs on the loader's GameObject, so the callbacks arrive on later frames;
        // version is passed on to the download cache.
        assetBundleLoader.StartCoroutine(assetBundleLoader.LoadAssetBundleFromWWW(assetBundleName, assetUrl[assetBundleName], loadingAction, successAction, errorAction, version));
    }
    public static bool IsDownLoaded(string assetBundleName) {
        // Checks by bundle name, not by asset name.
        return ( assetBundleLoader.IsDownLoaded( assetBundleName ));
    }
    public static string MultiPlatformAssetUrl(string baseUrl) {
        // Returns baseUrl unchanged.
        return baseUrl;
    }

}
