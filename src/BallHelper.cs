using UnityEngine;

/// <summary>
/// A ball of the balls pool, with its cached components
/// </summary>
public class BallHelper
{
    /// <summary>
    /// How many balls are in play
    /// </summary>
    public static int counter = 0;

    public GameObject gameObject;
    public Transform transform;
    public Rigidbody rigidbody;
    public Ball ballComponent;

    /// <summary>
    /// 0 while the ball is in play, above 0 while it fades out
    /// </summary>
    public float deactivationTimer;

    /// <summary>
    /// Puts the ball at the respawn point and launches it level towards the centre of the level
    /// </summary>
    public void Respawn(Transform point, float startSpeed, Vector3 centre)
    {
        transform.position = point.position;
        deactivationTimer = 0;
        gameObject.SetActiveRecursively(true);
        rigidbody.velocity = new Vector3(centre.x - point.position.x, 0, centre.z - point.position.z).normalized * startSpeed;
        counter++;
    }

    /// <summary>
    /// The ball leaves play at once; Service switches it off after the fade
    /// </summary>
    public void BeginDeactivation()
    {
        counter--;
        deactivationTimer = 0.01f;
    }

    public void Service()
    {
        if (deactivationTimer > 0)
        {
            deactivationTimer += Time.deltaTime;
            if (deactivationTimer >= 0.5f)
            {
                deactivationTimer = 0;
                gameObject.SetActiveRecursively(false);
            }
        }
        else if (gameObject.active && rigidbody.velocity.magnitude > GameManager.instance.ballMaxSpeed)
            rigidbody.velocity = rigidbody.velocity.normalized * GameManager.instance.ballMaxSpeed;
    }
}
