/*
 * Controls the piece the player holds. Each spawn takes the prefab chosen by the picker, and every
 * frame the piece moves to the mouse, or to a touch-dragged position, clamped to one cell around
 * the grid. Input to place, rotate and pocket is handled here. A valid placement commits the piece
 * to the grid, checks lines, clears curPiece, raises piecePlaced and then spawns the next piece,
 * and each spawn or swap tells the grid whether the piece fits anywhere. Pieces stay still until
 * StartGame is called, because curPiece starts null.
 */
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Raised after each valid placement, once lines are checked and before the next piece exists.
/// </summary>
public delegate void TetronimoPiecePlaced();

public class TetronimoPlacer : MonoBehaviour {

	public Tetronimo[] tetronimoPrefabs;
	/// <summary>
	/// When true, place and pocket input are ignored; rotation still works.
	/// </summary>
	public bool placeLocked;
	
	public Tetronimo curPiece;
	/// <summary>
	/// Prefab index of curPiece, handed to the pocket on a swap; -1 until the first spawn.
	/// </summary>
	public int curPieceIndex = -1;

	public TetronimoPiecePlaced piecePlaced;
	
	public GameObject lockTutorial;
	
	Grid grid;
	TetronimoPicker picker;
	ScoreManager scoreManager;
	
	//Input
	float lastTapTime = -1;
	/// <summary>
	/// On touch, the longest press-to-release time in seconds for a far tap to count as a rotate;
	/// TutorialManager reads it too.
	/// </summary>
	public float doubleTapSpeed = 0.5f;
	
	float lastDownTime = -1;
	Vector3 savedPosition = Vector3.zero;

	bool mobileInput;
	/// <summary>
	/// Screen positions where a far (rotate) tap and a near (place) tap began; a release counts
	/// only within 10 pixels of them.
	/// </summary>
	Vector3 tapFarDownPos = Vector3.zero;
	Vector3 tapCloseDownPos = Vector3.zero;
	
	//Position
	Vector3 curPiecePos;
	/// <summary>
	/// Kept unclamped so drag deltas keep adding up while the clamped position stays at the edge.
	/// </summary>
	Vector3 curPiecePosNotSnapped = Vector3.zero;

	PauseManager pauseManager;
	
	public AudioSource clipPiecePlaced;
	public AudioSource clipPiecePlacedInvalid;
	public AudioSource clipPieceRotated;

	int numMoves = 0;
	
	GameModeManager gameModeManager;

	public bool isPieceMakingLine = false;
	
	float lockTutorialTime;
	
	Pocket pocket;
	
	void Start() {
		grid = gameObject.GetComponent<Grid>();
		picker = gameObject.GetComponent<TetronimoPicker>();
		pocket = gameObject.GetComponent<Pocket>();
		scoreManager = GameObject.FindGameObjectWithTag("ScoreManager").GetComponent<ScoreManager>();
		pauseManager = FindObjectOfType<PauseManager>();
		
		if (Application.isMobilePlatform){
			mobileInput = true;
			// Touch play starts the piece at the grid centre; in grid local space x runs right and
			// rows run down into negative y.
			curPiecePos = grid.transform.TransformPoint(new Vector3(grid.gridX/2f, -grid.gridY/2f, 0));
			curPiecePosNotSnapped = curPiecePos;
		}

		// This class subscribes its own lock logic to the same delegate that other components use.
		piecePlaced += handlePiecePlaced;
		
		gameModeManager = FindObjectOfType<GameModeManager>();
	}
	
	void handlePiecePlaced(){
		numMoves++;
		
		// Locks are only considered from move 6 on and then on every 3rd move: 6, 9, 12 and so on.
		if (numMoves < 5){ return; } 
		if (numMoves % 3 != 0){ return; }
		
		float minimumLockChance = .1f;
		// The chance is 0.1 plus moves/150, capped at 1: at move 6 it is 0.14, and from move 135
		// it is certain.
		float lockChanceFromMoves = numMoves / 150f; 
	
		if (Random.value > Mathf.Clamp01(lockChanceFromMoves + minimumLockChance)){ return; }
		
		grid.LockRandomEmpty();
		
		if (gameModeManager.curGameMode != GameMode.Normal){ return; }
		
		if (PlayerPrefs.GetInt("DidShowLockTutorial", 0) != 0){ return; }
		
		// The one-time Normal-mode lock tutorial hides the held piece by pushing this object to z
		// -1000; Update puts it back.
		lockTutorialTime = Time.time;
		savedPosition = transform.position;
		transform.position = new Vector3(0, 0, -1000);
		lockTutorial.SetActive(true);
	}
	
	public void Pocket(){
		if (placeLocked){ return;}
		
		// Read before PocketPiece is called; -1 counts as an empty pocket, so the next piece then
		// comes from the picker instead.
		int i = pocket.pocketedIndex;
		pocket.PocketPiece(curPieceIndex);

		Quaternion rot = curPiece.transform.localRotation;
		Vector3 localPos = curPiece.transform.localPosition;
		Destroy(curPiece.gameObject);
		if (i == -1){
			InstantiateNext();
		} else {
			curPieceIndex = i;
			// The swapped-in piece takes the old piece's local position and rotation.
			curPiece = Instantiate(tetronimoPrefabs[i], localPos, rot);
			curPiece.transform.parent = transform;
			curPiece.transform.localPosition = localPos;
			curPiece.transform.localRotation = rot;
			curPiece.Tick(curPiecePos);
			// Same grid notifications as InstantiateNext, since the shape has changed.
			grid.DidRotate();
			grid.SetNoMoves(curPiece.CanFitOnGrid(grid));
		}
	}
	
	public void StartGame (){
		InstantiateNext();
	}
	
	void InstantiateNext() {
		// SetNext advances the picker afterwards, so nextPiece must be read first.
		curPieceIndex = picker.nextPiece;
		curPiece = Instantiate (tetronimoPrefabs [picker.nextPiece], curPiecePos, Quaternion.identity);
		curPiece.transform.parent = transform;
		curPiece.Tick(curPiecePos);
		grid.DidRotate();
		picker.SetNext();
		
		// Each new piece reports to the grid whether it fits anywhere.
		grid.SetNoMoves(curPiece.CanFitOnGrid(grid));
	}
	
	void Update () {
		
		// While the lock tutorial shows, all other input is blocked; a click closes it only after
		// 3 seconds and saves it as shown.
		if (lockTutorial.activeSelf){
			if (Input.GetMouseButtonDown(0)){
				if (Time.time - lockTutorialTime >= 3){
					transform.position = savedPosition;
					PlayerPrefs.SetInt("DidShowLockTutorial", 1);
					lockTutorial.SetActive(false);
				}
			}
			return;			
		}
		
		// There is no piece before StartGame, and nothing moves while paused.
		if (curPiece == null || pauseManager.isPaused){ return; }
		
		if (mobileInput){
			if (Input.touchCount >= 1){
				float sizeMulti = Camera.main.orthographicSize;
				// The pixel delta is divided by Screen.height/orthographicSize and multiplied by
				// orthographicSize: with height 1000 and size 5, a 100 px drag moves 100/200*5 =
				// 2.5 units.
				curPiecePosNotSnapped.x += (Input.GetTouch(0).deltaPosition / (Screen.height / sizeMulti) * sizeMulti).x;
				curPiecePosNotSnapped.y += (Input.GetTouch(0).deltaPosition / (Screen.height / sizeMulti) * sizeMulti).y;
				// In grid space the position is clamped to x in [-1, gridX+1] and y in [-gridY-1,
				// 1], then converted back to world space.
				curPiecePos = grid.transform.InverseTransformPoint(curPiecePosNotSnapped);
				
				//Snap to one block outside of grid
				if (curPiecePos.x < -1){
					curPiecePos.x = -1;
				} else if (curPiecePos.x > grid.gridX+1){
					curPiecePos.x = grid.gridX+1;
				}
				
				if (curPiecePos.y > 1){
					curPiecePos.y = 1;
				} else if (curPiecePos.y < -grid.gridY+-1){
					curPiecePos.y = -grid.gridY+-1;
				}
				
				curPiecePos = grid.transform.TransformPoint(curPiecePos);
			}
		} else {
			// The mouse places the piece straight at the cursor each frame, using the same clamp.
			curPiecePos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
			curPiecePos = grid.transform.InverseTransformPoint(curPiecePos);
			
			//Snap to one block outside of grid
			if (curPiecePos.x < -1){
				curPiecePos.x = -1;
			} else if (curPiecePos.x > grid.gridX+1){
				curPiecePos.x = grid.gridX+1;
			}
			
			if (curPiecePos.y > 1){
				curPiecePos.y = 1;
			} else if (curPiecePos.y < -grid.gridY+-1){
				curPiecePos.y = -grid.gridY+-1;
			}
			
			curPiecePos = grid.transform.TransformPoint(curPiecePos);
		}
		
		curPiece.Tick (curPiecePos);
		
		bool placeInput = false;
		if (!placeLocked){
			if (mobileInput){
				if (Input.GetMouseButtonDown(0)){
					// On touch, a press within 2.5 world units of the piece starts a place tap;
					// the release must also be within 2.5 units, and within 10 pixels of the
					// press.
					if (Vector3.Distance(curPiece.transform.position, Camera.main.ScreenToWorldPoint(Input.mousePosition)) <= 2.5f){						
						tapCloseDownPos = Input.mousePosition;
					} 
				}
				if (Input.GetMouseButtonUp(0)){
					if (Vector3.Distance(curPiece.transform.position, Camera.main.ScreenToWorldPoint(Input.mousePosition)) <= 2.5f && 
							Vector3.Distance(tapCloseDownPos, Input.mousePosition) < 10){
						placeInput = true;
					}
				}
			} else {
				// On desktop, a left click places.
				placeInput = Input.GetMouseButtonDown(0);
			}
		}
		if (placeInput){
			if (curPiece.isValid){
				// The piece's object is destroyed once placed, and curPiece is nulled so
				// piecePlaced handlers see no held piece; CheckLines runs before the handlers and
				// before the sound check.
				curPiece.Place();
				Destroy(curPiece.gameObject);
				curPiece = null;
				grid.CheckLines();
				if (piecePlaced != null){
					piecePlaced();
				}
				
				InstantiateNext();
				scoreManager.PlacedPiece();
				if (!isPieceMakingLine && clipPiecePlaced.isActiveAndEnabled) {
					clipPiecePlaced.Play();
				}
			} else {
				// The invalid-placement sound is skipped when the pointer is over UI.
				if (!EventSystem.current.IsPointerOverGameObject() && clipPiecePlacedInvalid.isActiveAndEnabled){
					clipPiecePlacedInvalid.Play();
				}
			}
		}
		
		bool rotateInput = false;
		if (mobileInput){
			if (!EventSystem.current.IsPointerOverGameObject()){
				if (Input.GetMouseButtonDown(0)){
					// On touch, a press farther than 2.5 units from the piece starts a rotate tap;
					// releasing within doubleTapSpeed seconds and 10 pixels rotates.
					if (Vector3.Distance(curPiece.transform.position, Camera.main.ScreenToWorldPoint(Input.mousePosition)) > 2.5f){
						lastDownTime = Time.time;
						tapFarDownPos = Input.mousePosition;
					}
				}
				if (Input.GetMouseButtonUp(0)){
					if (Time.time - lastDownTime <= doubleTapSpeed && 
							Vector3.Distance(tapFarDownPos, Input.mousePosition) < 10){
						rotateInput = true;
						lastTapTime = -1;
					}
				}
			}
		} else {
			// On desktop, a right click or X rotates.
			rotateInput = Input.GetMouseButtonDown(1) || Input.GetKeyDown(KeyCode.X);
		}
		if (rotateInput) {
			// Turns the piece 90 degrees clockwise about z, then tells the grid.
			curPiece.transform.rotation *= Quaternion.Euler (0, 0, -90);
			grid.DidRotate();
			if (clipPieceRotated.isActiveAndEnabled){
				clipPieceRotated.Play();
			}
			
		}
		
		// Space pockets only on desktop.
		if (Input.GetKeyDown(KeyCode.Space) && !mobileInput){
			Pocket();
		}
	}
}
