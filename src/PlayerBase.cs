using UnityEngine;

/// <summary>
/// The player component on a ball prefab, registered with the game controller.
/// </summary>
public class PlayerBase : MonoBehaviour
{
}
