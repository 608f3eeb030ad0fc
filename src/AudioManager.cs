using DG.Tweening;
using UnityEngine;


/// <summary>
/// Background music plays on a single looping source. Sound effects use a pool of AudioSources kept
/// on one persistent object.
/// </summary>
public class AudioManager : Singleton<AudioManager>
{
    private GameObject bgmGo; // BGM载体
    private GameObject seGo; // SE载体
    private AudioSource BGM; // BGM音源

    private float bgmVolume; // 背景音乐音量

    private bool isMute = false; // 静音
    public int seChannelCount = 15; // 最大音效数量

    public override void Init()
    {
        // Repeated calls do nothing after the first.
        if (isInit) return;

        // 各类实物初始化
        if (bgmGo == null)
        {
            bgmGo = new GameObject("BGM");
            GameObject.DontDestroyOnLoad(bgmGo); // 保持管理器不会被删除
            this.BGM = bgmGo.AddComponent<AudioSource>();
            this.BGM.loop = true; // 背景音乐默认循环
            this.BGM.playOnAwake = false;
        }

        if (seGo == null)
        {
            seGo = new GameObject("SE");
            GameObject.DontDestroyOnLoad(seGo); // 保持管理器不会被删除
            seGo.AddComponent<AudioSource>();
        }

        // 声音音量初始化
        bgmVolume = Main.GlobalVars.Volume_BGM;

        isInit = true;
    }

    /// <summary>
    /// 静音开启或关闭
    /// </summary>
    /// <param name="mute">判别开启关闭</param>
    public void SetMute(bool mute)
    {
        // Only the music is muted here; muting its source also silences a fade that is still running.
        // Sound effects that are already playing keep playing.
        this.BGM.mute = mute;
        if (mute)
        {
            isMute = true;
            this.BGM.volume = 0;
        }
        else
        {
            isMute = false;
            this.BGM.volume = bgmVolume;
        }
    }

    /// <summary>
    /// 播放音效
    /// </summary>
    /// <param name="path">音效路径</param>
    public void PlaySe(string path, UnityEngine.Events.UnityAction<AudioSource> callback = null)
    {
        if (string.IsNullOrEmpty(path)) return;
        AudioSource audio = GetIdleSource();
        // The source is picked before the clip loads, so another call may grab the same source in
        // the meantime. When muted, the clip is assigned but not played.
        Singleton<ResourceLoader>.Instance.StartAsyncLoad<AudioClip>(path, (clip) => { if (clip) { audio.clip = clip; callback?.Invoke(audio); if (isMute) return; audio.Play(); } });
    }

    /// <summary>
    /// 获取空闲的audio，如果没有就创建一个
    /// </summary>
    /// <returns>空闲audio</returns>
    private AudioSource GetIdleSource()
    {
        // A source that is idle is reused before a new one is added.
        var sources = seGo.GetComponents<AudioSource>();
        foreach (var item in sources)
        {
            if (!item.isPlaying)
                return item;
        }

        if (sources.Length < seChannelCount)
        {
            return seGo.AddComponent<AudioSource>();
        }
        return seGo.AddComponent<AudioSource>();
    }

    /// <summary>
    /// 播放背景音乐
    /// </summary>
    /// <param name="path">音乐路径</param>
    public void PlayBgm(string path)
    {
        if (string.IsNullOrEmpty(path)) return;
        Singleton<ResourceLoader>.Instance.StartAsyncLoad<AudioClip>(path, OnBgmLoaded);
    }

    private void OnBgmLoaded(AudioClip clip)
    {
        if (clip)
        {
            // The music fades in to the stored volume, not the live source volume.
            this.BGM.PlayWithFadeIn(clip, isMute, this.bgmVolume);
        }
    }
}
