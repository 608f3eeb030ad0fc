/*
 * Gives each MonoBehaviour type T one shared instance. On first access, Instance finds a scene
 * object of type T or creates a GameObject carrying T, and marks it to survive scene loads when
 * isGlobal is set during play. Static fields of a generic class exist once per T, so each subclass
 * type has its own instance and flags. After OnApplicationQuit, Instance returns null, so no
 * object is created during shutdown.
 */
using UnityEngine;
/// <summary>
/// 单例基类，继承自MonoBehaviour；具有单例模式的属性，但支持：
///     , 全局性访问：isGlobal属性；支持在as相应的Awake方法里， 初始化 isGlobal为true 或者false
/// </summary>
public class SingletonMono<T> : MonoBehaviour where T : MonoBehaviour
{
    private static T _instance;

    // 是否全局；支持在as相应的Awake方法里， 初始化 isGlobal为true 或者false
    protected static bool isGlobal = true;

    /// <summary>
    /// init 点用于初始化
    /// </summary>
    protected bool isInit;

    /// <summary>
    /// 应用是否处于退出状态 ;在应用退出时设置;仅用以内部使用，建议Instance前做判断；  
    /// </summary>
    protected static bool ApplicationIsQuitting { get; private set; }

    /// <summary>
    /// 手动调用初始化
    /// </summary>
    public virtual void Init()
    {

    }

    public static T Instance
    {
        get
        {
            if (ApplicationIsQuitting)
            {
                return null;
            }

            // Unity's == treats a destroyed object as null, so a destroyed instance is looked up
            // again.
            if (_instance == null)
            {
                _instance = (T)FindObjectOfType(typeof(T));

                if (FindObjectsOfType(typeof(T)).Length > 1)
                {
                    return _instance;
                }

                if (_instance == null)
                {
                    GameObject singleton = new GameObject();
                    _instance = singleton.AddComponent<T>();
                    singleton.name = "(singleton) " + typeof(T);

                    if (isGlobal && Application.isPlaying)
                    {
                        DontDestroyOnLoad(singleton);
                    }
                    return _instance;
                }
            }

            return _instance;
        }
    }

    /// <summary>
    /// 在Mono对象Awake方法时调用Init初始化操作；若继承类有进一步的操作，可覆盖此方法
    /// </summary>
    protected virtual void Awake()
    {
        //初始化单例
        Init();
    }

    /// <summary>
    /// 应用退出时标记退出状态，避免退出过程中再生成singleton对象
    /// </summary>
    public void OnApplicationQuit()
    {
        ApplicationIsQuitting = true;
    }
}
