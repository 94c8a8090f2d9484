/*
 * Holds the state for moving the fill amount of a UIFilledSprite on the same GameObject from one
 * value to another over a time.
 */
using UnityEngine;

public class FillTween : MonoBehaviour {

	private bool run;
	private float _speed = 3.0f;
	private UIFilledSprite _sprite;
	private float _to;
	
	// Runs when the component is added, so StartFilling can be called at once.
	void Awake () {
        _sprite = GetComponent<UIFilledSprite>();
	}
	
	public void StartFilling(float fFrom, float fTo, float time)
	{
        _sprite.fillAmount = fFrom;
        _to = fTo;
        _speed = (fTo - fFrom) / time;
        run = true;
    }
	
	// Update is called once per frame
	void Update () {
        if (!run)
        {
            return;
        }
        float fill = _sprite.fillAmount + _speed * Time.deltaTime;
        _sprite.fillAmount = _speed >= 0 ? Mathf.Min(fill, _to) : Mathf.Max(fill, _to);
        run = _sprite.fillAmount != _to;
    }
}
