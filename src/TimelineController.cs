/*
 * Plays a child PlayableDirector at Start when isOpening is set, or otherwise when the BossOn
 * event arrives, and pauses the game while it runs. The played callback sets timeScale to 0. The
 * stopped callback restores it to 1, hides the director, destroys this object and activates boss
 * if one is assigned.
 */
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.Events;

public class TimelineController : MonoBehaviour
    {

        [TextArea(3, 10)]
    public string usage = "1.将本脚本挂在 PlayableDirector 对象的爹身上\n2. PlayableDirector 对象 的 update mode 设为 Unscale game time\n3. PlayableDirector 对象需要 SetActive 为 false\n4. PlayableDirector 对象 的 PlayOnAwake 设置为 false\n5. 若是Boss登场的动画,BossWrap的爹 Tag 设置为 BossParent 或将其拖入到 Boss 属性中\n6. 主脑相机勾选 [Ignore Time Scale]\n";
    [Header("是否开场动画")]
    public bool isOpening = false;
    [Header("Boss登场动画用,BossWrap预制体")]
    public GameObject boss;

    private PlayableDirector pd;
    void Start()
    {
        // true includes inactive children, because the director stays inactive until it is played.
        pd = GetComponentInChildren<PlayableDirector>(true);
        // Time is frozen while the timeline plays, so the director must advance on unscaled time
        // or it would never finish.
        pd.timeUpdateMode = DirectorUpdateMode.UnscaledGameTime;
        pd.played += OnPlayedCallback;
        pd.stopped += OnStoppedCallback;

        if (isOpening)
        {
            Play();
            return;
        }
        else EventCenter.Subscribe(GameEvent.BossOn, OnBossOn);
        transform.position = new Vector3(0, transform.position.y, 0);
    }

    void OnDestroy()
    {        
        EventCenter.Unsubscribe(GameEvent.BossOn, OnBossOn);
    }

    void Play()
    {
        pd.gameObject.SetActive(true);
        pd.Play();
    }
    
    void OnBossOn()
    {
        pd.gameObject.SetActive(true);
        pd.Play();
    }

    void OnPlayedCallback(PlayableDirector playableDirector)
    {
        Time.timeScale = 0;
    }
    
    void OnStoppedCallback(PlayableDirector playableDirector)
    {
        Time.timeScale = 1;
        pd.gameObject.SetActive(false);
        Destroy(this.gameObject);
        if(boss) boss.SetActive(true);
    }
}
