/*
 * Wires the jump button's NGUI listener to the InputHandler: press and release state goes to
 * OnBtDown, a click goes to OnBtUp, dragging off the button or ending a drag cancels, and dragging
 * back over it counts as pressed again.
 */
using UnityEngine;

using IxteVik.Event;

public class UIPlayingJumpButtonEvent : MonoBehaviour
{

    public InputHandler inputHandler;

    void Start() {
        UIEventListener listener = GetComponent<UIEventListener>();

        listener.onDragOver = DragOver;
        listener.onDragOut = DragOut;
        listener.onDragEnd = DragEnd;
        listener.onClick = ButtonClick;
        listener.onPress = ButtonPress;
    }

    void ButtonClick(GameObject go) {
        inputHandler.OnBtUp();
    }

    void ButtonPress(GameObject go, bool isPressed) {
        inputHandler.OnBtDown(isPressed);
    }

    void DragEnd(GameObject go) {
        inputHandler.OnBtCancel();
    }

    void DragOut(GameObject go1, GameObject go2) {
        inputHandler.OnBtCancel();
    }

    void DragOver(GameObject go1, GameObject go2) {
        inputHandler.OnBtDown(true);
    }

    void OnDoubleClick() {
    }
}
