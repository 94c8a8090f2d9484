/*
 * Base for magazines: it holds the MagazineProperties and lets subclasses raise CooldownProgress
 * with a percentage and BulletHasBeenUsed through protected helpers that do nothing when no
 * handler is attached.
 */
using UnityEngine;
using System;

[Serializable]
public abstract class AbstractMagazine 
{
	public MagazineProperties magazineProperties;
	
	public delegate void CooldownProgressHandler(float percent);
	public event CooldownProgressHandler CooldownProgress;

	public event System.Action BulletHasBeenUsed;
			
	protected void CooldownProgressEvent(float percent)
	{
		if(CooldownProgress != null)
		{
			CooldownProgress(percent);
		}
	}

	protected void BulletHasBeenUsedEvent()
	{
		if(BulletHasBeenUsed != null)
		{
			BulletHasBeenUsed();
		} 
	}
}
