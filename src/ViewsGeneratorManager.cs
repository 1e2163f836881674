/*
 * Moves the view generators along the road with its own spline controller and starts or stops all
 * child ViewsGenerators together. Start leaves everything stopped. InitGeneratePosition runs the
 * controller at a given speed for a set time, then drops it to the same small speed that
 * StopGenerateViews uses and calls the optional callback.
 */
using FluffyUnderware.Curvy.Controllers;
using UnityEngine;

public class ViewsGeneratorManager : MonoBehaviour
{
    public ViewsGenerator[] ViewGenerators
    {
        // Looked up on each read, so generators added or removed as children are picked up.
        get { return GetComponentsInChildren<ViewsGenerator>(); }
    }

    SplineController splineController;

    void Awake()
    {
        splineController = GetComponent<SplineController>();
    }

    void Start()
    {
        StopGenerateViews();
    }
    
    public void InitGeneratePosition(float speed, float time, System.Action completed = null)
    {
        splineController.Speed = speed;
        
        this.DelayInvoke(time, () =>
        {
            splineController.Speed = 0.0001f;

            if (completed != null)
            {
                completed();
            }
        });
    }

    public void StartGenerateViews()
    {
        // Copies the player controller's speed at the moment of the call; later changes to the
        // player's speed aren't copied here.
        splineController.Speed = CurvyMainGameController.Instance.playerSplineController.Speed;

        foreach (var viewGenerator in ViewGenerators)
        {
            viewGenerator.StartGenerateViews();
        }
    }

    public void StopGenerateViews()
    {
        splineController.Speed = 0.0001f;

        foreach (var viewGenerator in ViewGenerators)
        {
            viewGenerator.StopGenerateViews();
        }
    }
}
