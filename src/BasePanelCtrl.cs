/*
 * A base MonoBehaviour for UI panels. On Awake it indexes the components of every descendant by
 * GameObject name, registers the panel with PanelManager, sets the initial open state and sets up
 * an optional fade mask and an optional click-intercept button. FindChild and FindChildren read
 * that index, and InstantiateChild and RemoveChild keep it current when children are added or
 * removed at runtime. Show attaches the intercept button, activates the panel and fades in. Close
 * fades out, waits fadeDuration in a coroutine, then hides or destroys the panel. A single static
 * InterceptMask button is shared by all panels and moved under each panel that shows without its
 * own.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using DG.Tweening;
using System.Collections.Generic;

/// <summary>
/// 面板的基类
/// 各个面板会继承该面板，统一管理
/// 可以将对物体的查找，存储到字典里
/// </summary>
[DisallowMultipleComponent]
public class BasePanelCtrl : MonoBehaviour
{
    //Panel之间 上下级的引用
    [HideInInspector]
    public ProjBasePanelCtrl Parent;
    [HideInInspector]
    public ProjBasePanelCtrl Next;
    [HideInInspector]
    public ProjBasePanelCtrl Pre;

    /// <summary>
    /// 拦截按钮的预设名
    /// </summary>
    public const string Name_InterceptMask = "InterceptMask";

    /// <summary>
    /// 拦截事件按钮
    /// 用于button的点击监听事件
    /// 以及与panel同级添加按钮 可以防止无意义的点击
    /// </summary>
    public Button btnInterceptMask;

    // 拦截外部事件的脚本
    public static Button InterceptMask;
    /// <summary>
    /// Full-screen image whose alpha is tweened to hide or reveal the panel. It is found by the
    /// name "FadeMask" or created in SetButtonInterceptAndFadeMask.
    /// </summary>
    public Image FadeMask;

    /// <summary>
    /// 面板是否被打开
    /// </summary>
    bool isOpen;

    /// <summary>
    /// 关闭动画是否正在播放
    /// </summary>
    bool isClosing;

    /// <summary>
    /// Show returns early while this is true, and Close returns early while it is false.
    /// </summary>
    public bool IsOpen
    {
        get { return isOpen; }
        set { isOpen = value; }
    }

    //字典 用来存储所有子对象上的脚本
    Dictionary<string, List<Component>> controlDic = new Dictionary<string, List<Component>>();

    /// <summary>
    /// 获取面板名字
    /// </summary>
    public static string GetPanelName<T>() where T : ProjBasePanelCtrl
    {
        // Replace removes every "Ctrl" in the name, not just a suffix: a type named LoginPanelCtrl
        // gives "LoginPanel".
        return typeof(T).Name.Replace("Ctrl", "");
    }

    /// <summary>
    /// 面板淡入淡出的时间
    /// </summary>
    [Header("面板淡入淡出的时间")]
    public float fadeDuration = 1f;

    /// <summary>
    /// 是否含有拦截遮罩
    /// </summary>
    [Header("是否需要事件拦截遮罩")]
    public bool isInterceptOuter = true;

    /// <summary>
    /// 是否含有淡入淡出遮罩
    /// </summary>
    [Header("是否需要淡入淡出遮罩")]
    public bool hasFadeMask = true;

    /// <summary>
    /// 面板是否默认打开
    /// </summary>
    [Header("面板是否默认打开")]
    public bool isOpenByDefault;

    /// <summary>
    /// 点击拦截遮罩时是否关闭面板
    /// </summary>

    [Header("点击拦截遮罩时是否关闭面板")]
    public bool isClosePanelOnClickIntercept;

    /// <summary>
    /// 用于淡入淡出效果的canvasGroup组件
    /// </summary>
    protected CanvasGroup canvasGroup;


    /// <summary>
    /// 面板的加载
    /// </summary>
    protected virtual void Awake()
    {
        // The stripped name is the key later passed to RemovePanelInstance in OnDestroy, so
        // "ShopPanel(Clone)" is unregistered as "ShopPanel".
        gameObject.name = gameObject.name.Replace("(Clone)", "");
        // Passing true includes inactive objects and the root itself. Each object's Transform is
        // added first and the passes below append its InputField, Button, Image, Text, Toggle,
        // Slider and ScrollRect. Objects that share a name share one list, so the order here
        // decides what FindChild returns.
        var trans = gameObject.GetComponentsInChildren<Transform>(true);
        foreach (var tran in trans)
        {
            string tmpName = tran.gameObject.name;
            //将物体名字作为字典的key,查找该物体上的控件，作为字典的value
            if (controlDic.ContainsKey(tmpName))
            {
                controlDic[tmpName].Add(tran);
            }
            else
            {
                controlDic.Add(tmpName, new List<Component> { tran });
            }
        }

        var inputFields = gameObject.GetComponentsInChildren<InputField>(true);
        foreach (var inputField in inputFields)
        {
            string tmpName = inputField.gameObject.name;
            //将物体名字作为字典的key,查找该物体上的控件，作为字典的value
            if (controlDic.ContainsKey(tmpName))
            {
                controlDic[tmpName].Add(inputField);
            }
            else
            {
                controlDic.Add(tmpName, new List<Component> { inputField });
            }
        }

        var buttons = gameObject.GetComponentsInChildren<Button>(true);
        foreach (var button in buttons)
        {
            string tmpName = button.gameObject.name;
            //将物体名字作为字典的key,查找该物体上的控件，作为字典的value
            if (controlDic.ContainsKey(tmpName))
            {
                controlDic[tmpName].Add(button);
            }
            else
            {
                controlDic.Add(tmpName, new List<Component> { button });
            }
        }

        var images = gameObject.GetComponentsInChildren<Image>(true);
        foreach (var image in images)
        {
            string tmpName = image.gameObject.name;
            //将物体名字作为字典的key,查找该物体上的控件，作为字典的value
            if (controlDic.ContainsKey(tmpName))
            {
                controlDic[tmpName].Add(image);
            }
            else
            {
                controlDic.Add(tmpName, new List<Component> { image });
            }
        }

        var texts = gameObject.GetComponentsInChildren<Text>(true);
        foreach (var text in texts)
        {
            string tmpName = text.gameObject.name;
            //将物体名字作为字典的key,查找该物体上的控件，作为字典的value
            if (controlDic.ContainsKey(tmpName))
            {
                controlDic[tmpName].Add(text);
            }
            else
            {
                controlDic.Add(tmpName, new List<Component> { text });
            }
        }

        var toggles = gameObject.GetComponentsInChildren<Toggle>(true);
        foreach (var toggle in toggles)
        {
            string tmpName = toggle.gameObject.name;
            //将物体名字作为字典的key,查找该物体上的控件，作为字典的value
            if (controlDic.ContainsKey(tmpName))
            {
                controlDic[tmpName].Add(toggle);
            }
            else
            {
                controlDic.Add(tmpName, new List<Component> { toggle });
            }
        }

        var sliders = gameObject.GetComponentsInChildren<Slider>(true);
        foreach (var slider in sliders)
        {
            string tmpName = slider.gameObject.name;
            //将物体名字作为字典的key,查找该物体上的控件，作为字典的value
            if (controlDic.ContainsKey(tmpName))
            {
                controlDic[tmpName].Add(slider);
            }
            else
            {
                controlDic.Add(tmpName, new List<Component> { slider });
            }
        }

        var scrollRects = gameObject.GetComponentsInChildren<ScrollRect>(true);
        foreach (var scrollRect in scrollRects)
        {
            string tmpName = scrollRect.gameObject.name;
            //将物体名字作为字典的key,查找该物体上的控件，作为字典的value
            if (controlDic.ContainsKey(tmpName))
            {
                controlDic[tmpName].Add(scrollRect);
            }
            else
            {
                controlDic.Add(tmpName, new List<Component> { scrollRect });
            }
        }

        //将Panel添加到PanelMgr
        Singleton<PanelManager>.Instance.AddPanel(this.gameObject);

        //初始化设置面板状态
        if (isOpenByDefault)
        {
            // The initial state follows isOpenByDefault. A panel that starts open already has
            // IsOpen true, so a later Show returns early.
            OpenPanel();
        }
        else
        {
            HidePanel();
        }

        // This runs after the initial OpenPanel or HidePanel, so a panel's own InterceptMask or
        // FadeMask child is found whether or not it starts open.
        SetButtonInterceptAndFadeMask();

        // Unity's null check is false once the shared button is destroyed, so another panel's
        // Awake rebuilds it.
        if (!InterceptMask)
            CreateInterceptMask();
    }


    /// <summary>
    /// The change to active state is delegated to UnityExtensions, and IsOpen is kept in step with
    /// it.
    /// </summary>
    protected void OpenPanel()
    {
        UnityExtensions.ActivateOthers(gameObject, "tip");
        IsOpen = true;
    }

    protected void HidePanel()
    {
        UnityExtensions.DeactivateOthers(gameObject, "tip");
        IsOpen = false;
    }


    //创建拦截外部事件的button
    void CreateInterceptMask()
    {
        // ResourceLoader resolves this through Resources.Load. If the prefab is missing,
        // InstantiateResource returns null and the GetComponent call throws.
        string prefabFullPath = "Prefabs/UI/InterceptMask";
        InterceptMask = Singleton<ResourceLoader>.Instance.InstantiateResource(prefabFullPath).GetComponent<Button>();
        // The panel is looked up at click time, so the one shared button always closes whichever
        // panel it currently sits under.
        InterceptMask.onClick.AddListener(() => { InterceptMask.GetComponentInParent<ProjBasePanelCtrl>().OnInterceptClicked(); });
    }

    void SetButtonInterceptAndFadeMask()
    {
        //将 btnInterceptMask 设置为可点击状态，并赋上点击事件
        btnInterceptMask = FindChild<Button>(Name_InterceptMask);
        // A panel's own child named InterceptMask takes precedence, and AttachInterceptMask then
        // leaves it in place.
        if (btnInterceptMask)
        {
            btnInterceptMask.transform.localScale = Vector3.one;
            btnInterceptMask.onClick.AddListener(OnInterceptClicked);
            // A non-interactable button still blocks raycasts to what lies behind it, but its
            // onClick does not fire.
            if (isClosePanelOnClickIntercept)
                btnInterceptMask.interactable = true;
            else
                btnInterceptMask.interactable = false;

        }
        FadeMask = this.FindChild<Image>("FadeMask");
        // When hasFadeMask is false, an existing mask is destroyed. FadeIn, FadeOut and Show test
        // FadeMask, which reads as null once the object is gone.
        if (FadeMask && !hasFadeMask)
        {
            Destroy(FadeMask.gameObject);
        }
        else if (!FadeMask && hasFadeMask)
        {
            // Setting parent through the property keeps world values, which is why the local scale
            // is reset below. Being added last, the mask draws over the panel's content.
            GameObject goFade = new GameObject("FadeMask") { transform = { parent = transform } };
            FadeMask = goFade.AddComponent<Image>();
            // The mask starts fully transparent, so a panel shown without animation is not
            // covered.
            FadeMask.color = new Color(0, 0, 0, 0);
            //不接收事件监听
            FadeMask.raycastTarget = false;
            // Adding an Image also adds a RectTransform, so this lookup succeeds. Anchors 0..1
            // with a zero sizeDelta stretch the mask to fill the panel.
            RectTransform rect = goFade.GetComponent<RectTransform>();

            rect.localScale = Vector3.one;
            rect.anchorMin = Vector2.zero;
            rect.anchorMax = Vector2.one;
            rect.anchoredPosition = Vector2.zero;
            rect.sizeDelta = Vector2.zero;
        }
    }

    /// <summary>
    /// 获取或添加canvasGroup组件
    /// </summary>
    void InitCanvasGroup()
    {
        canvasGroup = GetComponent<CanvasGroup>();
        if (!canvasGroup)
            canvasGroup = gameObject.AddComponent<CanvasGroup>();
    }

    protected virtual void OnDestroy()
    {
        // Destroying through Close(…, true) or any other means unregisters the panel here.
        Singleton<PanelManager>.Instance.RemovePanelInstance(this.gameObject.name);
    }


    /// <summary>
    /// 给组件按键添加监听事件
    /// </summary>
    /// <param name="compName">组件名</param>
    /// <param name="action">执行方法</param>
    protected virtual void BindButton(string compName, UnityAction action)
    {
        // FindChild returns null for an unknown name, and AddListener then throws, so compName
        // must match an indexed object that has a Button.
        Button btn = FindChild<Button>(compName);
        btn.onClick.AddListener(action);
    }


    /// <summary>
    /// 查找物体下的所有组件，并添加到控件字典中
    /// </summary>
    /// <param name="root">检查游戏物体</param>
    private void AddControls<T>(GameObject root) where T : Component
    {
        //找到该物体上的所有的脚本或者组件
        var components = root.GetComponentsInChildren<T>(true);
        //遍历该自动化对象上的所有的脚本组件
        foreach (var c in components)
        {
            //组件名
            string tmpName = c.gameObject.name;
            //将物体名字作为字典的key,查找该物体上的控件，作为字典的value
            if (controlDic.ContainsKey(tmpName))
            {
                // Same keying as in Awake: objects with equal names append to one list.
                controlDic[tmpName].Add(c);
            }
            else
            {
                controlDic.Add(tmpName, new List<Component> { c });
            }
        }
    }

    /// <summary>
    /// 将物体下的所有组件从控件字典中移除
    /// </summary>
    /// <param name="root">检查游戏物体</param>
    private void RemoveControls<T>(GameObject root) where T : Component
    {
        //找到该物体上的所有的脚本或者组件
        var components = root.GetComponentsInChildren<T>(true);
        //遍历该自动化对象上的所有的脚本组件
        foreach (var c in components)
        {
            //组件名
            string tmpName = c.gameObject.name;
            if (controlDic.ContainsKey(tmpName))
            {
                // Only components are removed. An emptied list stays under its key, so FindChild
                // then returns null and FindChildren returns an empty list for that name.
                controlDic[tmpName].Remove(c);
            }
        }
    }




    /// <summary>
    /// 得到对应名字的对应组件脚本
    /// </summary>
    /// <param name="tmpName"></param>
    /// <returns></returns>
    public T FindChild<T>(string tmpName) where T : Component
    {
        // Returns the first entry of type T in list order. With two objects named "Icon",
        // FindChild<Image>("Icon") returns the Image of the one found first.
        if (controlDic.ContainsKey(tmpName))
        {
            foreach (var component in controlDic[tmpName])
            {
                if (component is T)
                    return component as T;
            }
        }
        // Returns null both for an unknown name and for a name with no component of type T.
        return null;
    }

    /// <summary>
    /// 得到对应名字的所有对应组件脚本
    /// </summary>
    /// <param name="tmpName"></param>
    /// <returns></returns>
    public List<T> FindChildren<T>(string tmpName) where T : Component
    {
        // Gives null for an unknown name, but an empty list for a known name with no T, so callers
        // must handle both.
        if (controlDic.ContainsKey(tmpName))
        {
            List<Component> components = controlDic[tmpName];
            List<T> ts = new List<T>();
            foreach (var component in components)
            {
                if (component is T)
                    ts.Add(component as T);
            }
            return ts;
        }
        return null;
    }

    /// <summary>
    /// 重设panel位置等初始化
    /// </summary>
    public virtual void Reset()
    {
    }

    public virtual void OnShown()
    {
    }

    /// <summary>
    /// 入场动画
    /// </summary>
    public virtual void FadeIn()
    {
        if (!FadeMask)
            return;
        // Starts opaque and fades linearly to transparent. With fadeDuration 1, alpha is 0.5 after
        // half a second.
        UnityExtensions.SetAlpha(FadeMask, 1f);
        FadeMask.DOFade(0f, fadeDuration).SetEase(Ease.Linear);
    }

    /// <summary>
    /// 如果没有自定以拦截按钮，把本类中创建的默认拦截按钮置入panel下
    /// </summary>
    protected virtual void AttachInterceptMask(Transform panelTransform)
    {
        // A panel that opts out of interception gets no shared button, even if it holds one from
        // an earlier Show.
        if (isInterceptOuter == false)
            return;

        // A panel's own mask is kept. If btnInterceptMask is the shared button, it was borrowed
        // earlier and is re-parented again below.
        if (btnInterceptMask && btnInterceptMask != InterceptMask)
            return;
        // The shared mask goes with a panel that is destroyed while holding it; a new one is made.
        if (!InterceptMask)
            CreateInterceptMask();
        btnInterceptMask = InterceptMask;
        // Passing false keeps local transform values, so the prefab's layout holds under the new
        // parent. This also takes the shared button away from whatever panel held it.
        btnInterceptMask.transform.SetParent(panelTransform, false);
        // Sibling index 0 puts the button behind the panel's other children, so it only catches
        // clicks that miss them.
        btnInterceptMask.transform.SetSiblingIndex(0);
        if (isClosePanelOnClickIntercept)
            btnInterceptMask.interactable = true;
        else
            btnInterceptMask.interactable = false;
    }

    /// <summary>
    /// 用于点击拦截按钮时关闭面板
    /// </summary>
    protected virtual void OnInterceptClicked()
    {
        // This fires only when the intercept button is interactable, that is, when
        // isClosePanelOnClickIntercept is set.
        Close(true, false);
    }

    /// <summary>
    /// 面板的开启
    /// </summary>
    /// <param name="isAnimShow">是否播放入场动画</param>
    public virtual void Show(bool isAnimShow = true)
    {
        if (IsOpen)
            return;

        // The button is attached before activation so it is in place on the panel's first visible
        // frame.
        AttachInterceptMask(transform);

        OpenPanel();
        if (isAnimShow )
        {
            FadeIn();
        }
        else if (FadeMask)
        {
            // A close with the fade left the mask opaque.
            UnityExtensions.SetAlpha(FadeMask, 0f);
        }
    }

    /// <summary>
    /// 离场动画
    /// </summary>
    public virtual void FadeOut()
    {
        if (!FadeMask)
            return;
        // Starts transparent and fades to opaque, covering the panel before it is hidden or
        // destroyed.
        UnityExtensions.SetAlpha(FadeMask, 0f);
        FadeMask.DOFade(1f, fadeDuration).SetEase(Ease.Linear);
    }

    /// <summary>
    /// 关闭面板关闭 ，面板会隐藏
    /// 有动画的 会插入动画的时间 影响隐藏时间
    /// </summary>
    /// <param name="isAnimClose">设置是否需要播放动画</param>
    /// <param name="isDestroy">是否销毁面板</param>
    public virtual void Close(bool isAnimClose = true, bool isDestroy = false)
    {
        // IsOpen stays true until the fade ends; a Close during the fade is ignored.
        if (!IsOpen || isClosing)
            return;
        //根据关闭的方式来选择是否需要动画
        if (isAnimClose)
        {
            FadeOut();
            // isClosing blocks repeat calls until CloseRoutine clears it. It stays false if
            // StartCoroutine returns null.
            isClosing = StartCoroutine(CloseRoutine(isDestroy)) != null;
        }
        else
        {
            // Without animation the panel is hidden or destroyed at once, and the mask's alpha is
            // left as it is.
            FadeMaskFadeOutCallback(isDestroy);
        }
    }


    /// <summary>
    /// 用于淡出遮罩淡出后的回调
    /// </summary>
    void FadeMaskFadeOutCallback(bool isDestroy = false)
    {
        // Destroying triggers OnDestroy, which unregisters the panel, while HidePanel sets IsOpen
        // to false.
        if (isDestroy)
            Destroy(this.gameObject);
        else
            HidePanel();
    }

    System.Collections.IEnumerator CloseRoutine(bool isDestroy = false)
    {
        //等待面板的动画播放结束后，在执行关闭面板的操作
        yield return new WaitForSeconds(fadeDuration);
        // The wait matches the fade's length, so the panel disappears just as the mask becomes
        // opaque.
        isClosing = false;
        FadeMaskFadeOutCallback(isDestroy);
    }
    /// <summary>
    /// 切换panel时使用
    /// </summary>
    public virtual void SwitchTo<T>() where T : ProjBasePanelCtrl
    {
        // This panel's fade-out and the target's fade-in run at the same time, since Show is
        // called without waiting.
        Close(true, false);
        Singleton<PanelManager>.Instance.GetPanelCtrl<T>(PanelLayer.Message).Show(true);
    }

    public virtual void SwitchTo(string panelName)
    {
        Close(true, false);
        Singleton<PanelManager>.Instance.GetPanelCtrl(panelName, PanelLayer.Message).Show(true);
    }


    /// <summary>
    /// 实例化子对象
    /// </summary>
    /// <param name="cloneName">实例化的物体名</param>
    /// <param name="parent">父物体的transform</param>
    /// <returns></returns>
    public virtual GameObject InstantiateChild(string cloneName, Transform parent)
    {
        // Resolved through Resources.Load, so a missing path returns null and nothing is indexed.
        GameObject go = Singleton<ResourceLoader>.Instance.InstantiateResource(cloneName); 
        if (!go)
            return null;
        // Passing false keeps local values, and the position and scale are then reset so the child
        // sits at the parent's origin at unit scale.
        go.transform.SetParent(parent, false);
        go.transform.localPosition = Vector3.zero;
        go.transform.localScale = Vector3.one;
        // Only Transforms are indexed for new children, so FindChild<Button> cannot find a button
        // inside them, while FindChild<Transform> can.
        AddControls<Transform>(go);
        return go;
    }

    /// <summary>
    /// 摧毁子对象
    /// </summary>
    /// <param name="go">需要摧毁的物体</param>
    public virtual void RemoveChild(GameObject go)
    {
        // The index is cleaned while the hierarchy still exists, since Destroy removes it at the
        // end of the frame.
        RemoveControls<Transform>(go);
        Destroy(go);
    }

    /// <summary>
    /// 摧毁该物体，并在其父物体下生成新的物体
    /// </summary>
    /// <param name="cloneName"></param>
    /// <param name="parent"></param>
    public GameObject ReplaceChild(string cloneName, Transform parent)
    {
        // Here parent is the object being replaced, and its own parent receives the new instance.
        // Replacing Slot under Grid destroys Slot and instantiates the clone under Grid.
        Transform newParent = parent.parent;
        RemoveChild(parent.gameObject);
        return InstantiateChild(cloneName, newParent);
    }

    public virtual void OnHidden()
    {
    }


    public virtual void OnRefresh()
    {
    }
}
