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
		bDestroyed = true;
		UpdateDijstrakGraphForThisPath();
		FireDestroyEvent();
	}
	
	
	void FireDestroyEvent ()
	{
		if (EarlyThisPathHasBeenDestroyed != null)
			EarlyThisPathHasBeenDestroyed(this);
		if (ThisPathHasBeenDestroyed != null)
			ThisPathHasBeenDestroyed(this);
		if (APathHasBeenDestroyed != null)
			APathHasBeenDestroyed(this);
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
	
	public ValbezoPath[] NextPaths { get { return m_NextPaths; } set { m_NextPaths = value; } }
	public DestinationZone[] ShootZones { get { return m_ShootZones; } }
	public NoStopShootZone NoStopShootZone { get { return m_NoStopShootZones; } }
	public ValbezoPathType PathType { get { return m_PathType; } }
	public bool FinishByALadder { get { return _finishByALadder; } }
	public float SplineWidth { get { return m_SplineWidth; } }
	public int DijkstraId { get { return m_DijsktraId; } }
	public bool IsDestroyed { get { return bDestroyed; } }
	public BaseSpline Spline { get { return m_splinecmp.Spline; } }
	public float Length { get { return m_iter.Length; } }

	/// <summary>
	/// The path to take after this one on the shortest route to the zone; null when it cannot be reached.
	/// </summary>
	public ValbezoPath NextPathToward (DestinationZone zone)
	{
		new DijkstraAlg.Dijkstra(ref m_aDijkstraGraph, m_DijsktraId);
		int node = zone.m_DijsktraId;
		if (DijkstraAlg.Dijkstra.path[node] == -1)
			return null;
		while (DijkstraAlg.Dijkstra.path[node] != m_DijsktraId)
			node = DijkstraAlg.Dijkstra.path[node];
		return m_PathsByStartAndEndIndexes[m_DijsktraId * MAXPOSSIBLENODE + node];
	}
	
	private BaseSpline.SplineIterator m_iter;
	private UniSplineComponent m_splinecmp;
	
	public static void ResetDijkstra () {
		m_aDijkstraGraph = null;
		m_PathsByStartAndEndIndexes = null;
		m_IdCounter = 0;
	}
	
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
	private static readonly int MAXPOSSIBLENODE = 100;
	
	/// <summary>
	/// Nodes are the paths, then their shoot zones; an edge from a path to a following path weighs
	/// the following path's length, an edge from a path to one of its zones weighs nothing.
	/// </summary>
	private static void BuildDijkstraGraph () {
		ResetDijkstra();
		ValbezoPath[] paths = FindObjectsOfType<ValbezoPath>();
		foreach (ValbezoPath path in paths)
			path.m_bVisited = false;
		foreach (ValbezoPath path in paths)
			CheckChildrenForDijkstra(path);
		List<DestinationZone> zones = new List<DestinationZone>();
		foreach (ValbezoPath path in paths)
			foreach (DestinationZone zone in path.m_ShootZones)
				if (!zones.Contains(zone)) {
					zone.m_DijsktraId = m_IdCounter++;
					zones.Add(zone);
				}

		m_aDijkstraGraph = new float[m_IdCounter, m_IdCounter];
		for (int i = 0; i < m_IdCounter; i++)
			for (int j = 0; j < m_IdCounter; j++)
				m_aDijkstraGraph[i, j] = float.PositiveInfinity;
		m_PathsByStartAndEndIndexes = new Dictionary<int, ValbezoPath>();
		foreach (ValbezoPath path in paths) {
			foreach (ValbezoPath next in path.m_NextPaths) {
				m_aDijkstraGraph[path.m_DijsktraId, next.m_DijsktraId] = next.Length;
				m_PathsByStartAndEndIndexes[path.m_DijsktraId * MAXPOSSIBLENODE + next.m_DijsktraId] = next;
			}
			foreach (DestinationZone zone in path.m_ShootZones)
				m_aDijkstraGraph[path.m_DijsktraId, zone.m_DijsktraId] = 0.0f;
		}
	}
	
	private static void DestroyDijkstraGraph () {
		ResetDijkstra();
	}
	
	private static void CheckChildrenForDijkstra (ValbezoPath path) {
		if (path.m_bVisited)
			return;
		path.m_bVisited = true;
		path.m_DijsktraId = m_IdCounter++;
		foreach (ValbezoPath child in path.m_NextPaths)
			CheckChildrenForDijkstra(child);
	}	
	
	
	//Update the graph each time we destroy a path because they have a parent child relation
	//so finding parents is expensive, but finding child is trivial
	private void UpdateDijstrakGraphForThisPath () {
		for (int i = 0; i < m_IdCounter; i++)
			m_aDijkstraGraph[i, m_DijsktraId] = float.PositiveInfinity;
	}
	
	void Awake () 
	{
		// Awake runs when the object is created and before any Start, so Init completes before
		// other components start.
		Init();
	}
	
	void Start () 
	{
		// once for all the paths of the scene: a path not in the graph yet means a new scene
		if (m_aDijkstraGraph == null || !m_bVisited)
			BuildDijkstraGraph();
	}
	
	void OnDestroy () 
	{
		DestroyDijkstraGraph();
	}
	
	
	void Init () 
	{
		m_splinecmp = GetComponent<UniSplineComponent>();
		CheckIterSpline();
	}
 
 
	public void CheckIterSpline () {
		m_iter = m_splinecmp.Spline.GetIterator();
	}
	
	/// <summary>
	/// The bool decides whether the contour of the following paths is drawn too.
	/// </summary>
	void DrawContour (Color col, bool bDrawChild) {
		m_splinecmp.DrawGizmos(col);
		if (bDrawChild)
			foreach (ValbezoPath child in m_NextPaths)
				child.DrawContour(col, false);
	}
 
	void OnDrawGizmos () {
		DrawContour(bDestroyed ? Color.red : Color.green, false);
	}
 
	void OnDrawGizmosSelected () {
		DrawContour(Color.yellow, true);
	}
}
