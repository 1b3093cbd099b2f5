/*
 * Shows either a keyboard icon or a mouse icon for the control option and lets the player switch
 * between them, keeping AudioManager's mouse-control setting in step with the visible icon.
 */
using System;

[System.Serializable]
public class ButtonMusicOption : UnityEngine.MonoBehaviour
{
    public UnityEngine.GameObject iconKeyboard;

    public UnityEngine.GameObject iconMouse;

    public virtual void Start()
    {
        // A nonzero mouseControlEnabled selects the mouse icon; OnEnable reruns this so the icons
        // match the setting each time the menu reappears.
        if (AudioManager.mouseControlEnabled != 0)
        {
            iconKeyboard.GetComponent<UnityEngine.GUITexture>().enabled = false;
            iconMouse.GetComponent<UnityEngine.GUITexture>().enabled = true;
        }
        else
        {
            iconKeyboard.GetComponent<UnityEngine.GUITexture>().enabled = true;
            iconMouse.GetComponent<UnityEngine.GUITexture>().enabled = false;
        }
    }

    public virtual void OnEnable()
    {
        Start();
    }

    public virtual void ControlState()
    {
        iconKeyboard.GetComponent<UnityEngine.GUITexture>().enabled = !iconKeyboard.GetComponent<UnityEngine.GUITexture>().enabled;
        iconMouse.GetComponent<UnityEngine.GUITexture>().enabled = !iconMouse.GetComponent<UnityEngine.GUITexture>().enabled;
        // Both icons are flipped, so exactly one stays enabled if one was before, and the mouse
        // icon's new state becomes the setting.
        AudioManager.instance.SetMouseControlState(iconMouse.GetComponent<UnityEngine.GUITexture>().enabled);
    }
}
