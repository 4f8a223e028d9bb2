/*
 * Shows or hides a menu panel through Animator triggers. On and Off are set only when the base
 * layer is not already in that state, so repeated calls queue no redundant transition.
 */
using UnityEngine;

[RequireComponent(typeof(Animator))]
public class MainMenuSubStateManager : MonoBehaviour {

    public bool doTriggerAudio;

    public bool defaultOn;

    private Animator _animator;

    private int _onHash = Animator.StringToHash("Base Layer.OnState");
    private int _offHash = Animator.StringToHash("Base Layer.OffState");

    void Start()
    {
        _animator = this.gameObject.GetComponent<Animator>();

        if (defaultOn)
            On();
    }

    public void On()
    {
        if (_animator.GetCurrentAnimatorStateInfo(0).fullPathHash != _onHash)
        {
            _animator.SetTrigger("On");
        }
        
        // The audio message is sent even when the panel was already on.
        if(doTriggerAudio)
            this.gameObject.SendMessage("DoTriggerAudio");
    }

    public void Off()
    {

        if (_animator.GetCurrentAnimatorStateInfo(0).fullPathHash != _offHash)
        {
            _animator.SetTrigger("Off");
        }
    }
}
