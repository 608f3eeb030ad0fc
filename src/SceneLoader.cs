using UnityEngine;
using System.Collections;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using DG.Tweening;


/// <summary>
/// Scene switching. Completion callbacks run in coroutines on the MonoLizer host, so they outlive
/// the scene being unloaded.
/// </summary>
public class SceneLoader : Singleton<SceneLoader>
{
    /// <summary>
    /// 传场景名称跳转
    /// </summary>
    /// <param name="sceneName">场景名</param>
    /// <param name="func">跳转场景后的回调</param>
    public void LoadSceneByName(string sceneName, UnityAction func = null)
    {
        SceneManager.LoadScene(sceneName);
        MonoLizer.Instance.StartRoutine(ReallyLoadSceneByName(sceneName, func));
    }

    IEnumerator ReallyLoadSceneByName(string sceneName, UnityAction func)
    {
        // LoadScene takes effect on the next frame, also when it reloads the active scene.
        yield return null;
        while (SceneManager.GetActiveScene().name != sceneName)
        {
            yield return null;
        }
        DOTween.Clear(false);
        func?.Invoke();
    }



    /// <summary>
    /// 传场景序号来跳转
    /// </summary>
    /// <param name="sceneIndex">场景序号</param>
    /// <param name="func">跳转场景后的回调</param>
    public void LoadSceneByIndex(int sceneIndex, UnityAction func = null)
    {
        //直接跳转  -  同步加载场景
        SceneManager.LoadScene(sceneIndex); 

        //事件监听协程 - 等场景就绪后执行回调方法参数传递进来的func（事件方法）
        MonoLizer.Instance.StartRoutine(ReallyLoadSceneAsyncIndex(sceneIndex, func));
    }

    IEnumerator ReallyLoadSceneAsyncIndex(int sceneIndex, UnityAction func)
    {
        // LoadScene takes effect on the next frame, also when it reloads the active scene, so wait
        // for that frame, then poll until the new scene is active.
        yield return null;
        while (SceneManager.GetActiveScene().buildIndex != sceneIndex)
        {
            //下一帧在判断一次
            yield return null;
        }


        //切换到新场景后，同步清理掉Tween动画
        DOTween.Clear(false);

        //如果不为空就执行这个委托函数方法
        if (func != null)
        {
            func();
        }
    }

    /// <summary>
    /// 传场景名称异步跳转
    /// </summary>
    public void LoadSceneAsyncByName(string sceneName, UnityAction func = null)
    {
        //事件监听协程 - 等场景就绪后执行回调方法参数传递进来的func（事件方法）
        MonoLizer.Instance.StartRoutine(ReallyLoadSceneAsync(sceneName, func));
    }


    IEnumerator ReallyLoadSceneAsync(string sceneName, UnityAction func)
    {
        AsyncOperation ao = SceneManager.LoadSceneAsync(sceneName);

        // The loop stops as soon as isDone is true, so the last published progress is the value
        // from the frame before completion.
        while (!ao.isDone)
        {
            //加载进度的百分比就通过事件中心模块 去分发出去 外面想用的话就可以获取到并且使用
            EventCenter.Publish<float>(GameEvent.ProgressUpdated, ao.progress);

            //下一帧在判断一次
            yield return null;
        }

        yield return ao;

        //如果不为空就执行这个委托函数方法
        if (func != null)
        {
            func();
        }
    }

    /// <summary>
    /// 跳转到第一个场景
    /// </summary>
    public void LoadFirstScene()
    {
        // Index 0 is the first scene in the build settings.
        Singleton<SceneLoader>.Instance.LoadSceneByIndex(0, null);
    }
}
