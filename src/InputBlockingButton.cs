/*
 * A button that turns off game touch input while it is pressed and turns it back on at release. It
 * does this only if input was on at press time, so it never enables input that was already off
 * when the press began.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

// When touched, it will block all game inputs
public class InputBlockingButton : Button {

    bool _wasEnabled;

    public override void OnPointerDown(PointerEventData eventData) {
        _wasEnabled = InputManager.Instance.IsTouchInputEnabled;
        if (_wasEnabled) {
            InputManager.Instance.IsTouchInputEnabled = false;
        }
        base.OnPointerDown(eventData);
    }

    public override void OnPointerUp(PointerEventData eventData) {
        if (_wasEnabled) {
            InputManager.Instance.IsTouchInputEnabled = true;
        }
        base.OnPointerUp(eventData);
    }
}
