using UnityEngine;

/// <summary>
/// A brick of the level: counted at the start, broken by a ball
/// </summary>
[System.Serializable]
public class Brick : MonoBehaviour
{
    public virtual void Start()
    {
        GameManager.instance.bricksLeft++;
        GameManager.instance.bricksCount++;
    }

    public virtual void OnCollisionEnter(Collision collision)
    {
        if (!collision.gameObject.GetComponent<Ball>())
            return;

        GameManager.instance.AddScore(transform.position);
        GameManager.instance.bricksLeft--;
        AudioManager.instance.PlaySound(AudioManager.instance.soundHit1);
        gameObject.SetActive(false);
    }
}
