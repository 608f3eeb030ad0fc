/*
 * Runs the stamina bar panel. It loads the stored stamina, using MaxStamina when none is saved,
 * and shows value/max with an mm:ss countdown. Each full Period of real time adds stamina while it
 * is below the maximum. Every change goes through ChangeStamina, which clamps to 0..MaxStamina,
 * refreshes the UI and saves through GameData. The plus and ads buttons request a reward ad, and
 * PlusStaminaByAd adds PlusAmout. Reading and RmReading show and hide a tip that is moved under
 * the Message layer root. Start sets the static Instance, which GameData.SaveStamina reads.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.Events;

/// <summary>
///  体力条控制器
/// </summary>
public class StaminaCtrl : ProjBasePanelCtrl
{
	#region  Inspector

	[Header("最大体力值")]
	public int MaxStamina = 20;
	[Header("恢复周期(分钟)")]
	public int Period = 5;
	[Header("看完广告后恢复点数")]
	public int PlusAmout = 2;
	[Header("是否启用体力系统")] public bool isEnable;

	[Header("当前体力值")] public int Stamina;
	
	public Image img_bar;
	public Text txt_time;
	public Text txt_maxValue;
	public Text txt_value;
	public Button btn_plus;
	public Button btnAds;
	#endregion

	public static StaminaCtrl Instance;

	public override void Start()
	{
		if (!isEnable)
		{
			// Start continues after DoExit. While disabled, ChangeStamina ignores every change.
			DoExit ();
		}

		Instance = this;
		
		img_bar = this.FindChild<Image>("img_bar");
		txt_time = this.FindChild<Text>("txt_time");
		txt_maxValue = this.FindChild<Text>("txt_maxValue");
		txt_value = this.FindChild<Text>("txt_value");
		btn_plus = this.FindChild<Button>("btn_plus");

		//检索保存的体力
		Stamina = GameData.LoadStamina();
		// A negative value means nothing was stored, since LoadStamina returns -1 in that case.
		if (Stamina < 0)
		{
			Stamina = MaxStamina;
		}

		this.txt_maxValue.text = "/" + MaxStamina;
		UpdateUI();

		// With Period 5 this gives "05:00" and ResetTimeInteger 300.
		ResetTimeString = CalFormat(Period) + ":00";
		this.txt_time.text = ResetTimeString;
		ResetTimeInteger = Period * 60;

		UnityExtensions.ReplaceListener(btn_plus.onClick, () => SingletonMono<RewardAdsMgr>.Instance.ShowRewardAd(this));

		StartCoroutine(CountDownHandle());

		InitTipPanel();
        
	}

	private void InitTipPanel()
	{
		// Requires a child named "tip".
		tip = transform.Find("tip").gameObject;
		var tipTrans = tip.transform;
		btnAds = this.FindChild<Button>("btnAds");
		UnityExtensions.ReplaceListener(btnAds.onClick, () => SingletonMono<RewardAdsMgr>.Instance.ShowRewardAd(this));
		var interceptMask = tipTrans.Find("tipInterceptMask");
		if (interceptMask)
		{
			UnityExtensions.ReplaceListener(interceptMask.GetComponent<Button>().onClick, () => RmReading());
		}

		//设置名字以区分 SystemMessageTip
		tip.name = tip.name + gameObject.name;
		
		//设置到 message 管理器的 panel 下
		tipTrans.SetParent(Singleton<PanelManager>.Instance.GetUiRoot(PanelLayer.Message),false);

		// Centers the tip in its new parent.
		tipTrans.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;

	}

	#region 计时相关

	private void CalRestTime(int delta)
	{
		// The remaining time is parsed back from the displayed text. If the elapsed time reaches
		// it, the text resets to a full period and the overflow is dropped: "00:02" with a delta
		// of 3 becomes "05:00".
		var lastTime = TextString2SecondInteger(txt_time.text);

		if (delta >= lastTime)
		{
			txt_time.text = ResetTimeString;
			return;
		}

		var secondsResult = lastTime - delta;
		txt_time.text = Time2Str(secondsResult);
	}

	/// <summary>
	/// 把时间格式整数转换为倒计时文本格式
	/// </summary>
	/// <param name="seconds"></param>
	/// <returns></returns>
	private string Time2Str(int seconds)
	{
		// Minutes above 99 simply show more digits, e.g. 6000 s gives "100:00".
		string minutesString = CalFormat(seconds / 60);
		string secondsString = CalFormat(seconds % 60);
		return minutesString + ":" + secondsString;
	}

	/// <summary>
	///  txt_time 效果你: ex  01:20
	///  转换为 倒计时时间格式的字符串
	/// </summary>
	/// <param name="num"></param>
	/// <returns></returns>
	private string CalFormat(int num)
	{
		if (num >= 10)
		{
			return num.ToString();
		}

		return "0" + num;
	}

	/// <summary>
	/// 把 倒计时时间格式的字符串转换为整数时间格式
	/// </summary>
	/// <param name="strTime"></param>
	/// <returns></returns>
	private int TextString2SecondInteger(string strTime)
	{
		var timeArr = strTime.Split(':');
		var minutes = int.Parse(timeArr[0]);
		var seconds = int.Parse(timeArr[1]);
		return minutes * 60 + seconds;
	}

	/// <summary>
	/// The displayed countdown and secondInteger are separate counters. The text resets on its own
	/// schedule, while stamina follows secondInteger.
	/// </summary>
	private IEnumerator CountDownHandle()
	{
		// Counts from when the bar starts counting.
		float lastSecond = Time.realtimeSinceStartup;
		var secondDelta = 0;
		var secondInteger = 0;
		var loopTime = new WaitForSeconds(1);

		while (true)
		{
			yield return loopTime;

			float realNow = Time.realtimeSinceStartup;
			// Measured in real time, rounded to whole seconds, so a frame stall of 3 s adds 3 at
			// once.
			secondDelta = Mathf.RoundToInt(realNow - lastSecond);
			lastSecond = realNow;

			secondInteger += secondDelta;
			CalRestTime(secondDelta);
			// While stamina is at maximum, secondInteger keeps growing. When stamina later drops,
			// one tick adds secondInteger / ResetTimeInteger: 700 s with a 300 s period adds 2.
			if (secondInteger >= ResetTimeInteger)
			{
				if (Stamina < MaxStamina)
				{
					var plusValue = secondInteger / ResetTimeInteger;
					ChangeStamina(plusValue);
					secondInteger = 0;
				}
			}
		}
	}

	#endregion

	/// <summary>
	/// 角色动作消耗体力
	/// </summary>
	public void ConsumeStamina(int cost)
	{
		ChangeStamina(-cost);
	}

	/// <summary>
	/// 增加体力
	/// </summary>
	/// <param name="amount"></param>
	public void ChangeStamina(int amount)
	{
		if (!isEnable) return;
		if (amount == 0) return;
		//1 计算出当前体力值
		var previousStamina = Stamina;
		Stamina += amount;


		if (Stamina > MaxStamina)
		{
			//如果加完了大于体力值设置为最大体力值
			Stamina = MaxStamina;
		}
		else if (Stamina < 0)
		{
			Stamina = 0;
		}

		// Nothing is redrawn or saved when the clamp leaves the value unchanged, e.g. 20 + 2 at a
		// maximum of 20.
		if (Stamina == previousStamina)
		{
			//没变化的话
			return;
		}

		//更新UI
		UpdateUI();
		//保存
		GameData.SaveStamina();
	}

	private void UpdateUI()
	{
		txt_value.text = Stamina.ToString();
		// The fill is the ratio to the maximum, e.g. 5 of 20 gives 0.25.
		img_bar.fillAmount = Stamina * 1f / MaxStamina;
	}

	/// <summary>
	/// 视频任务完成后恢复体力
	/// </summary>
	public void PlusStaminaByAd()
	{
		ChangeStamina(PlusAmout);
	}

	#region 角色关联的功能

	internal bool CanConsumeStamina()
	{
		// Running out shows the tip and returns false.
		if (Stamina <= 0)
		{
			Reading();
			return false;
		}

		return true;
	}

	#endregion

	private string ResetTimeString;
	private int ResetTimeInteger;

	public GameObject tip;
	/// <summary>
	/// Reading and RmReading here only toggle the tip.
	/// </summary>
	public override void Reading()
	{
		tip.SetActive(true);
		
	}

	public override void RmReading()
	{
		tip.SetActive(false);
	}
}
