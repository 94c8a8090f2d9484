/*
 * Achievements screen: on Start it points the grid's UIDragResize at the grid, on switch it sends
 * its view path, and every frame it asks the grid to reposition.
 */
using UnityEngine;

using BestHTTP.JSON;

public class AchievementsScreenBFF : MonoBehaviour 
{
	[SerializeField] private UIGrid				_UIGrid;

	void onSwitchMiddle() 
	{
		Valbezo.Analytics.Instance.SendView("menu/achievementsMenu");
	}

	private void Start()
	{
		UIDragResize dragResize;
		
		
		dragResize = _UIGrid.GetComponent<UIDragResize>();
		if(dragResize != null)
		{
			dragResize.target = _UIGrid.cachedTransform;
		}
	}
	
	private void Update()
	{
		// Setting repositionNow each frame makes NGUI's UIGrid lay out its children again, picking
		// up entries added at any time.
		_UIGrid.repositionNow = true;
	}
}
