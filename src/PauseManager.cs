/*
 * Pauses and resumes through an Animator whose base layer has Paused and Unpaused states, keeping
 * isPaused in step. Also offers end-game and main-menu actions for buttons.
 */
using UnityEngine;

public class PauseManager : MonoBehaviour {

    private Animator _animator;

    private int _pauseHash = Animator.StringToHash("Base Layer.Paused");
    private int _unpauseHash = Animator.StringToHash("Base Layer.Unpaused");

    public bool isPaused = false;

    void Start()
    {
        _animator = this.gameObject.GetComponent<Animator>();
    }

    public void EndGame()
    {
        // Sends GameOver with this reason to the object tagged GameOverManager.
        GameObject.FindGameObjectWithTag("GameOverManager").SendMessage("GameOver", "You ended the game.");
    }

    public void GotoMainMenu()
    {
        Application.LoadLevel("MainMenuScene");
    }

    public void TogglePause()
    {
        
        // A toggle during a transition is ignored, since the current state would not yet show
        // where the animator is heading.
        if(_animator.IsInTransition(0))
            return;

        if (_animator.GetCurrentAnimatorStateInfo(0).fullPathHash == _pauseHash)
        {
            _animator.SetTrigger("Unpause");
            isPaused = false;
        }
        else if (_animator.GetCurrentAnimatorStateInfo(0).fullPathHash == _unpauseHash)
        {
            _animator.SetTrigger("Pause");
            isPaused = true;
        }

    }
}
