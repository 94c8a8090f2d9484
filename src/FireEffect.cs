/*
 * A burning effect: it starts an Fx at a position, runs a one-shot timer over the whole duration
 * and a loop timer calling the tick handler every interval. When the total timer ends, both timers
 * are cancelled and _finished is set. The Fx resets itself whenever its loop ends or it goes back
 * to its pool.
 */
using UnityEngine;

public class FireEffect : SimpleFx
{
	public delegate void FireEffectHandler(FireEffect sender);
	
	private GameplayLoopTimer _dotTimer;
	private GameplayTimer _totalTimer;
	public SimpleFx fireFx;
	
	private	FireEffectHandler	_tick;
	private Pool _fxPool;

	private bool	_finished;

	/// <summary>
	/// A fire placed in a scene or a pool, started later through Init.
	/// </summary>
	public FireEffect()
	{
	}
	
	public	FireEffect(SimpleFx fx, Pool fxPool, Vector3 position, float fireEffectDuration, float tickInterval, FireEffectHandler tick)
	{
		fx.onLoopEnded += (simpleFx) =>
		{
			fx.Reset(true);
		};
		
		fx.onInstancePooled += (pooledFx) =>
		{
			pooledFx.Reset(true);
		};
		
		fireFx = fx;
		_fxPool = fxPool;
		
		_tick = tick;
		
		// Aura effects start through StartAura; others are placed and turned 270° on x before
		// StartFx.
		if(fx.isAuraComponent)
		{
			fx.StartAura(position, false);	
		}
		else
		{
			fx.transform.position = position;
			fx.transform.eulerAngles = new Vector3(270, 0, 0);
			fx.StartFx();
		}
		
		_totalTimer = new GameplayTimer(fireEffectDuration, TotalTimerHasEnded);
		_totalTimer.ResetTimer();
		
		_dotTimer = new GameplayLoopTimer(tickInterval, DotTimerHasLooped);
		_dotTimer.ResetTimer();
		
		_finished = false;
	}

	private void	TotalTimerHasEnded()
	{
		_totalTimer.Cancel();
		_dotTimer.Cancel();
		
		// The fire goes out, then its fx goes back to the pool it came from.
		fireFx.StopFx(go => _fxPool.ObjectBackToPool(go));
		_finished = true;
	}

	private void	DotTimerHasLooped()
	{
		if( _tick != null )
			_tick(this);
	}
}
