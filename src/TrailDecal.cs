/*
 * Draws a trail as decal dots with an arrow decal at its end. Awake copies the dot prefab's
 * material so every dot shares one copy, which lets SetColor recolour them all at once. It also
 * takes an instance of the arrow's material and uses the dot's x scale as the spacing between
 * dots. Draw reuses dot objects and makes new ones from the pool's prefab only when a trail is
 * longer than any drawn before.
 */
using UnityEngine;
using System.Collections.Generic;

public class TrailDecal : TrailFeedback
{
	[SerializeField]
	private OrderedPoolWrapper _dotDecalPool;
	[SerializeField]
	private GameObject _arrowDecal;
	
	private Material _sharedDotMaterial;
	private Material _arrowMaterial;
	
	private float _dotSize;
	
	private void InitDot(GameObject go)
	{
		Decal localDecal = go.GetComponent<Decal>();
		localDecal.renderer.sharedMaterial = _sharedDotMaterial;
	}
	
	private void Awake()
	{
		// Shared material for dots
		_sharedDotMaterial = new Material(_dotDecalPool.prefab.GetComponent<Decal>().renderer.sharedMaterial);
		
		// Init each dots
		_dotDecalPool.Init(InitDot);
		
		// Get an instance of things
		_arrowMaterial = _arrowDecal.GetComponent<Decal>().renderer.material;
		
		// Get my sizes
		Decal dotDecal = _dotDecalPool.prefab.GetComponent<Decal>();
		// The dot's x scale is both its size and DotSpacing, so dots sit one dot-width apart.
		_dotSize = dotDecal.transform.localScale.x;
	}
	
	/// <summary>
	/// Both materials were created for this component (the copy made here, and the instance
	/// renderer.material returns), so they are destroyed with it.
	/// </summary>
	private void OnDestroy()
	{
		Destroy(_sharedDotMaterial);
		Destroy(_arrowMaterial);
	}
	
	protected override float DotSpacing { get { return _dotSize; } }

	/// <summary>
	/// Dots made from the pool's prefab, kept for the next trails.
	/// </summary>
	private List<GameObject> _dots = new List<GameObject>();

	protected override void Draw(List<Vector3> positions)
	{
		// One dot per position except the last: 4 positions use dots 0 to 2, and the arrow sits on
		// the fourth position, facing away from the third.
		for (int i = 0; i < positions.Count - 1; i++)
		{
			// Dots are created only when the list runs out and are kept afterward, so the list
			// grows to the length of the longest trail drawn.
			if (i == _dots.Count)
			{
				GameObject dot = (GameObject)Instantiate(_dotDecalPool.prefab);
				InitDot(dot);
				_dots.Add(dot);
			}
			_dots[i].transform.position = positions[i];
			_dots[i].SetActive(true);
		}
		// Hides the dots this trail does not use. With no positions the start is max(0, -1) = 0,
		// so every dot is hidden.
		for (int i = Mathf.Max(0, positions.Count - 1); i < _dots.Count; i++)
		{
			_dots[i].SetActive(false);
		}
		_arrowDecal.SetActive(positions.Count > 1);
		if (positions.Count > 1)
		{
			_arrowDecal.transform.position = positions[positions.Count - 1];
			_arrowDecal.transform.rotation = Quaternion.FromToRotation(Vector3.forward, positions[positions.Count - 1] - positions[positions.Count - 2]);
		}
	}

	public override void SetColor(Color color)
	{
		_sharedDotMaterial.color = color;
		_arrowMaterial.color = color;
	}
}
