/*
 * Gives a ball one of two roles, main or sub. The isMainPlayer flag picks its material, the side
 * it starts on when spawned, and whether it locks in place while touching another player.
 * Materials set through SetPlayerMaterials take effect at once through RefreshPlayer. The block
 * materials held here are read by BlockColorDoor to color its doors.
 */
using UnityEngine;

public class BinaryPlayer : PlayerBase
{
    public Material mainPlayerMat;
    public Material subPlayerMat;

    public Material mainBlockMat;
    public Material subBlockMat;

    public bool isMainPlayer;
    Collider playerCollider;
    Rigidbody playerRB;

    [SerializeField]
    private Renderer playerRenderer;
    [SerializeField]
    private Renderer[] subRenderers;

    void Awake()
    {
        playerRB = GetComponent<Rigidbody>();
        playerCollider = GetComponent<Collider>();

        // Gives this renderer its own copy of the material, so it no longer shares the asset until
        // RefreshPlayer assigns one of the two role materials.
        playerRenderer.material = new Material(playerRenderer.material);
    }

    public void SetPlayerMaterials(Material main, Material sub)
    {
        mainPlayerMat = main;
        subPlayerMat = sub;

        RefreshPlayer();
    }

    public void RefreshPlayer()
    {
        playerRenderer.material = isMainPlayer ? mainPlayerMat : subPlayerMat;
    }

    void OnSpawn()
    {
        var player = GetComponent<Playermovement>();
        // The main ball goes to +switchModeDeltaX and the sub ball to the mirror side, so 1.5 puts
        // them at x 1.5 and -1.5. The target and the current x are both set, so the ball starts
        // there with no easing.
        var deltaX = isMainPlayer ? player.switchModeDeltaX : -player.switchModeDeltaX;
        player.deltaXToSplineController = deltaX;
        var pos = player.transform.localPosition;
        pos.x = deltaX;
        player.transform.localPosition = pos;
        RefreshPlayer();
    }

    void OnCollisionEnter(Collision other)
    {
        // While the sub ball touches a Player-tagged collider it is kinematic, so pushes from the
        // other ball can't move it. OnCollisionExit gives it physics back.
        if (other.collider.CompareTag("Player") && !isMainPlayer)
        {
            playerRB.isKinematic = true;
        }
    }

    void OnCollisionExit(Collision other)
    {
        if (other.collider.CompareTag("Player") && !isMainPlayer)
        {
            playerRB.isKinematic = false;
        }
    }

    void OnGameOver()
    {
        // Hides the ball and stops this component's frame updates. Collision messages still arrive
        // after this.
        playerRenderer.enabled = false;
        enabled = false;
    }
}
