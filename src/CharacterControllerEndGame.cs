/*
 * End-of-mission state. When enabled, the character goes idle, waits a random 0 to 1.5 s, then
 * plays the victory or defeat animation chosen by the public victory flag. If a continue is used,
 * the animation stops and no new one starts. Once WaveManager reports that the freeze delay has
 * passed, the controller type stored through TypeOfPreviousController is activated again. The
 * WaveManager subscriptions exist only while this state is enabled.
 */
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
            _typeOfPreviousController = value;
        }
    }

    private void OnEnable()
    {
        WaveManager.ContinueHasBeenUsedEvent += ContinueHasBeenUsed;
        WaveManager.ContinueHasBeenUsedAndFreezeDelayHavePassedEvent += ContinueHasBeenUsedAndFreezeDelayHavePassedEvent;
        _character.CharacterState = Character.ECharacterState.E_CHARACTER_STATE_IDLE;
        _inRandomDelay = true;
        _randomDelayTimeAccu = 0.0f;
        // The random delay means characters entering this state together do not start animating in
        // the same frame.
        _randomDelayTime = Random.Range(0.0f, 1.5f);
    }

    private void OnDisable()
    {
        WaveManager.ContinueHasBeenUsedEvent -= ContinueHasBeenUsed;
        WaveManager.ContinueHasBeenUsedAndFreezeDelayHavePassedEvent -= ContinueHasBeenUsedAndFreezeDelayHavePassedEvent;
    }

    /// <summary>
    /// After the random delay the character celebrates its victory or mourns its defeat.
    /// </summary>
    void Update()
    {
        // The delay does not advance while paused, and it ends only once because the flag is
        // cleared below.
        if (!_inRandomDelay || InGameScene.Paused)
        {
            return;
        }
        _randomDelayTimeAccu += Time.deltaTime;
        if (_randomDelayTimeAccu >= _randomDelayTime)
        {
            _inRandomDelay = false;
            // PickName is called each time, so the animation can differ between characters.
            _currentAnimationName = victory ? _character.endGameProperties.VictoryAnimationName : _character.endGameProperties.DefeatAnimationName;
            _character.PlayAnimation(_currentAnimationName);
        }
    }

    void ContinueHasBeenUsed()
    {
        // Clearing the flag stops Update from starting a victory or defeat animation after the
        // continue.
        _inRandomDelay = false;
        _currentAnimationName = null;
        if (_character.CharacterAnimation != null)
        {
            _character.CharacterAnimation.Stop();
        }
    }

    void ContinueHasBeenUsedAndFreezeDelayHavePassedEvent()
    {
        _character.controller.Activate(_typeOfPreviousController);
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
