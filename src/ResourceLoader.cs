using System.Collections;
using UnityEngine;
using UnityEngine.Events;


/// <summary>
/// Wrapper over Resources for loading, instantiating and unloading. Async loads run as coroutines
/// on the MonoLizer host.
/// </summary>
public class ResourceLoader : Singleton<ResourceLoader>
{

    #region 资源加载方法

    /// <summary>
    /// 同步加载GameObject类资源（会实例化该对象Instantiate.）
    /// </summary>
    public GameObject InstantiateResource(string path)
    {
        //  path 参数传递的 是查找的路径
        GameObject go = LoadResource<GameObject>(path);
        //没有找到资源
        if (!go)
        {
            return null;
        }
        // Returns a clone; the loaded prefab itself stays cached by Resources.
        return Object.Instantiate(go);
    }


    /// <summary>
    /// 异步加载GameObject类对象（会实例化该对象Instantiate.）
    /// </summary>
    /// <param name="path"></param>
    /// <param name="cb"></param>
    public void LoadGameObjectAsync(string path, UnityAction<GameObject> cb)
    {
        // The callback receives an object that is already instantiated, so callers must not
        // instantiate it again.
        StartAsyncLoad<GameObject>(path, cb);
    }

    /// <summary>
    /// 销毁GameObject对象
    /// </summary>
    /// <param name="go"></param>
    public void DestroyResource(GameObject go)
    {
        Object.Destroy(go);
    }

    /// <summary>
    /// 同步加载Unity对象
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="path"></param>
    /// <returns></returns>
    public T LoadResource<T>(string path) where T : Object
    {
       // Path is relative to a Resources folder, with no file extension. Returns null when nothing
       // of type T is found there.
       return Resources.Load<T>(path);
    }


    /// <summary>
    /// 同步加载路径下的所有资源
    /// </summary>
    /// <param name="path">资源路径</param>
    public T[] LoadAllResources<T>(string path) where T : Object
    {
        return Resources.LoadAll<T>(path);
    }


    /// <summary>
    /// 异步加载资源
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="name"></param>
    /// <param name="callBack"></param>
    public void StartAsyncLoad<T>(string name, UnityAction<T> callBack = null) where T : Object
    {
        //开启异步加载协程 提供给外部一个功能
        MonoLizer.Instance.StartRoutine(ReallyLoadAsync(name, callBack));
    }


    /// <summary>
    /// 异步加载资源的协程
    /// </summary>
    /// <returns></returns>
    IEnumerator ReallyLoadAsync<T>(string name, UnityAction<T> callBack = null) where T : Object
    {
        //即便是通过异步加载 但是 也需要用一个对象来接受他
        ResourceRequest request = Resources.LoadAsync<T>(name);
        //等待异步加载完成 会把加载完成得资源放到请求对象的asset属性中
        yield return request;
        //再通过请求对象属性获取加载到的资源并且传入外部委托函数中
        {
            // A failed load ends quietly and the callback never fires, so a caller waiting on it
            // gets nothing.
            if (!request.asset)
            {
                yield break;
            }
            if (request.asset is GameObject)
            {
                // Prefabs are cloned before the handoff; any other type, such as a texture, is
                // passed as the shared asset.
                callBack?.Invoke(Object.Instantiate(request.asset) as T);
            }
            else
            {
                callBack?.Invoke(request.asset as T);
            }
           
        }
    }

    #endregion


    #region 资源卸载

    /// <summary>
    /// 卸载已经加载过的资源，主要是为了减少资源内存的使用
    /// </summary>
    /// <param name="obj"></param>

    public void UnloadAsset(Object obj)
    {
        //释放资源
        Resources.UnloadAsset(obj);
    }




    /// <summary>
    /// 释放所有未使用的资源
    /// </summary>
    public void UnloadUnused()
    {
        // Returns an AsyncOperation that is not awaited here, so memory is freed later, not by the
        // time this returns.
        Resources.UnloadUnusedAssets();
    }


    #endregion
}
