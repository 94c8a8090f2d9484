using System;
using UnityEngine;
using Random = UnityEngine.Random;

public class CharacterControllerEndGame : AbstractCharacterController
{
    /// <summary>
    /// Kept so the character's earlier behaviour type is known after the end-game state takes over.
    /// </summary>
    private Type _typeOfPreviousController;

    private string _currentAnimationName;

    private bool _inRandomDelay = false;
    /// <summary>
    /// Counts up from 0 toward _randomDelayTime while _inRandomDelay is set.
    /// </summary>
    private float _randomDelayTimeAccu = 0;
    private float _randomDelayTime;

    public bool victory;

    public Type TypeOfPreviousController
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

    void Update()
    {
    }

    void ContinueHasBeenUsed()
    {
    }

    void ContinueHasBeenUsedAndFreezeDelayHavePassedEvent()
    {
    }

    public override void SpecificOnPause()
    {
    }

    public override void SpecificOnResume()
    {
    }
}
