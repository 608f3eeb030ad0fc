/*
 * One puzzle button row: its button and panel names, the puzzle and phase it belongs to, initial
 * and right values, a value range and loop type, sprites, a view object with move distance and
 * limit arrays, and a sound. Serialized columns sit behind plain get/set properties, while the
 * public NonSerialized fields further down hold state that exists only while the game runs.
 */
using UnityEngine;
using System;

[Serializable]
public class PuzzleBtnCOData
{
	/// <summary>
	/// Together with panelName this builds PuzzleDataStore's button key, so one panel cannot repeat
	/// a button name without loading throwing.
	/// </summary>
	[SerializeField]
	private string btnName;

	[SerializeField]
	private string panelName;

	[SerializeField]
	private string puzzleId;

	[SerializeField]
	private int phase;

	[SerializeField]
	private int initValue;

	[SerializeField]
	private int rightValue;

	/// <summary>
	/// The array columns in this class start as empty arrays, not null.
	/// </summary>
	[SerializeField]
	private int[] valueRange = new int[0];

	[SerializeField]
	private string valueLoopType;

	/// <summary>
	/// PuzzleDataStore appends a trailing slash when it is missing, so for example Icons/Dial
	/// becomes Icons/Dial/.
	/// </summary>
	[SerializeField]
	private string spriteDir;

	[SerializeField]
	private string[] sprites = new string[0];

	[SerializeField]
	private string viewObj;

	[SerializeField]
	private float[] moveDistance = new float[0];

	[SerializeField]
	private float[] horIncLimit = new float[0];

	[SerializeField]
	private float[] vertIncLimit = new float[0];

	[SerializeField]
	private string btnSe;

	/// <summary>
	/// Runtime-only fields: NonSerialized keeps them out of the asset, and
	/// PuzzleDataStore.LoadPuzzleBtns sets them to false, 0, null, null and Vector3.zero for every
	/// row it loads.
	/// </summary>
	[NonSerialized]
	public bool IsBackward;

	[NonSerialized]
	public int ClickCount;

	[NonSerialized]
	public float[] HorBorder;

	[NonSerialized]
	public float[] VertBorder;

	[NonSerialized]
	public Vector3 ViewObjInitPos;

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

	public string PuzzleId
	{
		get
		{
			return puzzleId;
		}
		set
		{
			puzzleId = value;
		}
	}

	public int Phase
	{
		get
		{
			return phase;
		}
		set
		{
			phase = value;
		}
	}

	public int InitValue
	{
		get
		{
			return initValue;
		}
		set
		{
			initValue = value;
		}
	}

	public int RightValue
	{
		get
		{
			return rightValue;
		}
		set
		{
			rightValue = value;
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

	public string ValueLoopType
	{
		get
		{
			return valueLoopType;
		}
		set
		{
			valueLoopType = value;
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

	public string ViewObj
	{
		get
		{
			return viewObj;
		}
		set
		{
			viewObj = value;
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

	public float[] HorIncLimit
	{
		get
		{
			return horIncLimit;
		}
		set
		{
			horIncLimit = value;
		}
	}

	public float[] VertIncLimit
	{
		get
		{
			return vertIncLimit;
		}
		set
		{
			vertIncLimit = value;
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
}
