using UnityEngine;
using System;

// Represents a screen in the game
public class Menu : MonoBehaviour {

    // - Fields -
    [SerializeField] MenuTransitionIds _transition;

    protected Animator _animator;

    // - Properties -
    public bool IsOpening { get; private set; }
    public bool IsClosing { get; private set; }

    public virtual Type Type { get { return GetType(); } }

    // - MonoBehaviour events -
    void Awake() {
        OnAwake();
    }

    // Overload this to customize behaviour
    protected virtual void OnAwake() {

    }

    void OnEnable() {
        // Looked up on every enable; a missing or inactive animator opens the menu at once.
        _animator = GetComponent<Animator>();
        if (_animator != null && _animator.isActiveAndEnabled) {
            // Setup animations
            IsOpening = true;
            // The transition id picks the show animation before the Show trigger fires.
            _animator.SetInteger("Transition", (int) _transition);
            _animator.SetTrigger("Show");
        } else {
            // Open directly
            OnOpened();
        }

        OnEnabled();
    }

    // Overload this to customize behaviour
    protected virtual void OnEnabled() {
    }

    void OnDisable() {
        OnDisabled();
    }

    // Overload this to customize behaviour
    protected virtual void OnDisabled() {

    }

    // Close with animation
    public virtual void Close() {
        if (_animator != null && _animator.isActiveAndEnabled) {
            // Setup animations
            _animator.SetTrigger("Dismiss");
        } else {
            // Close directly
            Remove();
        }

        // Set after Remove on the direct path, so a menu closed without animation is still flagged
        // closing.
        IsClosing = true;
    }

    // Animation stage events
    // - On Menu Show Start -- START
    public virtual void OnOpened() {
        IsOpening = false;
        if(_animator != null) {
            _animator.SetTrigger("Start");
        }
    }

    // - On Menu Dismiss End -- END
    public virtual void OnClosed() {
        IsClosing = false;
        Remove();
    }

    // Remove successor of Closed call
    // To be overloaded
    protected virtual void Remove() {
        // Removing pops the top of the menu stack, whichever menu that is.
        MenuManager.Instance.Pop();
    }

    // - Animation watchdog -
    void LateUpdate() {
        OnLateUpdate();
    }

    // Overload this to customize behaviour
    protected virtual void OnLateUpdate() {
        // Watch end of closing animation
        if (IsClosing && _animator != null) {
            // Closing ends when the base layer reaches the "Closed" state; opening ends at
            // "Opened".
            AnimatorStateInfo info = _animator.GetCurrentAnimatorStateInfo(0);
            if (info.IsName("Closed")) {
                OnClosed();
            }
        }

        // Watch end of opening animation
        if (IsOpening && _animator != null) {
            AnimatorStateInfo info = _animator.GetCurrentAnimatorStateInfo(0);
            if (info.IsName("Opened")) {
                OnOpened();
            }
        }
    }
}
