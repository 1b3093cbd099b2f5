/*
 * Shows the star indicators while timer is at least 0.1. The timer then counts up with game time
 * and resets to 0 after two seconds, which hides them again. Start and OnEnable reset it to 0, and
 * Update only advances it once it is already 0.1 or more.
 */
using System;

[Serializable]
public class MenuGamePlayHUD : UnityEngine.MonoBehaviour
{
    public UnityEngine.GameObject star1;

    public UnityEngine.GameObject star2;

    public UnityEngine.GameObject starBlack2;

    public UnityEngine.GameObject starBlack3;

    [NonSerialized]
    public float timer;

    private float horizRatio;

    public virtual void Start()
    {
        timer = 0;
    }

    public virtual void OnEnable()
    {
        Start();
    }

    public virtual void Update()
    {
        horizRatio = UnityEngine.Screen.width / StaticVariables.BASE_WIDTH;
        if (timer >= 0.1f)
        {
            timer += UnityEngine.Time.deltaTime;
            if (timer > 2f) 
                timer = 0;

            int ballsLeft = GameManager.instance.ballsLeft;
            star1.transform.parent.gameObject.SetActive(true);
            star1.SetActive(true);
            starBlack3.SetActive(true);
            // With exactly 2 balls left the second star is shown, otherwise its black version;
            // star1 and the third black star are shown throughout this state.
            if (ballsLeft == 2) 
                star2.SetActive(true);
            else 
                starBlack2.SetActive(true);
        }
        else {
            star1.SetActive(false);
            star2.SetActive(false);
            starBlack2.SetActive(false);
            starBlack3.SetActive(false);
        }
    }
}
