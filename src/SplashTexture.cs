/*
 * Plays a list of splash entries on one Image in a coroutine. An entry with a sprite fades in,
 * every entry then holds for its duration and fades out, and IsPlaying is true from start to end.
 * OnPointerClick records a click and every LateUpdate clears it, so a click counts only in its own
 * frame. In that frame it cuts short the current fade-in or hold when skipping is allowed for that
 * entry or globally.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

[RequireComponent(typeof(Image))]
public class SplashTexture : MonoBehaviour
    ,IPointerClickHandler//#R 用于检测是否点击过
{
    [System.Serializable]
    public class SplashTexturInfo
    {
        public Sprite m_Sprite = null;
        public string m_Texture = null;
        public float m_FadeIn = 0;
        public float m_FadeOut = 0;
        public float m_Duration = 0;
        public bool m_CanSkip = false;
    }

    [SerializeField]
    protected bool m_AllowSkip = false;

    [SerializeField]
    protected bool m_AllowAllSkip = false;//#R

    [SerializeField]
    protected SplashTexturInfo[] m_SplashInfo = new SplashTexturInfo[1];

    private Image target = null;
    protected Image TargetImage
    {
        get
        {
            if (null != target)
            {
                return target;
            }
            return target = gameObject.GetComponent<Image>();
        }
    }

    bool m_Playing = false;

    public bool IsPlaying
    {
        get
        {
            return m_Playing;
        }
        protected set
        {
            m_Playing = value;
        }
    }

    #region #R 点击跳过	

    /// <summary>
    /// #R 是否已经点击
    /// </summary>
    protected bool isClick = false;

    /// <summary>
    /// #R 点击后是否允许跳过(图片静止状态也可以跳过在这里true)
    /// </summary>
    protected bool CanSkipAll
    {
        get
        {
            // Checked only after the last entry; per-entry skipping uses m_AllowSkip or m_CanSkip
            // instead.
            return isClick && m_AllowAllSkip;
        }
    }

    /// <summary>
    /// #R 当前图片是否可以跳过
    /// </summary>
    /// <param name="info"></param>
    /// <returns></returns>
    protected bool CanSkip(SplashTexturInfo info)
    {
        return isClick && (info.m_CanSkip || m_AllowSkip);
    }

	/// <summary>
	/// #R 检测是否点击
	/// </summary>
	/// <param name="eventData"></param>
	public void OnPointerClick(PointerEventData eventData)
	{
		isClick = true;
	}

	/// <summary>
	/// #R 每帧结束时清除点击状态
	/// </summary>
	protected void LateUpdate()
	{
		if (isClick)
		{
			isClick = false;
		}
	}

    #endregion

	public virtual void StartSplash()
	{
		if (null == TargetImage) return;
		StartCoroutine(SplashSequence());
	}

	IEnumerator SplashSequence()//#R
    {
        //开始状态准备
        SplashTexturInfo info = null;
        IsPlaying = true;

        // Hides the image at once (duration 0) so the first entry fades in from transparent; the
        // third argument makes the fade run on unscaled time.
        TargetImage.CrossFadeAlpha(0f, 0f, true);
        for (int i=0; i<m_SplashInfo.Length; ++i)
        {
            info = m_SplashInfo[i];

            // An entry without a sprite skips the fade-in but still waits its duration and
            // fade-out, showing nothing new.
            if (info.m_Sprite)
            {
                TargetImage.sprite = info.m_Sprite;
                // Resizes the rect to the sprite's own pixel size.
                TargetImage.SetNativeSize();
                TargetImage.CrossFadeAlpha(1f, info.m_FadeIn, true);
				
				
				// Advances by frame time and checks for a skip each frame; with m_FadeIn 0.5 at 60
				// fps this is about 30 frames.
				for(float t=0f;t<info.m_FadeIn; t +=Time.deltaTime)
				{
					if (CanSkip(info))
						break;
					yield return null;
				}
            }

            for (float t=0f;t<info.m_Duration; t +=Time.deltaTime)
				{
					if (CanSkip(info))
						break;
				    yield return null;
				}

            TargetImage.CrossFadeAlpha(0f, info.m_FadeOut, true);
            // The fade-out is always waited in full and cannot be skipped.
            yield return new WaitForSeconds(info.m_FadeOut);
        }

        // True only if an all-skip click lands in this exact frame, since LateUpdate clears clicks
        // every frame.
        if (CanSkipAll)
        {
            //#R 让淡出完成
            yield return new WaitForSeconds(0.1f);
        }

        //结束状态过渡
        IsPlaying = false;

    }
}
