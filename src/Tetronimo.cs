/*
 * A piece made of TetronimoCell children. Tick moves and snaps it, then colours its cells by
 * validity. Place fills the grid cells under it. CanFitOnGrid tests every rotation at every board
 * spot and highlights each spot where the piece fits.
 */
using UnityEngine;

public class Tetronimo : MonoBehaviour
{
	public 		bool		isValid;

	TetronimoCell[] childCells;


	void Awake ()
	{
		childCells 	= gameObject.GetComponentsInChildren<TetronimoCell>();
	}


	public void Place ()
	{
		foreach (TetronimoCell cell in childCells)
		{
			cell.Place();
		}
	}


    public bool CanFitOnGrid (Grid grid)
    {
        grid.SetAllGridCellsFaded();
        foreach (TetronimoCell cell in childCells)
        {
	        cell.GetComponent<Collider2D>().enabled = false;
        }

        // record existing so we can restore
        Quaternion restoreRot = transform.rotation;
        Vector3 restorePos = transform.position;

		bool canFit = false;
        // Tries 0, 90, 180 and 270 degrees at every spot and does not stop at the first fit, so
        // every fitting spot is whitened over the faded board.
        for (int r = 0; r <= 3 * 90; r += 90)
        {
	        var rot = Quaternion.Euler(0,0,r);
            // move to the new cell
			for (int x = 0; x < grid.gridX; x++)
			{
				for (int y = 0; y < grid.gridY; y++)
				{
					var newPos = new Vector3(x, -y);
					
					// move and rotate
					transform.localRotation = rot;
					transform.localPosition = newPos;

					// check
					if (GetIsValid())
					{
						SetValidCellsWhite();
						canFit = true;
					}
				}
			}
        }

        // restore previous world position
        transform.rotation	= restoreRot;
        transform.position	= restorePos;

        foreach (TetronimoCell cell in childCells)
        {
	        cell.GetComponent<Collider2D>().enabled = true;
        }
        return canFit;
    }


    void SetValidCellsWhite ()
    {
		for (int i = 0; i < childCells.Length; i++)
		{
			childCells[i].SetValidCellWhite();
		}
	}


	public bool GetIsValid ()
	{
		// The piece is valid only when every cell is; a piece with no cells counts as valid.
		for (int i = 0; i < childCells.Length; i++)
		{
			if (!childCells[i].GetIsValid())
			{
				return false;
			}
		}
		return true;
	}


	public void Tick (Vector3 position)
	{	
		// place as desired
		transform.position 		= position;

		// snap rotation and position
		Vector3 snapPosition	= transform.localPosition;
		// Rounding is in the parent's local space, so (2.4, -3.6) snaps to (2, -4) before validity
		// is checked.
		snapPosition.x = Mathf.Round(snapPosition.x);
		snapPosition.y = Mathf.Round(snapPosition.y);
		snapPosition.z = Mathf.Round(snapPosition.z);
		transform.localPosition = snapPosition;

		isValid 				= GetIsValid();
		for (int i = 0; i < childCells.Length; i++)
		{
			childCells[i].SetIsValid(isValid);
		}
	}
}
