/*
 * One square of a piece. It finds the grid cell under its centre with a layer 8 point query,
 * judges whether that cell is free, fills it on placement and shows the valid or invalid colour.
 */
using UnityEngine;

public class TetronimoCell : MonoBehaviour
{
	public Color	validColor = Color.white;
	public Color	invalidColor = Color.red;

	SpriteRenderer	spriteRenderer;


	void Awake ()
	{
		spriteRenderer	= gameObject.GetComponent<SpriteRenderer>();
	}


	public GridCell GetGridCell ()
	{
		Collider2D col 	= Physics2D.OverlapPoint(transform.position, 1 << 8);
		if (col == null)
		{
			return null;
		}
		return col.gameObject.GetComponent<GridCell>();
	}


	public void SetValidCellWhite ()
	{
		var cell = GetGridCell();
		// Expects a grid cell underneath; CanFitOnGrid calls this only after the whole piece is
		// valid.
		cell.bg.GetComponent<SpriteRenderer>().color = Color.white;
	}


	public bool GetIsValid ()
	{
		var cell = GetGridCell();
		if (cell == null)
		{
			// if no grid cell exists, we are not within the game board
			return false;
		}

		// A filled or locked square blocks placement.
		if (cell.isOn || cell.isLocked)
		{
			return false;
		}
		return true;
	}


	public void Place ()
	{
		var cell = GetGridCell();
		cell.ToggleOn(0);
	}


	public void SetIsValid (bool valid)
	{
		if (valid)
		{
			spriteRenderer.color 	= validColor;
		}
		else
		{
			spriteRenderer.color 	= invalidColor;
		}
	}
}
