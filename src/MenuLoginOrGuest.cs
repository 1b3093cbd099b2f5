/*
 * Keeps every direct child of the login menu active each frame, then hides the logout button and
 * label.
 */
using System;

[Serializable]
public class MenuLoginOrGuest : UnityEngine.MonoBehaviour
{
    public UnityEngine.GameObject menuToLoad;

    public UnityEngine.GameObject logoObject1;

    public UnityEngine.GameObject logoObject2;

    public UnityEngine.GameObject logoutButton;

    public UnityEngine.GameObject logoutLabel;

    public virtual void Update()
    {
        for (int i = 0; i < this.transform.childCount; i++) 
        {
            this.transform.GetChild(i).gameObject.active = true;
            if (this.transform.GetChild(i).gameObject == logoObject1 || this.transform.GetChild(i).gameObject == logoObject2)
                this.transform.GetChild(i).gameObject.active = true;
        }

        // These calls run after the loop, so the objects stay hidden even if they are children the
        // loop just activated.
        logoutButton.SetActiveRecursively(false);
        logoutLabel.SetActiveRecursively(false);
    }
}
