/*
 * HiddingGO pairs an object with a choice to destroy it or hide it. On its first trigger enter,
 * TriggerBox disables its own collider, then shows the appearing objects, destroys or hides the
 * listed objects, and instantiates the background prefab named by path under its parent. It then
 * raises OnBoxTrig and destroys the previous background after 3 s.
 */
using System;
using UnityEngine;
using UnityEngine.Events;

[Serializable]
public class HiddingGO
{
	public GameObject go;
	public bool isDetroy;


}
public class TriggerBox : MonoBehaviour
{
	[Header("触发时出现的物体")]
	public GameObject[] appearings;

	[Header("资源路径")]
	public string path;

	[Header("触发时隐藏的物体")]
	public HiddingGO[] hidings;

	public UnityEvent OnBoxTrig;

	private BoxCollider col;
	private string goName;
	private Transform selfBGRoot;
	#region



	private void Start()
	{
		col = GetComponent<BoxCollider>();
		goName = gameObject.name;
		// The parent is the background root. New backgrounds go under it, and the previous one is
		// searched for there.
		selfBGRoot = transform.parent;
	}

	/// <summary>
	/// Fires once: shows and hides its objects, adds the next background from path and removes the
	/// previous one.
	/// </summary>
	private void OnTriggerEnter(Collider other)
	{
		// Disabling the collider is what prevents later triggers.
		col.enabled = false;
		foreach (var go in appearings)
		{
			go.SetActive(true);
		}
		foreach (var hiding in hidings)
		{
			if (hiding.isDetroy) Destroy(hiding.go);
			else hiding.go.SetActive(false);
		}
		if (!string.IsNullOrEmpty(path))
		{
			Instantiate(Resources.Load<GameObject>(BG_PRE_PATH + path), selfBGRoot);
		}
		OnBoxTrig?.Invoke();
		CheckDestroyBG();
	}

	private readonly string BG_PRE_PATH = "Prefabs/Scenes/Scene03/bg/";

	private void CheckDestroyBG()
	{
		// Uses this box's own name. For example, "bg_03(Clone)" gives 3, and the code then looks
		// for "bg_02" or "bg_02(Clone)".
		var bgName = goName.Replace("(Clone)", "");
		int idx;
		if (!Int32.TryParse(bgName.Split('_')[1], out idx))
		{
			Debug.LogError("获取背景编号错误,背景名称:" + bgName);
			return;
		}
		int idxPre = idx - 1;
		// Index 1 has no previous background, so nothing is removed.
		if (idxPre < 1)
		{
			return;
		}
		// Indices below 10 are zero-padded to two digits.
		bgName = "bg_" + (idxPre < 10 ? "0" + idxPre : idxPre.ToString());
		var preGo = selfBGRoot.Find(bgName);

		if (!preGo)
		{
			preGo = selfBGRoot.Find(bgName + "(Clone)");
		}
		if (preGo)
			Destroy(preGo.gameObject,3);
	}
	#endregion

}
