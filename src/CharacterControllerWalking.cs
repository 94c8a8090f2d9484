/*
 * Moves a character along ValbezoPath splines toward its reserved shoot zone. Setting Spline
 * starts the walk and activates this controller. Each Update advances a distance cursor by the
 * character's speed and places the character on the spline, shifted sideways within the path's
 * width. At the end of a path, the character either hands over to
 * CharacterControllerWalkingBetweenTwoPaths to reach a spot in a zone on that path, or moves on to
 * the next path toward its destination. If the current path is destroyed, the character jumps to
 * its end and goes on from there.
 */
using UnityEngine;

public class CharacterControllerWalking : AbstractCharacterController
{
    /// <summary>
    /// _StartValbezoSpline keeps the first path; _CurValbezoSpline tracks the current one.
    /// </summary>
    private ValbezoPath _StartValbezoSpline;
    /// <summary>
    /// Iterator over the current path's spline; replaced with each new path.
    /// </summary>
    private BaseSpline.SplineIterator m_IterSpline;
    private ValbezoPath _CurValbezoSpline;
    /// <summary>
    /// Distance walked along the current spline, reset to 0 at each change of path.
    /// </summary>
    private float m_CursorOnSpline = 0;

    /// <summary>
    /// Ranges from 0 to 1 across the path: 0.5 keeps to the centre line, and 0 and 1 to the two
    /// edges. Example: with a width of 4, 0.25 gives an offset of -1 along the side vector.
    /// </summary>
    public float m_WidthOffset = 0.5f;

    /// <summary>
    /// Sends the character along this path, walking from its start.
    /// </summary>
    public ValbezoPath Spline
    {
        set
        {
            _StartValbezoSpline = value;
            CurValbezoSpline = value;
            // Activating after the path is set runs OnEnable, which subscribes to the new path.
            _character.controller.Activate(typeof(CharacterControllerWalking));
        }
    }

    private ValbezoPath CurValbezoSpline
    {
        set
        {
            // The path's destroyed event is only subscribed while the controller is enabled; when
            // it is disabled, OnEnable subscribes later.
            if (_CurValbezoSpline != null && enabled)
            {
                _CurValbezoSpline.ThisPathHasBeenDestroyed -= HasBeenDestroyedCallback;
            }
            _CurValbezoSpline = value;
            if (enabled)
            {
                _CurValbezoSpline.ThisPathHasBeenDestroyed += HasBeenDestroyedCallback;
            }
            // value must not be null, since its spline is read here.
            m_IterSpline = value.Spline.GetIterator();
            ResetCurSpline();
        }
    }

    private void OnEnable()
    {
        _character.CharacterState = Character.ECharacterState.E_CHARACTER_STATE_WALKING;
        // Assigning the same name to itself replays the walk clip.
        _character.walkProperties.CurrentAnimationName = _character.walkProperties.CurrentAnimationName;
        if (_CurValbezoSpline != null)
        {
            _CurValbezoSpline.ThisPathHasBeenDestroyed += HasBeenDestroyedCallback;
        }
    }

    private void OnDisable()
    {
        if (_CurValbezoSpline != null)
        {
            _CurValbezoSpline.ThisPathHasBeenDestroyed -= HasBeenDestroyedCallback;
        }
    }

    /// <summary>
    /// The path under the character is gone: it gets off at the end and takes the new shortest route from there.
    /// </summary>
    private void HasBeenDestroyedCallback(ValbezoPath destroyedNode)
    {
        GoDirectlyToEndSpline();
    }

    void Update()
    {
        if (InGameScene.Paused)
        {
            return;
        }
        GoOnSpline();
    }

    private void GoOnSpline()
    {
        Vector3 oldPosition = transform.position;
        // The cursor may run past the spline's length; the iterator gets it unchanged, and IsOnEnd
        // then triggers the change of path.
        m_CursorOnSpline += _character.speedProperties.Speed * Time.deltaTime;
        m_IterSpline.Distance = m_CursorOnSpline;

        Vector3 tangent = m_IterSpline.GetTangent();
        // Side vector on the ground plane, perpendicular to the direction of travel.
        Vector3 side = Vector3.Cross(Vector3.up, tangent).normalized;
        transform.position = m_IterSpline.GetPosition() + side * (m_WidthOffset - 0.5f) * _CurValbezoSpline.SplineWidth;
        transform.rotation = Quaternion.LookRotation(tangent);
        ProcessWalkAnimation(oldPosition);

        if (m_IterSpline.IsOnEnd)
        {
            GoToNextPath();
        }
    }

    public void GoDirectlyToEndSpline()
    {
        // The next Update moves the cursor past this point and sees the end of the path.
        m_CursorOnSpline = m_IterSpline.Length;
    }

    /// <summary>
    /// At the end of a path: the zone when it lies on this path, else the next path on the shortest
    /// route to it (none left: the character waits at the end).
    /// </summary>
    private void GoToNextPath()
    {
        NoStopShootZone noStop = _CurValbezoSpline.NoStopShootZone;
        // A no-stop zone is taken only when the character has none yet and the zone has a free
        // spot. After that, no other is taken until OnEnable clears it.
        if (noStop != null && _character.shootProperties.noStopShootZone == null && noStop.FreeSpotCount > 0)
        {
            // on the way, a spot to fire once from
            noStop.ReserveANoStopSpot(_character);
            GoToDestinationZone(noStop);
            return;
        }

        DestinationZone destination = _character.shootProperties.shootZoneDestination;
        // The destination is reached when it is one of this path's shoot zones.
        if (System.Array.IndexOf(_CurValbezoSpline.ShootZones, destination) >= 0)
        {
            GoToDestinationZone(destination);
            return;
        }

        ValbezoPath next = _CurValbezoSpline.NextPathToward(destination);
        if (next != null)
        {
            // With no next path, the character stays at the end and runs this check again every
            // frame.
            CurValbezoSpline = next;
        }
    }

    private void GoToDestinationZone(DestinationZone destZone)
    {
        // Uses the no-stop spot for the no-stop zone, and the reserved shoot spot for any other
        // zone.
        Vector3 spot = destZone.SpotPosition(destZone == _character.shootProperties.noStopShootZone ? _character.shootProperties.noStopShootSpot : _character.shootProperties.shootSpot);
        Vector3 bunkerPosition = InGameScene.Instance.BunkerInstance.transform.position;
        CharacterControllerWalkingBetweenTwoPaths walkToSpot = _character.controller.Get<CharacterControllerWalkingBetweenTwoPaths>();
        // At the spot the character faces the bunker on the ground plane; the mapping length is
        // the straight-line distance to the spot.
        walkToSpot.Init(spot, new Vector3(bunkerPosition.x - spot.x, 0.0f, bunkerPosition.z - spot.z), Vector3.Distance(transform.position, spot));
        _character.controller.Activate(typeof(CharacterControllerWalkingBetweenTwoPaths));
        if (destZone is ClimberZone)
        {
            // Comes after Init, which clears the climbing flag, so the flag set here stays.
            walkToSpot.StartClimbing();
        }
    }
    private void ResetCurSpline()
    {
        m_CursorOnSpline = 0;
        m_IterSpline.Reset();
    }

    public override void SpecificOnPause()
    {
        _character.SetAnimationPaused(true);
    }

    public override void SpecificOnResume()
    {
        _character.SetAnimationPaused(false);
    }
}
