using UnityEngine;
using System.Collections.Generic;

public class SceneDownlight : MonoBehaviour
{
	#region attributes
	
	private Material _materialDownLight = null;
	private Material _materialHighLight = null;
	private Material _materialHighLightWithTexture = null;
	private bool     _enable = false;
	private bool     _ratioDown = true;
	private Mesh     _meshForSkinnedMesh = null;
	private Mesh     _meshForLitPastille = null;
	
	private Texture2D _textureForPastille = null;

	private float    _ratio = 0;
	private float    _ratioSpeed = 0;
	
	/// <summary>
	/// Adding the same object twice leaves a single entry.
	/// </summary>
	private HashSet<GameObject> _highlightedObjects = new HashSet<GameObject>();
	private HashSet<GameObject> _ignoredObjects = new HashSet<GameObject>();
	
	/// <summary>
	/// Plain class with no equality override, so sets and dictionaries key it by instance. Two
	/// pastilles with equal matrices stay separate.
	/// </summary>
	public class Pastille{
		public Matrix4x4 transform;

		/// <summary>
		/// The pastille's marker object in the scene; destroying it removes the pastille.
		/// </summary>
		public GameObject gameObject;

		/// <summary>
		/// Whether a click (mouse) on the pastille counts, as well as a touch.
		/// </summary>
		public bool isUsingMouseClicking;

		/// <summary>
		/// Lights a new pastille on the ground at the position.
		/// </summary>
		public static Pastille EmitPastille(Vector3 position, int pastilleType)
		{
			throw new System.NotImplementedException();
		}
	}

	private HashSet<Pastille> _highlightedPastilles = new HashSet<Pastille>();

	private class HighlightedUpdateInfo{
		public bool fadingIn;
		public float speed;
		public float ratio;
	}

	/// <summary>
	/// Fade state per pastille: whether it is fading in, and its speed and ratio.
	/// </summary>
	private Dictionary<Pastille, HighlightedUpdateInfo> _updatingHighlightedPastilles = new Dictionary<Pastille, HighlightedUpdateInfo>();

	public bool Enable {
		set {
		}
	}
	
	#endregion
	
	#region Mono
	void Start()
	{
		
	}

	private void InitData()
	{
		
	}
	
	void Update()
	{
		
	}

	/// <summary>
	/// Unity calls OnPostRender only on scripts attached to a camera.
	/// </summary>
	void OnPostRender()
	{
		
	}
	#endregion
	
	#region Function
	
	private void DisplaySkinnedMesh(SkinnedMeshRenderer skinnedMeshRenderer)
	{
		
	}
	
	private void DisplayMeshFilter(MeshFilter meshFilter)
	{
		
	}
	
	private void DisplayMesh(Mesh mesh, Matrix4x4 transformation)
	{
	}
	
	private void DisplayMesh(Mesh mesh, Material mat, Matrix4x4 transformation)
	{
		
	}
	
	private void DisplayMesh(Pastille p)
	{
		
	}
	
	public void AddHighlighted(GameObject go)
	{
		
	}
	
	public void RemoveHighlighted(GameObject go)
	{
	}
	
	public void AddIgnored(GameObject go)
	{
		
	}
	
	public void RemovePastille(Pastille p)
	{
		
	}
	
	public void RemovePastilleWithFade(Pastille p)
	{
		
	}

	/// <summary>
	/// Radius of the lit zone around the object.
	/// </summary>
	public void SetRadius(float radius)
	{
		throw new System.NotImplementedException();
	}

	/// <summary>
	/// Keeps the object lit even while the scene is not dimmed.
	/// </summary>
	public void SetIsAlwaysActive(bool isAlwaysActive)
	{
		throw new System.NotImplementedException();
	}
	#endregion
}
