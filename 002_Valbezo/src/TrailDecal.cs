using UnityEngine;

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
	
	/// <summary>
	/// All dots share one copy of the prefab's material, so a single colour change recolours every
	/// pooled dot. Reading renderer.material gives the arrow its own instance.
	/// </summary>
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
		// The dot size is taken from the prefab's x scale only.
		_dotSize = dotDecal.transform.localScale.x;
	}
	
	public override void SetColor(Color color)
	{
		_sharedDotMaterial.color = color;
		_arrowMaterial.color = color;
	}
}
