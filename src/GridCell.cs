/*
 * One board square that keeps whether it is filled or locked and animates its fill sprite each
 * frame. ToggleOn and ToggleOff stamp a start time that Update turns into a white flash and fade
 * over fillFlashTime. ToggleOff also unlocks the four neighbouring cells. Grid sets isLinePreview
 * and resets linePreviewTime to make completed-line cells pulse.
 */
using UnityEngine;

public class GridCell : MonoBehaviour
{
	public GameObject	bg;
	public GameObject	fill;
	public GameObject	locked;
	public float		fillCycleSpeed = 1;
	public Gradient		fillCycleGradient;
	public float		fillFlashTime = 1;
	
	// line preview
	public bool		isLinePreview;
	public float 	linePreviewSpeed = 1;
	public float	linePreviewTime;

	SpriteRenderer 		fillSprite;
	SpriteRenderer 		bgSprite;
	SpriteRenderer 		lockedSprite;

	bool				_isOn;
	float				toggleTime;
	float				fillCycleT;
	bool				_isLocked;
	

	public bool isOn
	{
		get
		{
			return _isOn;
		}
	}


	public bool isLocked
	{
		get
		{
			return _isLocked;
		}
	}
	
	public void ToggleOn (float delay)
	{
		// Locked cells ignore fill requests.
		if (isLocked)
		{
			return;
		}
		_isOn = true;

		// if we're instanced, wait to perfom the fill animation
		toggleTime = Time.time + delay;
	}


	public void ToggleOff (float delay)
	{
		_isOn = false;
		// if we're instanced, wait to perfom the fill animation
		toggleTime = Time.time + delay;

		// also check immediate neighbours to unlock
		GridCell leftNeighbour 	= GetCellFromOffset(-1, 0);
		GridCell rightNeighbour	= GetCellFromOffset(1, 0);
		GridCell belowNeighbour = GetCellFromOffset(0, -1);
		GridCell aboveNeighbour = GetCellFromOffset(0, 1);
		if (leftNeighbour && leftNeighbour.isLocked)
		{
			leftNeighbour.UnLock();
		}
		if (rightNeighbour && rightNeighbour.isLocked)
		{
			rightNeighbour.UnLock();
		}
		if (belowNeighbour && belowNeighbour.isLocked)
		{
			belowNeighbour.UnLock();
		}
		if (aboveNeighbour && aboveNeighbour.isLocked)
		{
			aboveNeighbour.UnLock();
		}
	}


	/// <summary>
	/// The offset is in this cell's local space; returns null past the board edge.
	/// </summary>
	public GridCell GetCellFromOffset (int offsetX, int offsetY)
	{
		var pos = new Vector2(offsetX, offsetY);
		pos     = transform.TransformPoint(pos);
		Collider2D 	col = Physics2D.OverlapPoint(pos, 1 << 8);
		if (!col)
		{
			return null;
		}
		return col.gameObject.GetComponent<GridCell>();
	}
	

	// permanently lock a cell
	public void Lock ()
	{
		_isLocked = true;
		lockedSprite.color = new Color(1,0,0,1);
	}


	// remove lock
	public void UnLock ()
	{
		_isLocked = false;
		lockedSprite.color = new Color(1,0,0,0);
	}


	void Start ()
	{
		bgSprite 		= bg.GetComponent<SpriteRenderer>();
		fillSprite 		= fill.GetComponent<SpriteRenderer>();
		lockedSprite 	= locked.GetComponent<SpriteRenderer>();

		ToggleOff(-7);

		fillSprite.color 	= new Color(0,0,0,0);
		lockedSprite.color 	= new Color(1,0,0,0);

		// Backdating by ten seconds skips the startup flash while fillFlashTime is under ten. The
		// gradient phase then starts at distance / 200, so a cell at (3, -4) begins at 0.025.
		toggleTime = Time.time - 10;

		// initialize bg cycle color
		fillCycleT = Mathf.Repeat((transform.localPosition.magnitude / 200f), 1);
	}


	void Update ()
	{
		// prep
		linePreviewTime += Time.deltaTime * linePreviewSpeed;

		fillCycleT 	= Mathf.Repeat(fillCycleT + Time.deltaTime * fillCycleSpeed, 1);
		Color fillCol 	= fillCycleGradient.Evaluate(fillCycleT);

		// animate the bg crossfade
		if (Time.time - toggleTime < fillFlashTime)
		{
			float t = (Time.time - toggleTime) / fillFlashTime;
			fillCol	= Color.Lerp(fillCol, Color.white, 1-t); // a major flash
			if (isOn)
			{
				fillCol.a = Mathf.Clamp01(Mathf.Lerp(0,1, t * 2)); // for the on transition, fade in fast, then stay solid
			}
			else
			{
				// Turning off fades linearly: alpha is 0.75 at t = 0.25, where turning on is
				// already at 0.5.
				fillCol.a = Mathf.Lerp(1,0, t);
			}
			fillSprite.color 	= fillCol;
		}
		else
		{
			// set the on
			if (isOn)
			{
				fillCol.a = 1;
			}
			else
			{
				fillCol.a = 0;
			}


			if (!isLinePreview)
			{
				fillSprite.color 	= fillCol;
			}
			else
			{
				// pick a color
				var pingPongedLinePreviewTime = Mathf.PingPong(linePreviewTime, 1);
				// PingPong swings 0 to 1 and back every 2 units of linePreviewTime, blending the
				// fill lightened by 0.2 with white at the same alpha.
				fillSprite.color = Color.Lerp(fillCol + new Color(0.2f, 0.2f, 0.2f, 0), new Color(1,1,1,fillCol.a), pingPongedLinePreviewTime);
			}
			
		}
	}
}
