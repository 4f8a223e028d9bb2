/*
 * Draws the next piece at random from the placer's prefabs and shows its preview, redrawing the
 * square piece while an early tutorial step is active.
 */
using UnityEngine;

public class TetronimoPicker : MonoBehaviour
{
	public int		nextPiece;
	public GameObject		piecePreviews;

	TetronimoPlacer			tetronimoPlacer;


	void Start ()
	{
		tetronimoPlacer = gameObject.GetComponent<TetronimoPlacer>();

		SetNext();
	}


	public void SetNext ()
	{
		// pick new next
		nextPiece 				= Random.Range(0, tetronimoPlacer.tetronimoPrefabs.Length);

		foreach (Transform piece in piecePreviews.transform)
		{
			piece.gameObject.SetActive(false);
		}

		// show
		string pieceName = tetronimoPlacer.tetronimoPrefabs[nextPiece].gameObject.name;
		piecePreviews.transform.Find(pieceName).gameObject.SetActive(true);
		if (pieceName == "SquarePiece")
		{
			TutorialManager tutorialManager = FindObjectOfType<TutorialManager>();
			// Any step other than -1 up to 2 counts as early; each redraw calls SetNext again
			// until a non-square comes up.
			if (tutorialManager && tutorialManager.CurTutorialStep != -1 && tutorialManager.CurTutorialStep <= 2)
			{
				Debug.Log("Skipping this piece because it is a square and we're on the beginning of the tutorial");
				SetNext();
			}
		}
	}
}
