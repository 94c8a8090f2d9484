/*
 * A walkable path segment in a level, typed as standard, tunnel or teleport, with links to the
 * paths that follow it in m_NextPaths. All paths share one static float matrix and one static
 * lookup of paths by start and end node. These let route search run over the whole network.
 * Destruction is announced three ways: an early event, a per-path event and a static event
 * covering every path. Awake calls Init, so each path sets itself up as soon as Unity creates it.
 */
using UnityEngine;

//using splines
using System.Collections.Generic;

public class ValbezoPath : MonoBehaviour
{
	public enum ValbezoPathType{
		E_StandardPath,
		E_TunnelPath,
		E_TeleportPath
	}
	
	/// <summary>
	/// Static, so one counter is shared by every ValbezoPath.
	/// </summary>
	static int m_IdCounter = 0;
	private bool bDestroyed = false;
	
	public delegate void HasBeenDestroyedCallback (ValbezoPath destroyedNode);
	public event HasBeenDestroyedCallback EarlyThisPathHasBeenDestroyed;
	public event HasBeenDestroyedCallback ThisPathHasBeenDestroyed;
	/// <summary>
	/// Static, so a listener hears about any path's destruction without subscribing to each path.
	/// </summary>
	public static event HasBeenDestroyedCallback APathHasBeenDestroyed;
	
	
	public void DestroyThisPath ()
	{
	}
	
	
	void FireDestroyEvent ()
	{
	}
	
	[SerializeField] private bool _finishByALadder;
	[SerializeField] private float m_SplineWidth;
	[SerializeField] private float m_SplineGizmoDef;
	/// <summary>
	/// Links point from a path to its successors, so children are read directly from this array.
	/// </summary>
	[SerializeField] private ValbezoPath[] m_NextPaths;
	[SerializeField] private DestinationZone[] m_ShootZones;
	[SerializeField] private NoStopShootZone m_NoStopShootZones;
	[SerializeField] private ValbezoPathType m_PathType;
	/// <summary>
	/// Serialized per path, so each path keeps its own graph id in the scene.
	/// </summary>
	[SerializeField] private int m_DijsktraId;
	
	public ValbezoPath[] NextPaths { set { } }
	
	private BaseSpline.SplineIterator m_iter;
	private UniSplineComponent m_splinecmp;
	
	public static void ResetDijkstra () {}
	
	/// <summary>
	/// Two-dimensional float matrix shared by all paths and indexed by node.
	/// </summary>
	private static float[,] m_aDijkstraGraph;
	
	private bool m_bVisited;
	
	//Get a path with a start and an end endPointIndex
	//key : startPointIndex*MAXPOSSIBLENODE + endPoint
	private static Dictionary<int, ValbezoPath> m_PathsByStartAndEndIndexes;
	
	/// <summary>
	/// Start and end pairs stay distinct only while the end index is below this bound. With a bound
	/// of 100, start 3 and end 7 give 307, but start 2 and end 107 would also give 307.
	/// </summary>
	private static readonly int MAXPOSSIBLENODE;
	
	private static void BuildDijkstraGraph () {
	
		
	}
	
	private static void DestroyDijkstraGraph () {
		
	}
	
	private static void CheckChildrenForDijkstra (ValbezoPath CurCmp) {}	
	
	
	//Update the graph each time we destroy a path because they have a parent child relation
	//so finding parents is expensive, but finding child is trivial
	private void UpdateDijstrakGraphForThisPath () {
		
	}
	
	void Awake () 
	{
		// Awake runs when the object is created and before any Start, so Init completes before
		// other components start.
		Init();
	}
	
	void Start () 
	{
	}
	
	void OnDestroy () 
	{
	}
	
	
	void Init () 
	{
	}
 
 
	public void CheckIterSpline () {}
	
	/// <summary>
	/// The bool decides whether the contour of the following paths is drawn too.
	/// </summary>
	void DrawContour (Color col, bool bDrawChild) {
	}
 
	void OnDrawGizmos () {
	}
 
	void OnDrawGizmosSelected () {
	
	}
}
