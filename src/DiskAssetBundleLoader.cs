using System.Collections;
using System.IO;
using UnityEngine;
   


/// <summary>
/// Loads asset bundles from disk on Start and instantiates what they contain.
/// </summary>
public class DiskAssetBundleLoader : MonoBehaviour
{
    [SerializeField] string mBasePath = "E:\\GameDemo\\AssetBundleDemo\\AssetBundles\\StandaloneWindows\\";

    // Start is called before the first frame update
    IEnumerator Start()
    {
        
        AssetBundle myLoadedAssetBundle = AssetBundle.LoadFromFile(Path.Combine(new string[] { mBasePath + "cc" }));
        GameObject cube = myLoadedAssetBundle.LoadAsset<GameObject>("cube");
        StartCoroutine(UpdateCube(myLoadedAssetBundle, Instantiate(cube)));
        AssetBundle myLoadedAssetBundle2 = AssetBundle.LoadFromFile(Path.Combine(Application.streamingAssetsPath, "StandaloneWindows"));
        // The bundle named after the platform folder holds the AssetBundleManifest. Bundles that
        // "capsule" depends on are loaded first so its assets' references resolve when it is
        // instantiated.
        AssetBundleManifest mainfest= myLoadedAssetBundle2.LoadAsset<AssetBundleManifest>("AssetBundleManifest");
        string[] arraydpence= mainfest.GetAllDependencies("capsule");
        foreach (string strdpence in arraydpence)
        {
            AssetBundle myLoadedAssetBundle3 = AssetBundle.LoadFromFile(Path.Combine(Application.streamingAssetsPath, strdpence));
            Debug.Log("depencies of capsule: " + strdpence + ", ");
        }
        // Loads an AssetBundle.
        AssetBundle myLoadedAssetBundle4 = AssetBundle.LoadFromFile(Path.Combine(Application.streamingAssetsPath,"capsule"));
        // LoadFromFile returns null when the file cannot be loaded; stop here rather than read
        // assets from a null bundle.
        if (myLoadedAssetBundle4 == null)
        {
            Debug.Log("Failed to load AssetBundle!");
            yield break;
        }

        // Loads a GameObject from an AssetBundle.
        Instantiate(myLoadedAssetBundle4.LoadAsset<GameObject>("capsule"));
        // Every asset in this bundle must be a GameObject, or the cast below throws.
        var assets = AssetBundle.LoadFromFile(Path.Combine(Application.streamingAssetsPath, "plane.abc")).LoadAllAssets();
        foreach(var go in assets)
            Instantiate((GameObject)go);
        yield return new WaitForSeconds(0.5f);
        Debug.Log("-- end Start --");
    }

    IEnumerator UpdateCube(AssetBundle bundle, GameObject cube)
    {
        yield return new WaitForSeconds(2f);
        // 执行切换cc换体
        bundle.Unload(true);
        Destroy(cube);
        bundle = AssetBundle.LoadFromFile(Path.Combine(new string[] { mBasePath + "cc" }));
        var goo = bundle.LoadAllAssets();
        // Assumes the reloaded bundle holds at least one asset; an empty array throws here.
        Instantiate(goo[0],new Vector3(1,1,1), Quaternion.identity);
        
    }
    // Update is called once per frame
    void Update()
    {
        
    }
}
