/*
 * Acts as a clickable GUITexture or GUIText button. Awake caches the components. Update tracks a
 * press that starts over the button and fires on release over it. It then runs the configured
 * actions in a fixed order: sound, message, menu switch, URL, scene load. Every frame it also
 * tints the button to show whether it is held.
 */
using System;

[System.Serializable]
public class Button_OLD : UnityEngine.MonoBehaviour
{
    public string functionToCall;

    public string functionParameterString;

    public UnityEngine.GameObject menuToLoad;

    public string levelToLoad;

    public string urlToOpen;

    public bool deactivateRoot;

    private bool pressed;

    private UnityEngine.GUITexture cacheGuiTexture;

    private UnityEngine.GUIText cacheGuiText;

    public virtual void Awake()
    {
        pressed = false;
        cacheGuiTexture = GetComponent<UnityEngine.GUITexture>();
        cacheGuiText = GetComponent<UnityEngine.GUIText>();
    }

    public virtual void Update()
    {
        if (UnityEngine.Input.GetMouseButtonDown(0))
        {
            // A press only counts when it starts over the button; the text hit test is used only
            // when there is no texture.
            if (cacheGuiTexture && cacheGuiTexture.HitTest(UnityEngine.Input.mousePosition)) 
                pressed = true;
            else if (!cacheGuiTexture && cacheGuiText && cacheGuiText.HitTest(UnityEngine.Input.mousePosition)) 
                pressed = true;
        }

        // Release is detected anywhere and pressed is cleared first, so dragging off the button
        // and releasing cancels the click without firing anything.
        if (pressed && !UnityEngine.Input.GetMouseButton(0))
        {
            pressed = false;
            if (cacheGuiTexture && cacheGuiTexture.HitTest(UnityEngine.Input.mousePosition) || cacheGuiText && cacheGuiText.HitTest(UnityEngine.Input.mousePosition))
            {
                AudioManager.instance.PlaySound(AudioManager.instance.soundButton);
                if (!(string.IsNullOrEmpty(functionToCall)))
                {
                    // SendMessage calls the named method on every MonoBehaviour on this
                    // GameObject. A non-empty parameter string is passed as the single argument,
                    // which fits string-taking methods such as IDNET_MenuHelper.ChooseLevel.
                    if (!(string.IsNullOrEmpty(functionParameterString))) 
                        SendMessage(functionToCall, functionParameterString);
                    else 
                        SendMessage(functionToCall);
                }

                if (menuToLoad)
                {
                    // deactivateRoot hides the whole hierarchy from the root; otherwise only the
                    // immediate parent menu is hidden before menuToLoad is shown.
                    if (deactivateRoot)
                        this.transform.root.gameObject.SetActiveRecursively(false);
                    else
                        this.transform.parent.gameObject.SetActiveRecursively(false);

                    menuToLoad.SetActiveRecursively(true);
                }

                if (!(string.IsNullOrEmpty(urlToOpen)))
                    StaticVariables.OpenURLTop(urlToOpen);

                // The value RESTART reloads the current scene by index instead of loading a scene
                // by that name. Time.timeScale is global and survives scene loads, so it is reset
                // to 1 first.
                if (levelToLoad == "RESTART")
                {
                    UnityEngine.Time.timeScale = 1;
                    UnityEngine.Application.LoadLevel(UnityEngine.Application.loadedLevel);
                }
                else if (!(string.IsNullOrEmpty(levelToLoad)))
                {
                    UnityEngine.Time.timeScale = 1;
                    UnityEngine.Application.LoadLevel(levelToLoad);
                }
            }
        }

        // Texture buttons go to full alpha while held over and half alpha otherwise; text buttons
        // switch between orange and blue.
        if (cacheGuiTexture)
        {
            if (pressed && cacheGuiTexture.HitTest(UnityEngine.Input.mousePosition))
                cacheGuiTexture.color = new UnityEngine.Color(0.5f, 0.5f, 0.5f, 1);
            else
                cacheGuiTexture.color = new UnityEngine.Color(0.5f, 0.5f, 0.5f, 0.5f);
        }
        else if (cacheGuiText)
        {
            if (pressed && cacheGuiText.HitTest(UnityEngine.Input.mousePosition))
                cacheGuiText.material.color = new UnityEngine.Color(1, 0.75f, 0, 1);
            else
                cacheGuiText.material.color = new UnityEngine.Color(0, 0.5f, 1, 1);
        }
    }
}
