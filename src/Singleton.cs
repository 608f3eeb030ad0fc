/// <summary>
/// 普通单例基类：Instance 首次访问时创建唯一实例并调用一次 Init
/// </summary>
public class Singleton<T> where T : Singleton<T>, new()
{
    private static T _instance;

    /// <summary>
    /// init 点用于初始化
    /// </summary>
    protected bool isInit;

    public static T Instance
    {
        get
        {
            if (_instance == null)
            {
                // The instance is stored before Init runs, so Init may read Instance again.
                _instance = new T();
                _instance.Init();
            }
            return _instance;
        }
    }

    public virtual void Init()
    {
    }
}
