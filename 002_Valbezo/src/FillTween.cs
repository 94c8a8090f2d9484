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
	
	// Use this for initialization
	void Start () {
        // _sprite is assigned only here, so it stays null for any call made before Unity has run
        // Start on this component.
        _sprite = GetComponent<UIFilledSprite>();
	}
	
	public void StartFilling(float fFrom, float fTo, float time)
	{
    }
	
	// Update is called once per frame
	void Update () {
    }
}
