/// <summary>
/// Which of Unity's loops drives a script.
/// </summary>
public enum UpdateType
{
    Update,
    LateUpdate,
    FixedUpdate
}
