using UnityEngine;

/// <summary>
/// Component of the bonus prefabs, found by name by GameManager.CreateBonus
/// </summary>
[System.Serializable]
public class Bonus : MonoBehaviour
{
}
