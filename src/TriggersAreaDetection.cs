using UnityEngine;
using System;
using System.Collections.Generic;

public partial class TriggersAreaDetection : PowerAreaDetection
{
    /// <summary>
    /// Holds every Collider found at Awake. FindObjectsOfType skips inactive objects, and objects
    /// created later are not included.
    /// </summary>
    private List<Collider> _collidersList;// Avoid leak of Gameobject.GetComponent<Collider>()
    private Dictionary<Collider, Hittable> _hittablesByColliderInZone;
    /// <summary>
    /// Maps each hittable to its colliders in the zone. A hittable counts as gone only when its
    /// last collider exits.
    /// </summary>
    private Dictionary<Hittable, HashSet<Collider>> _hittablesInZone;

    public delegate void CanDetectCallback(TriggersAreaDetection sender);
    private CanDetectCallback _callbackDetect;

    [SerializeField]
    private int _numberOfFrameToDetect;

    private bool _detecting;
    private int _currentNumberOfFixedUpdate = 0;
    private HashSet<Hittable> _rejecteds = null;
    private bool _testRejected = false;

    #region Timed detection

    public enum ESignalDetectionState
    {
        E_INACTIVE,
        E_ACTIVE
    }

    public ESignalDetectionState signalDetectionState;

    /// <summary>
    /// Hittables to skip, a list the owner shares between its detections.
    /// </summary>
    public List<Hittable> rejectedHittables;

    /// <summary>
    /// False: the detection stays where it is placed instead of following the power.
    /// </summary>
    public bool shouldMovePower = true;

    /// <summary>
    /// Raised once a timed detection is over.
    /// </summary>
    public event Action<TriggersAreaDetection> detectionDoneEvent;

    /// <summary>
    /// Raised for each hittable entering the zone during a detection.
    /// </summary>
    public event ConeDetection.HittableHasBeenHitHandler hittableEnterEvent;

    /// <summary>
    /// Hands the hittables collected by a detection, with the user data it was started with.
    /// </summary>
    public event Action<List<Hittable>, object> hasCollectedHittable;

    public void StartDetection()
    {
        StartCoroutine(TimedDetection(0f, 0f, null));
    }

    /// <summary>
    /// Hits everything in the zone with damage when the detection is done.
    /// </summary>
    public void StartDetection(DamageProperties damage)
    {
        StartCoroutine(TimedDetection(0f, 0f, damage));
    }

    public void StartDetection(float delay, float duration)
    {
        StartCoroutine(TimedDetection(delay, duration, null));
    }

    /// <summary>
    /// Detects with damage and calls tick with userData every tickInterval seconds.
    /// </summary>
    public void StartDetection(DamageProperties damage, FireEffect.FireEffectHandler tick, FireEffect userData, float tickInterval)
    {
        StartCoroutine(TickedDetection(damage, tick, userData, tickInterval));
    }

    /// <summary>
    /// The zone is watched from after delay for duration seconds and at least _numberOfFrameToDetect frames.
    /// </summary>
    private System.Collections.IEnumerator TimedDetection(float delay, float duration, DamageProperties damage)
    {
        if (delay > 0f)
        {
            yield return new WaitForSeconds(delay);
        }
        StartTrigger();
        if (duration > 0f)
        {
            yield return new WaitForSeconds(duration);
        }
        int frames = 0;
        do
        {
            yield return null;
        } while (++frames < _numberOfFrameToDetect);
        HitAll(damage);
        StopTrigger();
        if (detectionDoneEvent != null)
        {
            detectionDoneEvent(this);
        }
    }

    private System.Collections.IEnumerator TickedDetection(DamageProperties damage, FireEffect.FireEffectHandler tick, FireEffect userData, float tickInterval)
    {
        StartTrigger();
        while (true)
        {
            yield return new WaitForSeconds(tickInterval);
            if (!_detecting)
            {
                break;
            }
            HitAll(damage);
            if (hasCollectedHittable != null)
            {
                hasCollectedHittable(Detect(), userData);
            }
            if (tick != null)
            {
                tick(userData);
            }
        }
        if (detectionDoneEvent != null)
        {
            detectionDoneEvent(this);
        }
    }

    private void HitAll(DamageProperties damage)
    {
        if (damage != null)
        {
            foreach (Hittable hittable in Detect())
            {
                hittable.Hit(damage);
            }
        }
    }

    public GameObject[] GetDetectedObjects()
    {
        return Detect().ConvertAll(h => h.gameObject).ToArray();
    }

    #endregion

    /// <summary>
    /// Colliders count as the same only when they are the same object.
    /// </summary>
    private class ColliderComparer : IEqualityComparer<Collider>
    {
        public bool Equals(Collider a, Collider b)
        {
            return ReferenceEquals(a, b);
        }

        public int GetHashCode(Collider c)
        {
            return c.GetInstanceID();
        }
    }

    /// <summary>
    /// The hittables in the zone that are not rejected.
    /// </summary>
    public override List<Hittable> Detect()
    {
        List<Hittable> detected = new List<Hittable>(_hittablesInZone.Keys);
        detected.RemoveAll(h => !h || (_rejecteds != null && _rejecteds.Contains(h)));
        return detected;
    }

    /// <summary>
    /// A hittable that dies leaves the zone with all its colliders.
    /// </summary>
    private void HittableHasDied(Hittable deadHittable)
    {
        HashSet<Collider> colliders;

        if (_hittablesInZone.TryGetValue(deadHittable, out colliders))
        {
            foreach (Collider c in colliders)
            {
                _hittablesByColliderInZone.Remove(c);
            }
            _hittablesInZone.Remove(deadHittable);
        }
        deadHittable.eventOnObjectDie.Unregister(HittableHasDied);
    }
	
    /// <summary>
    /// Call after StartTrigger, since before it _hittablesInZone is null. Blocking re-entry applies
    /// only when started with testRejected true.
    /// </summary>
    public void AddRejected(Hittable h)
    {
        if (_rejecteds == null)
            _rejecteds = new HashSet<Hittable>();

        _rejecteds.Add(h);
        if (_hittablesInZone.ContainsKey(h))
        {
            // Leaves the zone with all its colliders, so they can enter again.
            HittableHasDied(h);
        }
    }

    void Awake()
    {
        _collidersList = new List<Collider>(GameObject.FindObjectsOfType<Collider>());
        // The zone is off until started, so a start sees everything already inside enter.
        EnableTrigger(false);
        _hittablesInZone = new Dictionary<Hittable, HashSet<Collider>>();
        _hittablesByColliderInZone = new Dictionary<Collider, Hittable>();
    }

    public void EnableTrigger(bool enabled)
    {
        GetComponent<Collider>().enabled = enabled;
    }

    /// <summary>
    /// The count advances per rendered frame but is checked in FixedUpdate. With 3, the callback
    /// fires on the first physics step after 3 frames.
    /// </summary>
    void Update()
    {
        // A weapon signals its pooled detection to detect once.
        if (signalDetectionState == ESignalDetectionState.E_ACTIVE)
        {
            signalDetectionState = ESignalDetectionState.E_INACTIVE;
            StartDetection();
        }
        if (_detecting == true)
        {
            _currentNumberOfFixedUpdate++;
        }
    }

    void FixedUpdate()
    {
        //detect can be look-tuned by weapon fire area detection script (Key Change 17/11/16)
        if (_detecting == true && _currentNumberOfFixedUpdate >= _numberOfFrameToDetect)
        {
            // Reset happens before the callback, so the callback may restart or stop the trigger.
            _currentNumberOfFixedUpdate = 0;

            if (_callbackDetect != null)
                _callbackDetect(this);
        }
    }

    /// <summary>
    /// Keeps the current callback and _testRejected. After StopTrigger the callback is null, so
    /// nothing fires.
    /// </summary>
    public void StartTrigger()
    {
        EnableTrigger(true);

        _detecting = true;

        _currentNumberOfFixedUpdate = 0;

        // Every start replaces the zone maps, so only triggers entering after the start are known.
        _hittablesInZone = new Dictionary<Hittable, HashSet<Collider>>();
        _hittablesByColliderInZone = new Dictionary<Collider, Hittable>();
    }

    /// <summary>
    /// _testRejected keeps its previous value.
    /// </summary>
    public void StartTrigger(CanDetectCallback callback)
    {
        EnableTrigger(true);

        _detecting = true;

        _currentNumberOfFixedUpdate = 0;

        _hittablesInZone = new Dictionary<Hittable, HashSet<Collider>>();
        _hittablesByColliderInZone = new Dictionary<Collider, Hittable>();

        _callbackDetect = callback;
    }

    public void StartTrigger(CanDetectCallback callback, bool testRejected)
    {
        EnableTrigger(true);

        _detecting = true;

        _currentNumberOfFixedUpdate = 0;

        _hittablesInZone = new Dictionary<Hittable, HashSet<Collider>>();
        _hittablesByColliderInZone = new Dictionary<Collider, Hittable>();

        _callbackDetect = callback;

        _testRejected = testRejected;
    }

    public void StopTrigger()
    {
        _callbackDetect = null;

        _detecting = false;

        if(null != _rejecteds)
            _rejecteds.Clear();
        // Rejections are dropped entirely. _testRejected stays as set.
        _rejecteds = null;

        // The zone maps are kept after stopping, until the next start replaces them.
        EnableTrigger(false);
	}

    void OnTriggerEnter(Collider collider)
    {
        Hittable hittableEntered = DamageableExposer.Instance.GetHittableFromCollider(collider);
        if (null != hittableEntered)
        {
            // Rejected hittables are ignored only when testRejected was requested.
            if (_testRejected && _rejecteds != null && _rejecteds.Contains(hittableEntered))
            {
                return;
            }

            // Taken when the hittable is already tracked and this collider is new to its set.
            if (_hittablesInZone.ContainsKey(hittableEntered) && _hittablesInZone[hittableEntered].Add(collider))
            {
                _hittablesByColliderInZone.Add(collider, hittableEntered);
                hittableEntered.eventOnObjectDie.Register(HittableHasDied);
            } else if (!_hittablesInZone.ContainsKey(hittableEntered))
            {
                // ColliderComparer decides when two colliders count as the same in this set.
                _hittablesInZone.Add(hittableEntered, new HashSet<Collider>(new ColliderComparer()) { collider });
                _hittablesByColliderInZone.Add(collider, hittableEntered);
                hittableEntered.eventOnObjectDie.Register(HittableHasDied);
                // The owner's shared list keeps a hittable from being hit again by its next detections.
                if (rejectedHittables == null || !rejectedHittables.Contains(hittableEntered))
                {
                    if (rejectedHittables != null)
                    {
                        rejectedHittables.Add(hittableEntered);
                    }
                    if (hittableEnterEvent != null)
                    {
                        hittableEnterEvent(this, hittableEntered);
                    }
                }
            }
        }
    }

    void OnTriggerExit(Collider collider)
    {
        Hittable hittableExited = DamageableExposer.Instance.GetHittableFromCollider(collider);

        if (null != hittableExited && _hittablesInZone.ContainsKey(hittableExited))
        {
            _hittablesByColliderInZone.Remove(collider);
            if (_hittablesInZone[hittableExited].Contains(collider))
                _hittablesInZone[hittableExited].Remove(collider);
            
            // The entry is removed once its last collider has left.
            if (_hittablesInZone[hittableExited].Count < 1)
            {
                _hittablesInZone.Remove(hittableExited);
            }
            // The Unity null check skips a hittable destroyed before it exited.
            if(hittableExited)
                hittableExited.eventOnObjectDie.Unregister(HittableHasDied);
        }
    }
}
