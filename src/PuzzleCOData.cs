/*
 * One puzzle row: its id, owning panel, type, phase count, answer, value range, sprites, tips,
 * sounds and several flags, each a serialized private field behind a plain property. CurrPhase is
 * the one runtime value; it is not serialized, and PuzzleDataStore resets it when loading.
 */
using UnityEngine;
using System;

[Serializable]
public class PuzzleCOData
{
	/// <summary>
	/// Key of PuzzleDataStore's puzzle map. Button rows name their puzzle through a PuzzleId
	/// string, which the store's button queries match by plain equality.
	/// </summary>
	[SerializeField]
	private string id;

	[SerializeField]
	private string panelName;

	[SerializeField]
	private string pzlType;

	[SerializeField]
	private int phaseNum;

	/// <summary>
	/// Like valueRange and sprites, this starts as an empty array rather than null.
	/// </summary>
	[SerializeField]
	private bool[] toNextEvenWrong = new bool[0];

	[SerializeField]
	private int[] valueRange = new int[0];

	[SerializeField]
	private string answer;

	/// <summary>
	/// Kept out of the asset by NonSerialized; it starts at 1 and the loader sets it to 1 again, so
	/// phase counting begins at 1, not 0.
	/// </summary>
	[NonSerialized]
	public int CurrPhase = 1;

	[SerializeField]
	private bool manualCheck;

	[SerializeField]
	private int countsPerRow;

	[SerializeField]
	private string rightBehaviors;

	[SerializeField]
	private string wrongBehavior;

	/// <summary>
	/// PuzzleDataStore appends a trailing slash when it is missing, so after loading this ends in
	/// /.
	/// </summary>
	[SerializeField]
	private string spriteDir;

	[SerializeField]
	private string[] sprites = new string[0];

	[SerializeField]
	private string rightTip;

	[SerializeField]
	private string wrongTip;

	[SerializeField]
	private string rightSound;

	[SerializeField]
	private string wrongSound;

	[SerializeField]
	private bool keepOpen;

	public string Id
	{
		get
		{
			return id;
		}
		set
		{
			id = value;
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

	public string PzlType
	{
		get
		{
			return pzlType;
		}
		set
		{
			pzlType = value;
		}
	}

	public int PhaseNum
	{
		get
		{
			return phaseNum;
		}
		set
		{
			phaseNum = value;
		}
	}

	public bool[] ToNextEvenWrong
	{
		get
		{
			return toNextEvenWrong;
		}
		set
		{
			toNextEvenWrong = value;
		}
	}

	public int[] ValueRange
	{
		get
		{
			return valueRange;
		}
		set
		{
			valueRange = value;
		}
	}

	public string Answer
	{
		get
		{
			return answer;
		}
		set
		{
			answer = value;
		}
	}

	public bool ManualCheck
	{
		get
		{
			return manualCheck;
		}
		set
		{
			manualCheck = value;
		}
	}

	public int CountsPerRow
	{
		get
		{
			return countsPerRow;
		}
		set
		{
			countsPerRow = value;
		}
	}

	public string RightBehaviors
	{
		get
		{
			return rightBehaviors;
		}
		set
		{
			rightBehaviors = value;
		}
	}

	public string WrongBehavior
	{
		get
		{
			return wrongBehavior;
		}
		set
		{
			wrongBehavior = value;
		}
	}

	public string SpriteDir
	{
		get
		{
			return spriteDir;
		}
		set
		{
			spriteDir = value;
		}
	}

	public string[] Sprites
	{
		get
		{
			return sprites;
		}
		set
		{
			sprites = value;
		}
	}

	public string RightTip
	{
		get
		{
			return rightTip;
		}
		set
		{
			rightTip = value;
		}
	}

	public string WrongTip
	{
		get
		{
			return wrongTip;
		}
		set
		{
			wrongTip = value;
		}
	}

	public string RightSound
	{
		get
		{
			return rightSound;
		}
		set
		{
			rightSound = value;
		}
	}

	public string WrongSound
	{
		get
		{
			return wrongSound;
		}
		set
		{
			wrongSound = value;
		}
	}

	public bool KeepOpen
	{
		get
		{
			return keepOpen;
		}
		set
		{
			keepOpen = value;
		}
	}
}
