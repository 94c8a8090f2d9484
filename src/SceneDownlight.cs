/*
 * Dims the screen after the camera renders, then draws chosen objects and ground pastilles over
 * the dimming, unlit, so they stand out. Enable starts a fade of the overlay. Update moves that
 * fade and each pastille's own fade. OnPostRender draws the overlay, then the highlighted meshes,
 * then the pastilles, in that order. Pastilles are made through Pastille.EmitPastille, which uses
 * the static Instance set in Awake.
 */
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
	/// <summary>
	/// Scratch mesh that each skinned renderer is baked into right before it is drawn, so one mesh
	/// serves them all.
	/// </summary>
	private Mesh     _meshForSkinnedMesh = null;
	private Mesh     _meshForLitPastille = null;
	
	private Texture2D _textureForPastille = null;

	/// <summary>
	/// Current dimming, kept in 0..1. _ratioSpeed is how fast Update moves it toward 0 or 1.
	/// </summary>
	private float    _ratio = 0;
	private float    _ratioSpeed = 0;

	/// <summary>
	/// The speed is 1 / 0.5 = 2 per second, so a full fade in or out takes half a second; a fully
	/// faded-in overlay has alpha 0.7.
	/// </summary>
	private const float kFadeDuration = 0.5f;
	private const float kDarkness = 0.7f;
	private float    _pastilleRadius = 1f;
	private bool     _isAlwaysActive = false;

	/// <summary>
	/// The dimming script of the main camera, which the pastilles are lit by.
	/// </summary>
	public static SceneDownlight Instance { get; private set; }
	
	/// <summary>
	/// Objects whose child meshes are redrawn unlit over the overlay. _ignoredObjects skips a
	/// renderer whose own GameObject is in that set.
	/// </summary>
	private HashSet<GameObject> _highlightedObjects = new HashSet<GameObject>();
	private HashSet<GameObject> _ignoredObjects = new HashSet<GameObject>();
	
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
			Pastille pastille = new Pastille();
			pastille.gameObject = new GameObject("Pastille");
			pastille.gameObject.transform.position = position;
			// The quad lies in the xy plane, so the 90 degree turn about x lays it flat. A scale
			// of 2 * radius makes its side the diameter, for example 2 units for a radius of 1.
			// Instance must exist.
			pastille.transform = Matrix4x4.TRS(position, Quaternion.Euler(90f, 0f, 0f), Vector3.one * (2f * Instance._pastilleRadius));
			Instance.AddPastilleWithFade(pastille);
			return pastille;
		}
	}

	private HashSet<Pastille> _highlightedPastilles = new HashSet<Pastille>();

	private class HighlightedUpdateInfo{
		public bool fadingIn;
		public float speed;
		public float ratio;
	}

	/// <summary>
	/// Pastilles still fading in or out, each with its own ratio. A pastille not listed here is
	/// drawn at full alpha.
	/// </summary>
	private Dictionary<Pastille, HighlightedUpdateInfo> _updatingHighlightedPastilles = new Dictionary<Pastille, HighlightedUpdateInfo>();

	public bool Enable {
		// Turning on fades the ratio up and turning off fades it down, starting from whatever the
		// ratio is now.
		set {
			_enable = value;
			_ratioDown = !value;
			_ratioSpeed = 1f / kFadeDuration;
		}
	}
	
	#endregion
	
	#region Mono
	void Awake()
	{
		Instance = this;
	}

	void OnDestroy()
	{
		if (Instance == this)
		{
			Instance = null;
		}
	}

	void Start()
	{
		InitData();
	}

	// Dark overlay, lit meshes, and the pastille: a quad of side 1 in the xy plane with a round spot.
	private void InitData()
	{
		_materialDownLight = new Material(Shader.Find("Unlit/Transparent Colored"));
		_materialHighLight = new Material(Shader.Find("Unlit/Texture"));
		_materialHighLightWithTexture = new Material(Shader.Find("Unlit/Transparent"));
		_meshForSkinnedMesh = new Mesh();
		_meshForLitPastille = new Mesh();
		_meshForLitPastille.vertices = new Vector3[] { new Vector3(-0.5f, -0.5f, 0f), new Vector3(0.5f, -0.5f, 0f), new Vector3(0.5f, 0.5f, 0f), new Vector3(-0.5f, 0.5f, 0f) };
		_meshForLitPastille.uv = new Vector2[] { Vector2.zero, Vector2.right, Vector2.one, Vector2.up };
		_meshForLitPastille.triangles = new int[] { 0, 2, 1, 0, 3, 2 };
		_textureForPastille = new Texture2D(32, 32);
		for (int x = 0; x < 32; x++)
		{
			for (int y = 0; y < 32; y++)
			{
				// Alpha falls linearly from the centre: pixel (15,15) gets about 0.96, pixel
				// (31,15) about 0.03, and the corners clamp to 0.
				float distance = new Vector2(x - 15.5f, y - 15.5f).magnitude / 16f;
				_textureForPastille.SetPixel(x, y, new Color(1f, 1f, 1f, Mathf.Clamp01(1f - distance)));
			}
		}
		_textureForPastille.Apply();
		_materialHighLightWithTexture.mainTexture = _textureForPastille;
	}
	
	void Update()
	{
		_ratio = Mathf.Clamp01(_ratio + (_ratioDown ? -1f : 1f) * _ratioSpeed * Time.deltaTime);
		// The loop walks a copy because RemovePastille changes the set during it.
		foreach (Pastille p in new List<Pastille>(_highlightedPastilles))
		{
			HighlightedUpdateInfo info;
			// A destroyed marker object compares equal to null in Unity, and that removes the
			// pastille.
			if (p.gameObject == null)
			{
				RemovePastille(p);
			}
			else if (_updatingHighlightedPastilles.TryGetValue(p, out info))
			{
				info.ratio += (info.fadingIn ? 1f : -1f) * info.speed * Time.deltaTime;
				if (info.fadingIn && info.ratio >= 1f)
				{
					// Once faded in, the entry is dropped, so DisplayMesh draws the pastille at
					// full alpha.
					_updatingHighlightedPastilles.Remove(p);
				}
				else if (!info.fadingIn && info.ratio <= 0f)
				{
					RemovePastille(p);
				}
			}
		}
	}

	void OnPostRender()
	{
		// With _isAlwaysActive on and a ratio of 0, the overlay is drawn with alpha 0, so only the
		// highlights show.
		if (_ratio <= 0f && !_isAlwaysActive)
		{
			return;
		}
		GL.PushMatrix();
		// LoadOrtho maps 0..1 to the screen, and the unit quad moved by (0.5, 0.5) spans 0..1, so
		// it fills the view.
		GL.LoadOrtho();
		_materialDownLight.color = new Color(0f, 0f, 0f, kDarkness * _ratio);
		DisplayMesh(_meshForLitPastille, _materialDownLight, Matrix4x4.TRS(new Vector3(0.5f, 0.5f, 0f), Quaternion.identity, Vector3.one));
		GL.PopMatrix();
		foreach (GameObject go in _highlightedObjects)
		{
			foreach (SkinnedMeshRenderer skinnedMeshRenderer in go.GetComponentsInChildren<SkinnedMeshRenderer>())
			{
				DisplaySkinnedMesh(skinnedMeshRenderer);
			}
			foreach (MeshFilter meshFilter in go.GetComponentsInChildren<MeshFilter>())
			{
				DisplayMeshFilter(meshFilter);
			}
		}
		foreach (Pastille p in _highlightedPastilles)
		{
			DisplayMesh(p);
		}
	}
	#endregion
	
	#region Function
	
	private void DisplaySkinnedMesh(SkinnedMeshRenderer skinnedMeshRenderer)
	{
		if (!_ignoredObjects.Contains(skinnedMeshRenderer.gameObject))
		{
			// BakeMesh copies the current pose into the scratch mesh, which is drawn at once,
			// before the next bake reuses it.
			skinnedMeshRenderer.BakeMesh(_meshForSkinnedMesh);
			DisplayMesh(_meshForSkinnedMesh, skinnedMeshRenderer.transform.localToWorldMatrix);
		}
	}
	
	private void DisplayMeshFilter(MeshFilter meshFilter)
	{
		if (!_ignoredObjects.Contains(meshFilter.gameObject))
		{
			DisplayMesh(meshFilter.sharedMesh, meshFilter.transform.localToWorldMatrix);
		}
	}
	
	private void DisplayMesh(Mesh mesh, Matrix4x4 transformation)
	{
		DisplayMesh(mesh, _materialHighLight, transformation);
	}
	
	private void DisplayMesh(Mesh mesh, Material mat, Matrix4x4 transformation)
	{
		// SetPass must come before DrawMeshNow, which draws with the pass that is active.
		mat.SetPass(0);
		Graphics.DrawMeshNow(mesh, transformation);
	}
	
	private void DisplayMesh(Pastille p)
	{
		HighlightedUpdateInfo info;
		float ratio = _updatingHighlightedPastilles.TryGetValue(p, out info) ? info.ratio : 1f;
		_materialHighLightWithTexture.color = new Color(1f, 1f, 1f, ratio);
		DisplayMesh(_meshForLitPastille, _materialHighLightWithTexture, p.transform);
	}
	
	public void AddHighlighted(GameObject go)
	{
		_highlightedObjects.Add(go);
	}
	
	public void RemoveHighlighted(GameObject go)
	{
		_highlightedObjects.Remove(go);
	}
	
	public void AddIgnored(GameObject go)
	{
		_ignoredObjects.Add(go);
	}

	public void AddPastilleWithFade(Pastille p)
	{
		_highlightedPastilles.Add(p);
		_updatingHighlightedPastilles[p] = new HighlightedUpdateInfo { fadingIn = true, speed = 1f / kFadeDuration, ratio = 0f };
	}
	
	public void RemovePastille(Pastille p)
	{
		_highlightedPastilles.Remove(p);
		_updatingHighlightedPastilles.Remove(p);
		Destroy(p.gameObject);
	}
	
	public void RemovePastilleWithFade(Pastille p)
	{
		HighlightedUpdateInfo info;
		// A pastille that is not fading starts its fade-out from 1. One still fading in keeps its
		// ratio: from 0.4 it is gone after 0.2 s.
		if (!_updatingHighlightedPastilles.TryGetValue(p, out info))
		{
			info = new HighlightedUpdateInfo { speed = 1f / kFadeDuration, ratio = 1f };
			_updatingHighlightedPastilles[p] = info;
		}
		info.fadingIn = false;
	}

	/// <summary>
	/// Radius of the lit zone around the object: the size of the pastilles emitted from now on.
	/// </summary>
	public void SetRadius(float radius)
	{
		_pastilleRadius = radius;
	}

	/// <summary>
	/// Keeps the object lit even while the scene is not dimmed.
	/// </summary>
	public void SetIsAlwaysActive(bool isAlwaysActive)
	{
		_isAlwaysActive = isAlwaysActive;
	}
	#endregion
}
