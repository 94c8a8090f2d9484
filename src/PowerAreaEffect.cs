/*
 * Base for area powers: subclasses implement the start, and the default stop only raises end with
 * this component's object.
 */
using UnityEngine;

public abstract class PowerAreaEffect : MonoBehaviour
{
    public PowerGameplayEffect gameplayEffect;

    public delegate void EndedEventHandler(GameObject go);
	public event EndedEventHandler end;
	public void EndEvent(GameObject go)
	{
		if (null != end)
		{
			end(go);
		}
	}

    public abstract void StartAreaEffect();

	public virtual void StopAreaEffect()
	{
		EndEvent(gameObject);
	}
}
