/*
 * A magazine driven by two timers made from GamePlayTimerFactory prefabs in Start. A one-shot
 * shell cooldown refills the magazine when it ends and reports progress on each tick; a looping
 * reload timer gives a shell back every reloadTime. Reload spends a shell, restarts the shell
 * cooldown and raises BulletHasBeenUsed. Update ticks both timers only in game, outside menus and transitions,
 * and while not loaded. Without a factory both timers stay null and every timer step is skipped.
 */
using UnityEngine;
using System;


[Serializable]
public class SimpleMagazineController : AbstractMagazine
{
	#region Properties
	
	[SerializeField]
	private float reloadTime;
	
	private bool _registeredOnExitScene = false;
	
	/// <summary>
	/// A new reload time takes effect on the running loop timer by restarting it; before Start it
	/// is only stored.
	/// </summary>
	public float ReloadTime
	{
        set
		{
            reloadTime = value;
			if (magazineReloadCooldown != null)
			{
				magazineReloadCooldown.loopLength = reloadTime;
				magazineReloadCooldown.Restart();
			}
        }
    }
	
	#endregion
	
	#region Properties and variables - Cooldown
	
	private void	OnDestroy()
	{
	}
	
	[SerializeField]
	private float cooldownBetweenTwoShells;
	
	
	/// <summary>
	/// Cancels the shell timer; the next shot starts it with the new length.
	/// </summary>
	public float CooldownBetweenTwoShells
	{
        set
		{
            cooldownBetweenTwoShells = value;
			if (shellCooldown != null)
			{
				shellCooldown.Cancel();
			}
        }
    }
	
	
	private GameplayTimer shellCooldown;
	private GameplayLoopTimer magazineReloadCooldown;
	
	#endregion
	
	#region methods
	
	/// <summary>
	/// Refills the magazine, cancels the shell timer and restarts the reload loop.
	/// </summary>
	public void		ResetForUpgrade()
	{
		ResetShellForUpgrade();
		
		// Reset cooldown
		if (shellCooldown != null) {
			shellCooldown.Cancel();
		}
		
		// Reset reload
		StartMagazineCooldown();
	}
	
	public void		ResetShellForUpgrade()
	{
		magazineProperties.Reload();
	}
	
	public void Start()
	{
		// Creating prefabs for timers	
		GamePlayTimerFactory timerFactory = GamePlayTimerFactory.getInstance;
		Transform gameplayTimers;
		Transform newGameplayTimer;
		Transform newGameplayLoopTimer;
		
		magazineProperties.Reload();
		Crate.RewardEvent += RewardHasBeenEarned;
		if(timerFactory == null)
		{
			return;
		}
		
		gameplayTimers = timerFactory.transform;
		
		// Each timer object is instantiated from the factory's prefab and parented under the
		// factory's transform at zero local position.
		newGameplayTimer = UnityEngine.Object.Instantiate(timerFactory.gameplayTimerPrefab) as Transform;
		newGameplayTimer.transform.parent = gameplayTimers;
		newGameplayTimer.transform.localPosition = Vector3.zero;
		shellCooldown = newGameplayTimer.GetComponent<GameplayTimer>();
		
		newGameplayLoopTimer = UnityEngine.Object.Instantiate(timerFactory.gameplayLoopTimerPrefab) as Transform;
		newGameplayLoopTimer.transform.parent = gameplayTimers;
		newGameplayLoopTimer.transform.localPosition = Vector3.zero;
		magazineReloadCooldown = newGameplayLoopTimer.GetComponent<GameplayLoopTimer>();
		magazineReloadCooldown.loopHandler += delegate()
		{
			magazineProperties.currentNbShells = magazineProperties.currentNbShells + 1;
		};
		
		// Initial start
		StartMagazineCooldown();
		StartShellCooldown();
	}
	
	public void Destroy()
	{
		Crate.RewardEvent -= RewardHasBeenEarned;
		if(shellCooldown != null)
		{
			shellCooldown.Cancel();
			UnityEngine.Object.Destroy(shellCooldown.gameObject);
			shellCooldown = null;
		}
		
		if(magazineReloadCooldown != null)
		{
			magazineReloadCooldown.Cancel();
			UnityEngine.Object.Destroy(magazineReloadCooldown.gameObject);
			magazineReloadCooldown = null;
		}
	}
	
	public void	Tick()
	{
		if(shellCooldown != null)
		{
			shellCooldown.Tick();
		}
		
		if(magazineReloadCooldown != null)
		{
			magazineReloadCooldown.Tick();
		}
	}
	
	/// <summary>
	/// An ammo reward from an action crate restarts the reload loop.
	/// </summary>
	private void RewardHasBeenEarned( Crate sender, CratePattern.ERewardType eRewardType, int amount )
	{
		if(sender.Category == CratePattern.CrateCategory.CATEGORY_ACTION)
		{
			if(eRewardType == CratePattern.ERewardType.E_AMMO)
			{
				StartMagazineCooldown();
			}
		}
	}

	// Update is called once per frame
	public void		Update() {
		if(Root.Instance == null			// No level is ready, do nothing
		|| Root.Instance.GameState != Root.EGameState.E_GAME_STATE_IN_GAME		// Not ingame, do nothing
		|| Root.Instance.inGameState != Root.EInGameState.E_IN_GAME_STATE_NONE)	// Menu or transition state, do nothing
		{
			return;
		}
		
		if (!magazineProperties.IsLoaded())
		{
			Tick();
		}
		else
		{
			// When already loaded, a shell timer flagged IsRefillNeeded is cancelled instead of
			// ticked.
			if (shellCooldown != null && shellCooldown.IsRefillNeeded)
				shellCooldown.Cancel();
		}
	}
	
	public bool IsCurrentShellLoaded()
	{
		return magazineProperties.currentNbShells > 0;
	}

	public void UpdateShellCooldownOnly()
	{
		if (shellCooldown != null)
			shellCooldown.Tick();
	}

	private void StartShellCooldown()
	{
		if(shellCooldown == null)
		{
			return;
		}
		
		// Each start cancels first, then sets the length and rebinds the end and tick handlers,
		// replacing any earlier ones.
		shellCooldown.Cancel();
		shellCooldown.length = cooldownBetweenTwoShells;
		shellCooldown.onTimerEnd = delegate()
		{
            magazineProperties.Reload();
		};
		shellCooldown.onTick = delegate(float percent)
		{
			CooldownProgressEvent(percent);
		};
		shellCooldown.ResetTimer();
	}
	
	private void StartMagazineCooldown()
	{
		if(magazineReloadCooldown == null)
		{
			return;
		}
		
		
		magazineReloadCooldown.Cancel();
		
		magazineReloadCooldown.loopLength = reloadTime;
		magazineReloadCooldown.Restart();
	}
	
	/// <summary>
	/// Order: spend a shell, restart the shell cooldown, then notify BulletHasBeenUsed listeners.
	/// </summary>
	public void Reload()
	{
        magazineProperties.currentNbShells = magazineProperties.currentNbShells - 1;
        
		if(shellCooldown != null) 
		{
			shellCooldown.Cancel();
		}
		
		StartShellCooldown();

        BulletHasBeenUsedEvent();
	}

	#endregion
}
