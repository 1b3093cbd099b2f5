using UnityEngine;

/// <summary>
/// Component of the ball prefab, found by name by GameManager.PrepareBalls
/// </summary>
[System.Serializable]
public class Ball : MonoBehaviour
{
}
