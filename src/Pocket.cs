/*
 * Holds one piece aside: shows the preview child named after the chosen prefab, stores its index
 * and advances the pocket tutorial.
 */
using UnityEngine;

public class Pocket : MonoBehaviour
{
	public GameObject		pocketPreviews;
	public PocketTutorial 	tutorial;

	/// <summary>
	/// Stays -1 until a piece is pocketed.
	/// </summary>
	public int pocketedIndex 	= -1;
    TetronimoPlacer			placer;


	void Start ()
	{
		placer = gameObject.GetComponent<TetronimoPlacer>();
	}


	public void PocketPiece (int pieceIndex)
	{
		foreach (Transform piece in pocketPreviews.transform)
		{
			piece.gameObject.SetActive(false);
		}

		// show
		string pieceName = placer.tetronimoPrefabs[pieceIndex].gameObject.name;
		pocketPreviews.transform.Find(pieceName).gameObject.SetActive(true);

		pocketedIndex = pieceIndex;

		tutorial.DidPocket();
    }
}
