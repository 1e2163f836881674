/*
 * Spins the object at rotateSpeed degrees per second, scaled by the player's spline speed over the
 * game's initial speed. Double speed spins twice as fast, and zero or negative speed stops it.
 */
using UnityEngine;

public class PlayerRotate : MonoBehaviour
{
    [SerializeField]
    private Vector3 rotateSpeed;

    [SerializeField]
    private Playermovement playermovement;

    private float basePlayerSpeed = -1;

    void Update()
    {
        if (basePlayerSpeed < 0)
        {
            basePlayerSpeed = CurvyMainGameController.Instance.initPlayerSpeed;
        }

        var playerSpeed = playermovement.PlayerSplineSpeed;

        if(playerSpeed > 0)
            transform.Rotate(rotateSpeed * Time.deltaTime * playerSpeed / basePlayerSpeed);
    }
}
