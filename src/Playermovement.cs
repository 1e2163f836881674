/*
 * Steers the ball sideways relative to the spline controller it follows. Input changes the target
 * offset deltaXToSplineController, and each step clamps it to plus or minus deltaXLimit and eases
 * the local x toward it. In switch mode a tap flips the ball between plus and minus
 * switchModeDeltaX and raises the speed, no more often than every switchIntervalFrame steps.
 * Otherwise touch drags and the A and D keys move it freely. updateType picks the Unity callback
 * that runs the step, and no input is read until the spline speed is above zero.
 */
using FluffyUnderware.Curvy;
using FluffyUnderware.Curvy.Controllers;
using UnityEngine;
 
public class Playermovement : MonoBehaviour
{
    public float deltaXToSplineController;
    
    [SerializeField]
    private float keyboardHorizontalScale = 2.5f;
    [SerializeField]
    private float deltaXLimit = 2.4f; 
    
    float playerSplineSpeed;

    public float PlayerSplineSpeed
    {
        get { return playerSplineSpeed; }
        set { playerSplineSpeed = value; }
    }
    
    [SerializeField]
    private float touchMoveHorizontalScale = 1f;
    [SerializeField]
    private float touchMoveHorizontalBaseScreenWidth = 640;
    
    public float switchModeDeltaX = 1.5f;
    [SerializeField]
    private float horizontalMoveSmooth = 6f;

    public UpdateType updateType = UpdateType.FixedUpdate;
    
    Vector2 touched;
    
    bool firstTouched;
    bool moved;
    
    Rigidbody rb;

    bool ready;

    CurvySpline spline;
    SplineController splineController;
    float offsetToSplineControllerZ;
    
    [SerializeField]
    private bool switchMode;
    /// <summary>
    /// Counted in movement steps, which are physics steps in FixedUpdate mode rather than frames.
    /// </summary>
    private int switchIntervalFrame = 10;
    [SerializeField]
    private AudioClip speedUpEffect;

    int switchModeTimer;

    // A tap that came in a frame with no movement step, kept for the next step; and the frame
    // whose input a step last read.
    bool tapped;
    int inputReadFrame;

    void Start()
    {
        rb = GetComponent<Rigidbody>();
        ready = true;
        spline = CurvyMainGameController.Instance.roadPath;
        splineController = CurvyMainGameController.Instance.playerSplineController;

        offsetToSplineControllerZ = transform.position.z - splineController.transform.position.z;
    }

    void OnSpawn()
    {
    }

    void OnGameOver()
    {
        enabled = false;
    }
    
    #region Update Schedule

    void FixedUpdate()
    { 
        // In this mode easing runs every physics step even at zero speed, while input waits for
        // speed.
        if (updateType == UpdateType.FixedUpdate)
        {
            if (ready && playerSplineSpeed > 0f)
            {
                MoveHorizontal();
            }
            Move();
        }
    }

    void LateUpdate()
    {
        if (updateType == UpdateType.LateUpdate && ready && playerSplineSpeed > 0f)
        {
            if (ready && playerSplineSpeed > 0f)
            {
                MoveHorizontal();
            }
            Move();
        }
    }  

    void Update()
    {
        // Key-downs and touch-begins last one frame, and a frame may have no FixedUpdate: what no
        // step read is kept, a tap for the next step and a new touch as the drag's anchor.
        if (ready && playerSplineSpeed > 0f && inputReadFrame != Time.frameCount)
        {
            var touchBegan = Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Began;
            tapped = tapped || Input.anyKeyDown || touchBegan;
            if (touchBegan)
            {
                touched = Input.GetTouch(0).position;
            }
        }

        if (updateType == UpdateType.Update && ready && playerSplineSpeed > 0f)
        {
            if (ready && playerSplineSpeed > 0f)
            {
                MoveHorizontal();
            }
            Move();
        }
    }
    
    #endregion

    void Move()
    {
        // A target of 3 becomes 2.4 and -3 becomes -2.4 with the default limit.
        if (deltaXToSplineController < -1f * deltaXLimit)
        {
            deltaXToSplineController = -1f * deltaXLimit;
        }
        else if (deltaXToSplineController > deltaXLimit)
        {
            deltaXToSplineController = deltaXLimit;
        }

        var pos = transform.localPosition;
        // Covers deltaTime times horizontalMoveSmooth of the remaining gap: a 0.02-second step
        // with smoothing 6 closes 12%. Unclamped, so a factor above 1 overshoots the target.
        pos.x = Mathf.LerpUnclamped(pos.x, deltaXToSplineController, Time.deltaTime * horizontalMoveSmooth);
        transform.localPosition = pos;
    }

    void MoveHorizontal()
    {
        // Marks this frame as read, so Update stops keeping input that this step has already seen.
        inputReadFrame = Time.frameCount;
        if (switchMode)
        {
            switchModeTimer ++;

            if (switchModeTimer >= switchIntervalFrame)
            {
                // Live input is read too, since in a frame FixedUpdate runs before Update has had
                // a chance to keep it.
                var shouldSwitch = tapped || Input.anyKeyDown || Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Began;

                if (shouldSwitch)
                {
                    AudioManager.PlayEffect(speedUpEffect);

                    CurvyMainGameController.Instance.UpPlayersSpeed();
                    switchModeTimer = 0;
                    // A positive offset goes to -switchModeDeltaX, and zero or a negative one goes
                    // to +switchModeDeltaX: 1.5 becomes -1.5.
                    deltaXToSplineController = deltaXToSplineController > 0 ? -1 * switchModeDeltaX : switchModeDeltaX;
                }
            }
            // A kept tap is read by one step only, so taps within the interval are still dropped.
            tapped = false;
        }
        else
        {
            if (Input.touchCount > 0)
            {
                var touch = Input.GetTouch(0);

                // A new touch, or the first touch seen, only sets the drag anchor and moves
                // nothing in this step.
                if (touch.phase == TouchPhase.Began || !firstTouched)
                {
                    touched = touch.position;
                    firstTouched = true;
                    moved = false;

                    return;
                }

                if (touch.phase == TouchPhase.Moved)
                {
                    moved = true;

                    Vector2 delta = touch.position - touched;
                    touched = touch.position;

                    // Pixels per second times the step time gives the pixels for this step. On a
                    // 1280-pixel screen with scale 1, a 10-pixel move with equal touch and step
                    // times adds 5.
                    deltaXToSplineController += touchMoveHorizontalBaseScreenWidth / Screen.width * touchMoveHorizontalScale * delta.x / touch.deltaTime *
                                               Time.deltaTime;
                }
                else if (touch.phase == TouchPhase.Ended)
                {
                    if (!moved)
                    {
                        moved = false;
                    }
                }
            }
            else
            {
                // When both keys are held, A wins.
                if (Input.GetKey(KeyCode.A))
                {
                    deltaXToSplineController -= keyboardHorizontalScale * Time.deltaTime;
                }
                else if (Input.GetKey(KeyCode.D))
                {
                    deltaXToSplineController += keyboardHorizontalScale * Time.deltaTime;
                }
            }
        }
    }
}
