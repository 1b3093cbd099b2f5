/*
 * Draws the shared logo from StaticVariables on the credits screen, centred at half the width and
 * 15% down. It is 434 by 180 base units, scaled by the width ratio Update refreshes each frame,
 * and nothing is drawn without a logo.
 */
using System;

[Serializable]
public class MenuCredits : UnityEngine.MonoBehaviour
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
        position.y = 0.15f * UnityEngine.Screen.height;
        if (StaticVariables.logoTexture)
        {
            UnityEngine.GUI.DrawTexture(new UnityEngine.Rect(position.x - (217 * horizRatio), position.y - (90 * horizRatio), 434 * horizRatio, 180 * horizRatio), StaticVariables.logoTexture);
        }
    }
}
