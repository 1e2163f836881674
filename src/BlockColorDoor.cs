/*
 * A colored door that only the matching ball may pass. A match scores one point and makes the door
 * swell and fade out, and a mismatch ends the game. OnReset takes the door's color from the
 * current player's main or sub block material and restores the collider and scale that a pass
 * changed.
 */
using DG.Tweening;
using UnityEngine;

public class BlockColorDoor : MonoBehaviour
{
    public bool isMainPlayerColor;
    public string colorName = "_TintColor";
    public float disappearTime = 0.2f;
    Renderer doorRenderer;

    private Color originColor;
    private Vector3 originScale;
    private AudioSource bubbleAudio;

    void Awake()
    {
        doorRenderer = GetComponent<Renderer>();
        originScale = transform.localScale;
        bubbleAudio = GetComponent<AudioSource>();
    }

    void OnReset()
    {
        var player = GameController.Instance.player.GetComponent<BinaryPlayer>();
        
        // The color is read from the player at reset time, so a material change shows on the
        // door's next reset.
        originColor = isMainPlayerColor ? player.mainBlockMat.GetColor(colorName) : player.subBlockMat.GetColor(colorName);
        GetComponent<Collider>().enabled = true;
        
        transform.localScale = originScale;

        doorRenderer.material.SetColor(colorName, originColor);
    }

    void OnTriggerEnter(Collider other)
    {
        // Outside play a hit counts for nothing, neither score nor game over.
        if (!GameController.Instance.IsGaming)
        {
            return;
        }
        
        if (other.CompareTag("Player"))
        {
            var otherPlayer = other.gameObject.GetComponent<BinaryPlayer>();
            // A main-colored door is passed by the main ball, and a sub-colored door by the sub
            // ball.
            if (otherPlayer.isMainPlayer == isMainPlayerColor)
            {
                CurvyMainGameController.Instance.gameHUD.AddScore(1);

                var col = originColor;
				// The same color made fully transparent is the target of the fade.
				col.a = 0;

                // The collider is turned off so the same door can't be hit again while it fades.
                GetComponent<Collider>().enabled = false;

                transform.DOScale(originScale * 2f, disappearTime);

                if (bubbleAudio != null && AudioManager.IsSoundOn)
                {
                    bubbleAudio.Play();
                }
				 
                doorRenderer.material.DOColor(col, colorName, disappearTime);
            }
            else
            {
                CurvyMainGameController.Instance.GameOver();
                // Plays the AudioSource on the ball that hit the wrong door.
                AudioManager.PlayEffect(other.GetComponent<AudioSource>());
            }
        }
    }
}
