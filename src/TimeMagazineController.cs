/*
 * A magazine driven by one one-shot reload timer. Each start sets its length to reloadTime; when
 * it ends the magazine refills and, with autoReload, the timer starts again. Update ticks it only
 * while the magazine is not loaded and adds frame time to _localTimer, which every restart zeroes.
 * Reload restarts the timer, spends a shell and raises BulletHasBeenUsed; the reload progress is
 * reported through CooldownProgress.
 */
using UnityEngine;

[System.Serializable]
public class TimeMagazineController : AbstractMagazine
{
	#region parameters

	[SerializeField]
	private float reloadTime;
	
	
	[SerializeField]
	private bool autoReload;
	
	
	private GameplayTimer magazineReloadCooldown;
	
	private float _localTimer = 0;
	#endregion
	
	/// <summary>
	/// Setting the reload time cancels the timer and restarts it with the new length.
	/// </summary>
	public float ReloadTime
	{
        set
		{
            reloadTime = value;
			if (magazineReloadCooldown != null)
			{
				magazineReloadCooldown.Cancel();
			}
			StartMagazineCooldown();
        }
    }

	#region methods
	
	public void Start()
	{
		// Creating prefabs for timers	
		GamePlayTimerFactory timerFactory = GamePlayTimerFactory.getInstance;
		Transform gameplayTimers;
		Transform newGameplayTimer;
		
		magazineProperties.Reload();
		if(timerFactory == null)
		{
			return;
		}
		
		gameplayTimers = timerFactory.transform;
		
		// Built from gameplayTimerPrefab, so the reload timer is a one-shot GameplayTimer.
		newGameplayTimer = UnityEngine.Object.Instantiate(timerFactory.gameplayTimerPrefab) as Transform;
		newGameplayTimer.transform.parent = gameplayTimers;
		newGameplayTimer.transform.localPosition = Vector3.zero;
		magazineReloadCooldown = newGameplayTimer.GetComponent<GameplayTimer>();
		
		// Initial start
		StartMagazineCooldown();
	}

	public void Destroy()
	{
		if(magazineReloadCooldown != null)
		{
			magazineReloadCooldown.Cancel();
			UnityEngine.Object.Destroy(magazineReloadCooldown.gameObject);
			magazineReloadCooldown = null;
		}
	}
	
	public void Update()
	{
		if(	(magazineReloadCooldown != null) && !magazineProperties.IsLoaded())
		{
			magazineReloadCooldown.Tick();
			_localTimer += Time.deltaTime;
			CooldownProgressEvent(_localTimer / reloadTime);
		}
	}

	/// <summary>
	/// An ammo reward from an action crate restarts the reload timer.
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
	
	protected void StartMagazineCooldown()
	{
		if(magazineReloadCooldown == null)
		{
			return;
		}
		
		_localTimer = 0;

		magazineReloadCooldown.Cancel();
		magazineReloadCooldown.length = reloadTime;
		magazineReloadCooldown.onTimerEnd = endMagazineCooldown;
		magazineReloadCooldown.ResetTimer();
	}
	
	/// <summary>
	/// With autoReload the timer restarts after every refill, so reloads repeat every reloadTime.
	/// </summary>
	private void endMagazineCooldown()
	{
		magazineProperties.Reload();
		
		if(autoReload)
		{
			StartMagazineCooldown();
		}
	}
	
	public void Reload()
	{
		StartMagazineCooldown();
        magazineProperties.currentNbShells = magazineProperties.currentNbShells - 1;

        BulletHasBeenUsedEvent();
    }
	
	#endregion
}
