/*
 * Shows a plain class driven by MonoLizer. The component registers the object's Update as a
 * per-frame callback and starts its coroutine through MonoLizer. When the component is destroyed
 * it removes the callback again.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Events;

class MonoLizerDemo : MonoBehaviour
{
    DelayedUpdater updater;

    //演示一个普通的类是怎么在里面添加Mono的生命周期函数（Update）和协程的
    private void Start()
    {
        //把DelayedUpdater类的Update作为MonoLizer的UnityAction更新接口
        updater = new DelayedUpdater();
        // OnDestroy removes the updater again.
        Singleton<MonoLizer>.Instance.AddUpdateCallback(updater.Update);

        Singleton<MonoLizer>.Instance.StartRoutine(updater.WaitTwoSeconds());
    }

    private void OnDestroy()
    {
        // The null check covers destruction before Start has run.
        if (updater != null)
            Singleton<MonoLizer>.Instance.RemoveUpdateCallback(updater.Update);
    }
}

class DelayedUpdater
{
    public void Update()
    {

    }


    public IEnumerator WaitTwoSeconds()
    {
        yield return new WaitForSeconds(2f);
    }
}
