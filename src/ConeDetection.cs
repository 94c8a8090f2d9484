/*
 * Runs one detection as a row of child trigger areas, started one at a time from lowest local z to
 * highest. Awake collects the children, gives them one shared rejected list, switches their
 * triggers off, sorts them and creates the loop timer; StartDetection then starts that timer. Each
 * tick starts the next area and hooks its hits to hittableHasBeenHitEvent. Once every area has
 * reported done, hasFinishDetectionEvent is raised for the whole group.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class ConeDetection : MonoBehaviour
{
	private List<Hittable> _rejectedsHittables;
	private List<TriggersAreaDetection> _detectors;
	
	public delegate void HittableHasBeenHitHandler(TriggersAreaDetection sender, Hittable hitted);
	public event HittableHasBeenHitHandler hittableHasBeenHitEvent;
	
	/// <summary>
	/// Index of the next area to start. It only grows, so each area starts once and later ticks do
	/// nothing.
	/// </summary>
	private int _currentDetector = 0;
	
	private GameplayLoopTimer _timer;
	
	public delegate void HasFinishDetectionHandler(ConeDetection sender);
	public event HasFinishDetectionHandler hasFinishDetectionEvent;
	
	public void StartDetection(float detectionInterval)
	{
		// Valid only after Awake, which creates _timer.
		_timer.Start(detectionInterval, true);
	}
	
	private void Awake()
	{
		_rejectedsHittables = new List<Hittable>();
		_detectors = new List<TriggersAreaDetection>(GetComponentsInChildren<TriggersAreaDetection>(true));
		
		// Triggers deactivation
		foreach (TriggersAreaDetection detector in _detectors)
		{
			detector.rejectedHittables = _rejectedsHittables;
			detector.EnableTrigger(false);
		}
		
		// Sorts by local z, nearest first. Detectors with equal z end up in no fixed order.
		_detectors.Sort(delegate(TriggersAreaDetection det1, TriggersAreaDetection det2) {
			return det1.transform.localPosition.z.CompareTo(det2.transform.localPosition.z);
		});
		
		_timer = GameplayLoopTimer.CreateComponentInGameObject(gameObject);
		_timer.loopHandler += Detect;
	}
	
	private void Update()
	{
	}
	
	private void Detect()
	{

		if (_currentDetector < _detectors.Count)
		{
			TriggersAreaDetection currentDetector = _detectors[_currentDetector];
			currentDetector.detectionDoneEvent += DetectionDone;
			// Combining events copies the handlers subscribed at this moment, so a handler added
			// to hittableHasBeenHitEvent after an area started does not reach that area.
			currentDetector.hittableEnterEvent += hittableHasBeenHitEvent;
			currentDetector.StartDetection();
			
			_currentDetector++;
		}
	}
	
	/// <summary>
	/// Counts done reports. With no child areas nothing ever reports, so the finish event is not
	/// raised.
	/// </summary>
	private int _finishedDetectors = 0;

	private void DetectionDone(TriggersAreaDetection sender)
	{
		// Raised once, when the last child detector has finished.
		if (++_finishedDetectors == _detectors.Count && hasFinishDetectionEvent != null)
			hasFinishDetectionEvent(this);
	}
}
