/*
 * Keeps horizRatio, the screen width over StaticVariables.BASE_WIDTH, current each frame; OnGUI
 * works out a point centred horizontally, 35% down.
 */
using System;

[Serializable]
public class MenuHelp : UnityEngine.MonoBehaviour
{
    private float horizRatio;

    public virtual void Update()
    {
        horizRatio = UnityEngine.Screen.width / StaticVariables.BASE_WIDTH;
    }

    public virtual void OnGUI()
    {
        UnityEngine.Vector3 position;
        position = new UnityEngine.Vector3();
        position.x = 0.5f * UnityEngine.Screen.width;
        position.y = 0.35f * UnityEngine.Screen.height;
    }
}
