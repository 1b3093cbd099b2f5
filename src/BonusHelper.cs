using UnityEngine;

/// <summary>
/// A bonus of the bonuses pool, with its cached components and its timer
/// </summary>
public class BonusHelper
{
    public GameObject gameObject;
    public Transform transform;
    public Rigidbody rigidbody;
    public Bonus bonusComponent;
    public float duration;
    public BONUSES bonusType;

    /// <summary>
    /// 0 while the bonus is off; while it is on it grows from 0.1 up to duration
    /// </summary>
    public float timer;

    public void BonusFireBall(bool on)
    {
        timer = on ? 0.1f : 0;
    }

    public void BonusGiantBall(bool on)
    {
        timer = on ? 0.1f : 0;
        float size = on ? GameManager.instance.bonusGiantBallSize : 1;
        foreach (BallHelper ball in GameManager.instance.balls)
            ball.transform.localScale = new Vector3(size, size, size);
    }

    public void BonusTeslaBall(bool on)
    {
        timer = on ? 0.1f : 0;
    }

    public void BonusSpeedBall(bool on)
    {
        timer = on ? 0.1f : 0;
        float speed = on ? GameManager.instance.bonusSpeedSpeed : GameManager.instance.ballStartSpeed;
        foreach (BallHelper ball in GameManager.instance.balls)
            ball.rigidbody.velocity = ball.rigidbody.velocity.normalized * speed;
    }

    /// <summary>
    /// Runs the timer of a bonus that is on, and switches the bonus off at its duration
    /// </summary>
    public void Service()
    {
        if (timer <= 0)
            return;

        timer += Time.deltaTime;
        if (timer < duration)
            return;

        if (bonusType == BONUSES.FIRE_BALL)
            BonusFireBall(false);
        else if (bonusType == BONUSES.GIANT_BALL)
            BonusGiantBall(false);
        else if (bonusType == BONUSES.TESLA_BALL)
            BonusTeslaBall(false);
        else if (bonusType == BONUSES.SPEED_BALL)
            BonusSpeedBall(false);
        else
            timer = 0;
    }
}
