/*
 * Loads AssetBundles from disk at startup. A bundle named "cc" from a fixed base path supplies a
 * cube, which is swapped out after two seconds by unloading the bundle and reloading it. Start
 * then loads the dependencies that the StreamingAssets manifest lists for "capsule", the capsule
 * itself, and every asset in "plane.abc". Start runs as a coroutine, so UpdateCube proceeds
 * alongside it.
 */
using System.Collections;
using System.IO;
using UnityEngine;
   


public class DiskAssetBundleLoader : MonoBehaviour
{
    /// <summary>
    /// Bundle names are appended without a separator, so the path must end with one.
    /// </summary>
    [SerializeField] string mBasePath = "E:\\GameDemo\\AssetBundleDemo\\AssetBundles\\StandaloneWindows\\";

    // Start is called before the first frame update
    IEnumerator Start()
    {
        
        AssetBundle cubeBundle = AssetBundle.LoadFromFile(mBasePath + "cc");
        GameObject cube = cubeBundle.LoadAsset<GameObject>("cube");
        StartCoroutine(UpdateCube(cubeBundle, Instantiate(cube)));
        AssetBundle manifestBundle = AssetBundle.LoadFromFile(Path.Combine(Application.streamingAssetsPath, "StandaloneWindows"));
        AssetBundleManifest manifest= manifestBundle.LoadAsset<AssetBundleManifest>("AssetBundleManifest");
        string[] dependencies= manifest.GetAllDependencies("capsule");
        foreach (string dependency in dependencies)
        {
            // Dependencies are loaded before capsule so its references resolve. The returned
            // bundles are not kept.
            AssetBundle.LoadFromFile(Path.Combine(Application.streamingAssetsPath, dependency));
            Debug.Log("depencies of capsule: " + dependency + ", ");
        }
        // Loads an AssetBundle.
        AssetBundle capsuleBundle = AssetBundle.LoadFromFile(Path.Combine(Application.streamingAssetsPath,"capsule"));
        if (capsuleBundle == null)
        {
            Debug.Log("Failed to load AssetBundle!");
            yield break;
        }

        // Loads a GameObject from an AssetBundle.
        Instantiate(capsuleBundle.LoadAsset<GameObject>("capsule"));
        var assets = AssetBundle.LoadFromFile(Path.Combine(Application.streamingAssetsPath, "plane.abc")).LoadAllAssets();
        // The cast throws if any asset in the bundle is not a GameObject.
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
        bundle = AssetBundle.LoadFromFile(mBasePath + "cc");
        var assets = bundle.LoadAllAssets();
        // Places the bundle's first asset at (1,1,1). This assumes the bundle holds at least one
        // asset.
        Instantiate(assets[0],new Vector3(1,1,1), Quaternion.identity);
        
    }
    // Update is called once per frame
    void Update()
    {
        
    }
}
