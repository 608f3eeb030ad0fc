/*
 * One button response row: the panel, button and state it applies to, plus columns for targets to
 * show, hide, destroy or change state, needed items, tips, movement, scale, rotation, image swaps,
 * animation clips, timings and sounds. Every column is a serialized private field behind a plain
 * get/set property, and the array columns start as empty arrays. LinkTargets is the exception: it
 * is not stored in the row but reads and writes a list kept in GameData.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

[Serializable]
public class ResponseCOData
{
	/// <summary>
	/// btnName, panelName and state together form PuzzleDataStore's response key; a later row
	/// repeating all three is dropped in favour of the first.
	/// </summary>
	[SerializeField]
	private string btnName;

	[SerializeField]
	private string panelName;

	/// <summary>
	/// An int, whereas nextState below holds strings.
	/// </summary>
	[SerializeField]
	private int state;

	[SerializeField]
	private string eventBatch;

	[SerializeField]
	private int stamina;

	[SerializeField]
	private string plotId;

	[SerializeField]
	private bool childOnly;

	/// <summary>
	/// The target arrays start empty rather than null for new instances, so loops over them need no
	/// null check.
	/// </summary>
	[SerializeField]
	private string[] targetToShow = new string[0];

	[SerializeField]
	private string[] targetToHide = new string[0];

	[SerializeField]
	private string[] targetToDestroy = new string[0];

	/// <summary>
	/// targetToChangeState and nextState are separate arrays; any pairing between their entries is
	/// left to the code that reads them.
	/// </summary>
	[SerializeField]
	private string[] targetToChangeState = new string[0];

	[SerializeField]
	private string[] nextState = new string[0];

	[SerializeField]
	private string targetToGotItem;

	/// <summary>
	/// Holds several item entries, while destroyNeededItem below is a single flag for the whole
	/// row.
	/// </summary>
	[SerializeField]
	private string[] neededItem = new string[0];

	[SerializeField]
	private bool destroyNeededItem;

	[SerializeField]
	private string tipUnusable;

	[SerializeField]
	private string itemUsedSe;

	[SerializeField]
	private string tipUsed;

	[SerializeField]
	private float duration;

	[SerializeField]
	private string tipText;

	[SerializeField]
	private string panelToOpen;

	[SerializeField]
	private string[] targetToReplaceImage = new string[0];

	[SerializeField]
	private string[] newImage = new string[0];

	/// <summary>
	/// moveDistance, scale and rotation are float arrays with no length fixed here, each matched by
	/// name with a single target string.
	/// </summary>
	[SerializeField]
	private float[] moveDistance = new float[0];

	[SerializeField]
	private string targetToMoveBy;

	[SerializeField]
	private float[] scale = new float[0];

	[SerializeField]
	private string targetToScale;

	[SerializeField]
	private float[] rotation = new float[0];

	[SerializeField]
	private string targetToRotate;

	[SerializeField]
	private string[] clipPath = new string[0];

	[SerializeField]
	private string[] targetToAnimate = new string[0];

	[SerializeField]
	private float second;

	[SerializeField]
	private int btnValue;

	[SerializeField]
	private string btnSe;

	public string BtnName
	{
		get
		{
			return btnName;
		}
		set
		{
			btnName = value;
		}
	}

	public string PanelName
	{
		get
		{
			return panelName;
		}
		set
		{
			panelName = value;
		}
	}

	public int State
	{
		get
		{
			return state;
		}
		set
		{
			state = value;
		}
	}

	public string EventBatch
	{
		get
		{
			return eventBatch;
		}
		set
		{
			eventBatch = value;
		}
	}

	public int Stamina
	{
		get
		{
			return stamina;
		}
		set
		{
			stamina = value;
		}
	}

	public string PlotId
	{
		get
		{
			return plotId;
		}
		set
		{
			plotId = value;
		}
	}

	public bool ChildOnly
	{
		get
		{
			return childOnly;
		}
		set
		{
			childOnly = value;
		}
	}

	public string[] TargetToShow
	{
		get
		{
			return targetToShow;
		}
		set
		{
			targetToShow = value;
		}
	}

	public string[] TargetToHide
	{
		get
		{
			return targetToHide;
		}
		set
		{
			targetToHide = value;
		}
	}

	public string[] TargetToDestroy
	{
		get
		{
			return targetToDestroy;
		}
		set
		{
			targetToDestroy = value;
		}
	}

	public string[] TargetToChangeState
	{
		get
		{
			return targetToChangeState;
		}
		set
		{
			targetToChangeState = value;
		}
	}

	public string[] NextState
	{
		get
		{
			return nextState;
		}
		set
		{
			nextState = value;
		}
	}

	public string TargetToGotItem
	{
		get
		{
			return targetToGotItem;
		}
		set
		{
			targetToGotItem = value;
		}
	}

	public string[] NeededItem
	{
		get
		{
			return neededItem;
		}
		set
		{
			neededItem = value;
		}
	}

	public bool DestroyNeededItem
	{
		get
		{
			return destroyNeededItem;
		}
		set
		{
			destroyNeededItem = value;
		}
	}

	public string TipUnusable
	{
		get
		{
			return tipUnusable;
		}
		set
		{
			tipUnusable = value;
		}
	}

	public string ItemUsedSe
	{
		get
		{
			return itemUsedSe;
		}
		set
		{
			itemUsedSe = value;
		}
	}

	public string TipUsed
	{
		get
		{
			return tipUsed;
		}
		set
		{
			tipUsed = value;
		}
	}

	public float Duration
	{
		get
		{
			return duration;
		}
		set
		{
			duration = value;
		}
	}

	public string TipText
	{
		get
		{
			return tipText;
		}
		set
		{
			tipText = value;
		}
	}

	public string PanelToOpen
	{
		get
		{
			return panelToOpen;
		}
		set
		{
			panelToOpen = value;
		}
	}

	public string[] TargetToReplaceImage
	{
		get
		{
			return targetToReplaceImage;
		}
		set
		{
			targetToReplaceImage = value;
		}
	}

	public string[] NewImage
	{
		get
		{
			return newImage;
		}
		set
		{
			newImage = value;
		}
	}

	public float[] MoveDistance
	{
		get
		{
			return moveDistance;
		}
		set
		{
			moveDistance = value;
		}
	}

	public string TargetToMoveBy
	{
		get
		{
			return targetToMoveBy;
		}
		set
		{
			targetToMoveBy = value;
		}
	}

	public float[] Scale
	{
		get
		{
			return scale;
		}
		set
		{
			scale = value;
		}
	}

	public string TargetToScale
	{
		get
		{
			return targetToScale;
		}
		set
		{
			targetToScale = value;
		}
	}

	public float[] Rotation
	{
		get
		{
			return rotation;
		}
		set
		{
			rotation = value;
		}
	}

	public string TargetToRotate
	{
		get
		{
			return targetToRotate;
		}
		set
		{
			targetToRotate = value;
		}
	}

	public string[] ClipPath
	{
		get
		{
			return clipPath;
		}
		set
		{
			clipPath = value;
		}
	}

	public string[] TargetToAnimate
	{
		get
		{
			return targetToAnimate;
		}
		set
		{
			targetToAnimate = value;
		}
	}

	public float Second
	{
		get
		{
			return second;
		}
		set
		{
			second = value;
		}
	}

	public int BtnValue
	{
		get
		{
			return btnValue;
		}
		set
		{
			btnValue = value;
		}
	}

	public string BtnSe
	{
		get
		{
			return btnSe;
		}
		set
		{
			btnSe = value;
		}
	}

	/// <summary>
	/// Not backed by a field, so Unity never serializes it into the asset. Every get and set goes
	/// to GameData under a key from GameHelpers.JoinUnderscore(panelName, btnName), the same way
	/// PuzzleDataStore builds button keys. The key leaves out state, so rows for the same panel and
	/// button in different states share one list. Each get calls GameData.GetList again rather than
	/// caching the result.
	/// </summary>
	public List<string> LinkTargets
	{
		get
		{
			return GameData.GetList(GameHelpers.JoinUnderscore(panelName, btnName));
		}
		set
		{
			GameData.SetList(GameHelpers.JoinUnderscore(panelName, btnName), value);
		}
	}
}
