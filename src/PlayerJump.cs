using UnityEngine;

/// <summary>
/// Gives an upward impulse of jumpForce on each collision with a Jumper-tagged object.
/// </summary>
public class PlayerJump : MonoBehaviour
{
    Rigidbody rb;
    public float jumpForce = 15f;

    void Awake()
    {
        rb = GetComponent<Rigidbody>();
    }

    void OnCollisionEnter(Collision other)
    {
        // Collision messages reach disabled scripts too, so enabled is checked here.
        if (enabled && other.collider.CompareTag("Jumper"))
        {
            rb.AddForce(Vector3.up * jumpForce, ForceMode.Impulse);
        }
    }

    /// <summary>
    /// Disabled on game over so later Jumper contacts no longer launch the ball.
    /// </summary>
    void OnGameOver()
    {
        this.enabled = false;
    }
}
