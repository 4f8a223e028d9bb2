/*
 * Builds a gridX by gridY board of GridCell objects, previews which rows and columns the held
 * piece would complete, clears full lines with scoring, sounds and effects, and manages locked
 * cells. Cells are found by physics point queries in the grid's local space, where cell (x, y)
 * sits at local (x, -y). Update re-runs the preview only when the placer's piece moves, and
 * DidRotate forces a re-run.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class Grid : MonoBehaviour
{
	public int					gridX;
	public int					gridY;
	public GameObject			gridCellPrefab;
	public GameObject			lineClearFXPrefab;
	public GameObject			noMoreMovesIndicator;
	public AudioSource 			clipLineClearSingle;
	public AudioSource 			clipLineClearDouble;
	public AudioSource 			clipLineClearTriple;
	public AudioSource 			clipLineClearQuadruple;

	private ScoreManager 		scoreManager;
	private TetronimoPlacer     placer;
	private List<GridCell> 		allGridCells = new List<GridCell>();

	/// <summary>
	/// The far-off start value makes the first distance check in Update pass.
	/// </summary>
	private Vector3				savedTetronimoPos = new Vector3(99999,99999,99999);


	/// <summary>
	/// A rotation leaves the position unchanged, so the saved value is reset to force a new
	/// preview.
	/// </summary>
	public void DidRotate ()
	{
		savedTetronimoPos = new Vector3(99999,99999,99999);
	}


	void Start ()
	{
		// create the grid
		for (int x = 0; x < gridX; x++)
		{
			for (int y = 0; y < gridY; y++)
			{
				GameObject go 			= Instantiate(gridCellPrefab);
				// Reparenting keeps world position, so local (x, -y) holds only if the grid sits
				// at the origin, unrotated and unscaled, at this point.
				go.transform.position 	= new Vector3(x, -y, 0);
				go.transform.parent 	= transform;
				allGridCells.Add(go.GetComponent<GridCell>());
			}
		}

		// center the grid
		transform.position = new Vector3((-gridX + 1) / 2f, (gridY - 1) / 2f);

		// cache values
		scoreManager 	= GameObject.FindGameObjectWithTag("ScoreManager").GetComponent<ScoreManager>();
		placer 			= gameObject.GetComponent<TetronimoPlacer>();
	}


	public void SetNoMoves (bool canMove)
	{
		// The first no-move call only shows the indicator; a second call in a row ends the game.
		if (noMoreMovesIndicator.activeSelf && !canMove)
		{
			FindObjectOfType<GameOverManager>().GameOver("No more moves.");
		}
		noMoreMovesIndicator.SetActive(!canMove);
	}


    public void SetAllGridCellsFaded ()
    {
        foreach (GridCell cell in allGridCells)
        {
            if (cell.isOn)
            {
                cell.bg.GetComponent<SpriteRenderer>().color = new Color(1,1,1,0.5f);
            }
            else
            {
				cell.bg.GetComponent<SpriteRenderer>().color = new Color(1,1,1,0.5f);
            }
        }
    }


	void Update ()
	{
		// preview line making
		if (placer.curPiece && Vector3.Distance(savedTetronimoPos, placer.curPiece.transform.position) > 0.1f)
		{
			PreviewLines();
			savedTetronimoPos = placer.curPiece.transform.position;
		}
	}


	void PreviewLines ()
	{
		// Resets all highlights and restarts each pulse in sync.
		foreach (GridCell cell in allGridCells)
		{
			cell.linePreviewTime = 0;
			cell.isLinePreview = false;
		}
		
		var vLines = new List<GridCell>();

		// try making a vertical line
		for (int x = 0; x < gridX; x++)
		{
			var previewLine = new List<GridCell>();
			// try right and save successfully created lines
			for (var y = -gridY+1; y <= 0; y++)
			{
				GridCell cell = GetCellAt(x, y);
				bool hasPreview = HasPreviewPiece(x, y); 
				
				if (cell.isOn || hasPreview)
				{
					previewLine.Add(cell);
				}
				else
				{
					previewLine.Clear();
					break;
				}
			}


			foreach (GridCell cell in previewLine)
			{
				vLines.Add(cell);
			}
		}
		
		var hLines = new List<GridCell>();

		// try downwards 
		for (var y = 0; y > -gridY; y--)
		{
			var previewLine = new List<GridCell>();
			// try right and save successfully created lines
			for (int x = gridX - 1; x >= 0; x--) 
			{
				GridCell 	cell = GetCellAt(x, y);
				bool hasPreview = HasPreviewPiece(x, y);

				if (cell.isOn || hasPreview)
				{
					previewLine.Add(cell);
				}
				else
				{
					previewLine.Clear();
					break;
				}
			}

			foreach (GridCell cell in previewLine)
			{
				hLines.Add(cell);
			}
		}


		foreach (GridCell cell in hLines)
		{
			cell.isLinePreview = true;
		}


		foreach (GridCell cell in vLines)
		{
			cell.isLinePreview = true;
		}


		if (hLines.Count > 0 || vLines.Count > 0)
		{
			placer.isPieceMakingLine = true;
		}
		else
		{
			placer.isPieceMakingLine = false;
		}
	}

	
	public void CheckLines ()
	{
		// create list of lines cleared so we can count
		var clH = new List<GridCell>();
		var clV = new List<GridCell>();
		
		// try making a vertical line
		for (int x = 0; x < gridX; x++)
		{
			var line = new List<GridCell>();
			// try right and save successfully created lines
			for (var y = -gridY+1; y <= 0; y++)
			{
				GridCell cell = GetCellAt(x, y);
				
				if (cell.isOn)
				{
					line.Add(cell);
				}
				else
				{
					line.Clear();
					break;
				}
			}


			foreach (GridCell cell in line)
			{
				clV.Add(cell);
			}
		}
		
		
		// try downwards 
		for (var y = 0; y > -gridY; y--)
		{
			var line = new List<GridCell>();
			// try right and save successfully created lines
			for (int x = gridX - 1; x >= 0; x--) 
			{
				GridCell cell = GetCellAt(x, y);
				
				if (cell.isOn)
				{
					line.Add(cell);
				}
				else
				{
					line.Clear();
					break;
				}
			}

			foreach (GridCell cell in line)
			{
				clH.Add(cell);
			}
		}


		// guts of counting lines
		int count = (clH.Count / gridX) + (clV.Count / gridY);
		// Each full row adds gridX cells and each full column adds gridY, so on an 8 by 8 board
		// two rows and one column give 16/8 + 8/8 = 3.
		scoreManager.ClearedLines(count);


		// play line clear sounds
		if (count == 1)
		{
			if (clipLineClearSingle.isActiveAndEnabled)
			{
				clipLineClearSingle.Play();
			}
		}
		else if (count == 2)
		{
			if (clipLineClearDouble.isActiveAndEnabled)
			{
				clipLineClearDouble.Play();
			}
		}
		else if (count == 3)
		{
			if (clipLineClearTriple.isActiveAndEnabled)
			{
				clipLineClearTriple.Play();
			}
		}
		else if (count >= 4)
		{
			if (clipLineClearQuadruple.isActiveAndEnabled)
			{
				clipLineClearQuadruple.Play();
			}
		}


		// turn off all the cells
		foreach (GridCell cell in clH)
		{
			// Only the leftmost cell of a row spawns the effect.
			if (cell.transform.localPosition.x == 0)
			{
				var lineClearEffect 				= Instantiate(lineClearFXPrefab, cell.transform.position, Quaternion.identity);
				lineClearEffect.GetComponent<LineClearEffect>().distance = gridX;
			}

			// The delay grows with x, so with gridX 8 the cell at x 4 waits 0.375 s, sweeping the
			// row from left to right.
			cell.ToggleOff((cell.transform.localPosition.x / gridX) * 0.75f);
		}
		

		foreach (GridCell cell in clV)
		{
			// Only the top cell of a column spawns the effect, turned -90 degrees and sized to the
			// column height.
			if (cell.transform.localPosition.y == 0)
			{
				var lineClearEffect = Instantiate(lineClearFXPrefab, cell.transform.position, Quaternion.Euler(0,0,-90));
				lineClearEffect.GetComponent<LineClearEffect>().distance = gridY;
			}

			// Local y is zero or negative, so dividing by -gridY keeps the delay non-negative.
			cell.ToggleOff((cell.transform.localPosition.y / -gridY) * 0.75f);
		}
	}
	

	/// <summary>
	/// Picks among cells that are neither locked nor filled; does nothing if none remain.
	/// </summary>
	public void LockRandomEmpty ()
	{
		// build empty list
		var emptyPositionChoices = new List<GridCell>();

		for (int x = 0; x < gridX; x++)
		{
			for (int y = 0; y < gridY; y++)
			{
				GridCell 	cell = GetCellAt(x, -y);
				if (!cell.isLocked && !cell.isOn)
				{
					emptyPositionChoices.Add(cell);
				}
			}
		}

		// lock random
		if (emptyPositionChoices.Count >= 1)
		{
			emptyPositionChoices[Random.Range(0, emptyPositionChoices.Count)].Lock();
		}
	}


	public int GetNumLocked ()
	{
		int numLocked = 0;
		
		for (int x = 0; x < gridX; x++)
		{
			for (int y = 0; y < gridY; y++)
			{
				GridCell 	cell = GetCellAt(x, -y);
				if (cell.isLocked)
				{
					numLocked++;
				}
			}
		}
		return numLocked;
	}


	void OnDrawGizmos ()
	{
		Gizmos.DrawWireCube(transform.position, new Vector3(gridX, gridY, 1));
	}


	/// <summary>
	/// A layer 10 hit must be a child of a Tetronimo; the result is that whole piece's validity.
	/// </summary>
	bool HasPreviewPiece (int x, int y)
	{
		var pos = new Vector2(x, y);
		pos     = transform.TransformPoint(pos);
		Collider2D 	col = Physics2D.OverlapPoint(pos, 1 << 10);
		if (!col)
		{
			return false;
		}
		return col.transform.parent.gameObject.GetComponent<Tetronimo>().GetIsValid();
	}

	/// <summary>
	/// Returns the GridCell whose layer 8 collider is at this local board position, or null off the
	/// board.
	/// </summary>
	public GridCell GetCellAt (int x, int y)
	{
		var pos = new Vector2(x, y);
		pos     = transform.TransformPoint(pos);
		Collider2D 	col = Physics2D.OverlapPoint(pos, 1 << 8);
		if (!col)
		{
			return null;
		}
		return col.gameObject.GetComponent<GridCell>();
	}
}
