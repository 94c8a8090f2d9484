using UnityEngine;

public class CharacterControllerWalking : AbstractCharacterController
{
    /// <summary>
    /// _StartValbezoSpline keeps the first path; _CurValbezoSpline tracks the current one.
    /// </summary>
    private ValbezoPath _StartValbezoSpline;
    private BaseSpline.SplineIterator m_IterSpline;
    private ValbezoPath _CurValbezoSpline;
    /// <summary>
    /// Position along the current spline, starting at 0.
    /// </summary>
    private float m_CursorOnSpline = 0;

    /// <summary>
    /// Sideways offset from the spline's centre line, 0.5 by default.
    /// </summary>
    public float m_WidthOffset = 0.5f;

    public ValbezoPath Spline
    {
        set
        {
        }
    }

    private ValbezoPath CurValbezoSpline
    {
        set
        {
        }
    }

    private void OnEnable()
    {

    }

    private void OnDisable()
    {
    }

    private void HasBeenDestroyedCallback(ValbezoPath destroyedNode)
    {
    }

    void Update()
    {
    }

    private void GoOnSpline()
    {
    }

    public void GoDirectlyToEndSpline()
    {
    }

    private void GoToNextPath()
    {
    }

    private void GoToDestinationZone(DestinationZone destZone)
    {
    }
    private void ResetCurSpline()
    {
    }

    public override void SpecificOnPause()
    {
    }

    public override void SpecificOnResume()
    {
    }
}
