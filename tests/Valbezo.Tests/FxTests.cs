/*
 * Drives the game's effect, projectile, detection-zone and aiming-trail components through a
 * simulated engine host, one scenario per test. Helpers build the scene pieces: a hittable target
 * with 100 hit points, an inactive trigger zone with a kinematic body, a damage value, and a
 * SimpleFx whose private element lists are filled by reflection. Each test resets the host, builds
 * its objects, starts them, advances simulated time with Run or Step, and checks what the recorded
 * callbacks said and in which order. xUnit makes a new instance per test, so _heard starts empty
 * each time; tests with several scenarios clear it between them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Xunit;

namespace Valbezo.Tests
{
    public class FxTests
    {
        /// <summary>
        /// Callback names in the order they fired; assertions compare whole sequences, so an extra
        /// or reordered callback fails the test.
        /// </summary>
        readonly List<string> _heard = new List<string>();

        /// <summary>
        /// The box collider lets trigger zones find the target. Its properties are initialised with
        /// 100 maximum hit points before the Hittable is linked to them, so tests read remaining
        /// life against 100 (30 damage leaves 70).
        /// </summary>
        static Hittable Target(string name, Vector3 at)
        {
            GameObject go = new GameObject(name);
            go.transform.position = at;
            go.AddComponent<BoxCollider>();
            HittableProperties hp = go.AddComponent<HittableProperties>();
            hp.MaxHitPoints = 100;
            hp.Init(null);
            Hittable hittable = go.AddComponent<Hittable>();
            hittable.HP = hp;
            return hittable;
        }

        // A trigger zone with its body, and the component that watches it, inactive until set up.
        static T Zone<T>(string name, Vector3 at, Vector3 size) where T : Component
        {
            GameObject go = new GameObject(name);
            go.SetActive(false);
            go.transform.position = at;
            BoxCollider box = go.AddComponent<BoxCollider>();
            box.isTrigger = true;
            box.size = size;
            // Unity raises trigger events only when one of the colliders has a rigidbody;
            // kinematic keeps physics from moving the zone.
            go.AddComponent<Rigidbody>().isKinematic = true;
            return go.AddComponent<T>();
        }

        static DamageProperties Damage(int amount)
        {
            DamageProperties damage = new DamageProperties();
            damage.damageAmount = amount;
            return damage;
        }

        // A SimpleFx as its prefab holds it: one animation element playing a one-second clip, or a particle system
        // of 0.3 s that does not loop.
        static T Fx<T>(string name, bool particles = false) where T : SimpleFx
        {
            GameObject go = new GameObject(name);
            go.SetActive(false);
            Animation animation = go.AddComponent<Animation>();
            AnimationClip clip = new AnimationClip();
            clip.name = "Burst";
            animation.AddClip(clip, "Burst");
            T fx = go.AddComponent<T>();
            // The element types are private nested classes of SimpleFx, so they are found by name
            // and created through their non-public constructor.
            Type kind = typeof(SimpleFx).GetNestedType(particles ? "ParticleSystemInfo" : "RandomAnimation", BindingFlags.NonPublic);
            object element = Activator.CreateInstance(kind, true);
            // The particle system is added in both cases, but only the particle element points at
            // it. Its 0.3 s non-looping run with zero particle lifetime puts the sparks' end
            // between the 0.2 s and 0.4 s checks.
            ParticleSystem system = go.AddComponent<ParticleSystem>();
            system.loop = false;
            system.duration = 0.3f;
            system.startLifetime = 0f;
            kind.GetField(particles ? "_particleSytem" : "_animationObject", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(element, particles ? (Component)system : animation);
            if (!particles)
                kind.GetField("_randomAnimationToPlay", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(element, new List<string> { "Burst" });
            // Every start list is assigned. Each gets an empty list of its own element type,
            // except the one holding elements of kind, which gets the single element, so the
            // effect has exactly one thing to play.
            foreach (string list in new[] { "_particleSystemsAtStart", "_animationsAtStart", "_soundsAtStart", "_cameraShakeAtStart", "_staticElementAtStart" })
            {
                // The list must be the exact List<T> the field declares, so T is read from the
                // field's generic argument.
                Type elementType = typeof(SimpleFx).GetField(list, BindingFlags.NonPublic | BindingFlags.Instance).FieldType.GetGenericArguments()[0];
                IList elements = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(elementType));
                if (elementType == kind)
                {
                    elements.Add(element);
                }
                EngineHost.SetField(fx, list, elements);
            }
            go.SetActive(true);
            return fx;
        }

        /// <summary>
        /// The one-second clip plays from StartFx on: nothing is heard after 0.5 s, and by 1.2 s
        /// the callback given to StartFx has fired ahead of the fXEndEvent subscribers. StopFx
        /// halts the animation at once, and its callback, then the end event, come on the next
        /// step.
        /// </summary>
        [Fact]
        public void AnEffectPlaysItsElementsAndTellsWhenItHasEndedOrBeenStopped()
        {
            EngineHost.Reset();
            SimpleFx fx = Fx<SimpleFx>("Explosion");
            fx.fXEndEvent += go => _heard.Add("end event");
            fx.StartFx(go => _heard.Add("ended"));
            Assert.True(fx.GetComponent<Animation>().IsPlaying("Burst"));
            EngineHost.Run(0.5f, 0.1f);
            Assert.Empty(_heard);
            EngineHost.Run(0.7f, 0.1f);
            Assert.Equal(new[] { "ended", "end event" }, _heard);

            _heard.Clear();
            fx.StartFx(null);
            fx.StopFx(go => _heard.Add("stopped"));
            Assert.False(fx.GetComponent<Animation>().IsPlaying("Burst"));
            EngineHost.Step(0.1f);
            Assert.Equal(new[] { "stopped", "end event" }, _heard);

            // Particles that do not loop end by themselves once emitted and lived.
            _heard.Clear();
            // With looping off and a 0.3 s duration, the first 0.2 s pass silently and the end
            // comes by 0.4 s.
            Fx<SimpleFx>("Sparks", true).StartFx(go => _heard.Add("sparks ended"));
            EngineHost.Run(0.2f, 0.1f);
            Assert.Empty(_heard);
            EngineHost.Run(0.2f, 0.1f);
            Assert.Equal(new[] { "sparks ended" }, _heard);
        }

        /// <summary>
        /// The bullet covers 10 units at speed 20 in 0.5 s, within the 1 s run. It reports the hit
        /// before the end, then is destroyed: Unity's overloaded == makes a destroyed object
        /// compare equal to null.
        /// </summary>
        [Fact]
        public void StraightProjectilesFlyToTheirTargetReportTheHitOnceAndGoAway()
        {
            EngineHost.Reset();
            GameObject data = new GameObject("Data");
            EngineHost.SetField(data.AddComponent<GameDataManager>(), "_bulletSpeed", 20f);
            data.AddComponent<TimeManager>();
            SimpleProjectile bullet = new GameObject("Bullet").AddComponent<SimpleProjectile>();
            bullet.Speed = 20f;
            bullet.SetSource(Vector3.zero);
            bullet.SetTarget(new Vector3(10f, 0f, 0f));
            bullet.StartFx(go => _heard.Add("bullet end"), go => _heard.Add("bullet hit"));
            EngineHost.Run(1f, 0.05f);
            Assert.Equal(new[] { "bullet hit", "bullet end" }, _heard);
            Assert.True(bullet == null);

            _heard.Clear();
            GameObject prefab = EngineHost.Prefab("Power");
            EngineHost.SetField(prefab.AddComponent<PowerProjectileDirectionnal>(), "_bulletSize", 0.5f);
            // The directional power projectile is used as a clone of a prefab that carries its
            // bullet size of 0.5.
            PowerProjectileDirectionnal power = ((GameObject)UnityEngine.Object.Instantiate(prefab)).GetComponent<PowerProjectileDirectionnal>();
            power.Speed = 10f;
            power.SetSource(Vector3.zero);
            // The target stands 5 units away and the speed is 10, so the hit comes about 0.5 s in.
            // The hit event passes the projectile itself, whose z reads 5 at that moment.
            power.SetTarget(Target("Zombie", new Vector3(0f, 0f, 5f)).transform);
            power.fXHitEvent += go => _heard.Add("power hit at " + go.transform.position.z);
            power.StartFx();
            EngineHost.Step(0.05f);
            // One step in, the local scale x is 0.25, the square of the 0.5 bullet size.
            Assert.Equal(0.5f * 0.5f, power.transform.localScale.x, 3);
            EngineHost.Run(1f, 0.05f);
            Assert.Equal(new[] { "power hit at 5" }, _heard);
            Assert.True(power == null);
        }

        /// <summary>
        /// The 4-unit zone at the origin spans −2 to 2 on each axis, so the target at z 1 is inside
        /// and the one at z 9 is not. Only the inside one loses 30 of its 100, the done event
        /// counts one detected object, and the zone's collider is left disabled.
        /// </summary>
        [Fact]
        public void ATimedDetectionHitsWhatIsInsideItsZoneThenSaysItIsDone()
        {
            EngineHost.Reset();
            Hittable inside = Target("Inside", new Vector3(0f, 0f, 1f));
            Hittable outside = Target("Outside", new Vector3(0f, 0f, 9f));
            TriggersAreaDetection zone = Zone<TriggersAreaDetection>("Blast", Vector3.zero, new Vector3(4f, 4f, 4f));
            zone.gameObject.SetActive(true);
            zone.detectionDoneEvent += sender => _heard.Add("done with " + sender.GetDetectedObjects().Length);
            zone.StartDetection(Damage(30));
            EngineHost.Run(0.2f, 0.05f);
            Assert.Equal(70, inside.GetCurrentTotalLife());
            Assert.Equal(100, outside.GetCurrentTotalLife());
            Assert.Equal(new[] { "done with 1" }, _heard);
            Assert.False(zone.GetComponent<Collider>().enabled);

            // Entering twice through a re-enabled trigger is no fault, and a rejected hittable is left out.
            zone.StartTrigger();
            EngineHost.Step(0.05f);
            zone.EnableTrigger(false);
            EngineHost.Step(0.05f);
            zone.EnableTrigger(true);
            EngineHost.Step(0.05f);
            Assert.Equal(new[] { inside }, zone.Detect());
            zone.AddRejected(inside);
            Assert.Empty(zone.Detect());
            // _heard[0] still holds "done with 1", so the new entry is at index 1. The enter event
            // fires for Inside even after AddRejected, because the rejection only filters what
            // Detect returns.
            zone.hittableEnterEvent += (sender, h) => _heard.Add("enter " + h.name);
            zone.EnableTrigger(false);
            EngineHost.Step(0.05f);
            zone.EnableTrigger(true);
            EngineHost.Step(0.05f);
            Assert.Equal("enter Inside", _heard[1]);
        }

        /// <summary>
        /// The detector boxes span z 0 to 2 and z 1 to 3, so the zombie at 1.5 lies in both. Only
        /// Detector1, the nearer one, reports it, then the hit lands and the cone finishes, so each
        /// hittable is hit once.
        /// </summary>
        [Fact]
        public void AConeSweepsItsDetectorsNearestFirstAndHitsEachHittableOnce()
        {
            EngineHost.Reset();
            Target("Zombie", new Vector3(0f, 0f, 1.5f)).HitEvent += h => _heard.Add("hit " + h.name);
            GameObject flame = new GameObject("Flame");
            // The flame stays inactive while its detectors are parented, so the cone starts with
            // both children in place.
            flame.SetActive(false);
            ConeDetection cone = flame.AddComponent<ConeDetection>();
            // The detectors are made farther first, so the nearest-first order has to come from
            // the cone and not from child order.
            foreach (float z in new[] { 2f, 1f })
            {
                TriggersAreaDetection detector = Zone<TriggersAreaDetection>("Detector" + z, new Vector3(0f, 0f, z), new Vector3(2f, 2f, 2f));
                detector.transform.parent = flame.transform;
                detector.gameObject.SetActive(true);
            }
            cone.hittableHasBeenHitEvent += (sender, hitted) => { _heard.Add(sender.name); hitted.Hit(Damage(1)); };
            cone.hasFinishDetectionEvent += sender => _heard.Add("finished");
            flame.SetActive(true);
            // This step lets the detectors' triggers register the zombie before the sweep starts.
            EngineHost.Step(0.05f);
            cone.StartDetection(0.1f);
            EngineHost.Run(0.6f, 0.05f);
            Assert.Equal(new[] { "Detector1", "hit Zombie", "finished" }, _heard);
        }

        /// <summary>
        /// The 20-unit-deep range spans z −10 to 10. With no hittables, one step ends the detection
        /// with MaxDistanceReached set. With Far at 8 and Near at 3 both inside, the second run
        /// names Near as objectNextToOwner.
        /// </summary>
        [Fact]
        public void ATapWeaponFindsTheNearestHittableAndASlideKnowsWhenItFoundNothing()
        {
            EngineHost.Reset();
            BooleanTriggerAreaDetection area = Zone<BooleanTriggerAreaDetection>("Range", Vector3.zero, new Vector3(2f, 2f, 20f));
            area.gameObject.SetActive(true);
            area.DetectionDone += sender => _heard.Add(sender.MaxDistanceReached ? "nothing" : "found " + sender.objectNextToOwner.name);
            area.StartDetection();
            EngineHost.Step(0.05f);
            Assert.Equal(new[] { "nothing" }, _heard);

            area.StopDetection();
            Target("Far", new Vector3(0f, 0f, 8f));
            Target("Near", new Vector3(0f, 0f, 3f));
            area.StartDetection();
            EngineHost.Step(0.05f);
            EngineHost.Step(0.05f);
            Assert.Equal(new[] { "nothing", "found Near" }, _heard);
        }

        /// <summary>
        /// Starting detection makes the body non-kinematic. The zone then moves 1 unit a step from
        /// z −10 to 10 and overlaps the zombie at 0 for several steps, yet reports it once, and the
        /// body ends up kinematic again.
        /// </summary>
        [Fact]
        public void AMovingPowerAreaReportsEachHittableOnceAndFreezesOnTheFirst()
        {
            EngineHost.Reset();
            ContinuousTriggerAreaDetection area = Zone<ContinuousTriggerAreaDetection>("Boulder", new Vector3(0f, 0f, -10f), new Vector3(2f, 2f, 2f));
            area.gameObject.SetActive(true);
            Target("Zombie", Vector3.zero);
            area.StartDetection(h => _heard.Add(h.name));
            Assert.False(area.GetComponent<Rigidbody>().isKinematic);
            for (float z = -10f; z <= 10f; z += 1f)
            {
                area.transform.position = new Vector3(0f, 0f, z);
                EngineHost.Step(0.05f);
            }
            Assert.Equal(new[] { "Zombie" }, _heard);
            Assert.True(area.GetComponent<Rigidbody>().isKinematic);
        }

        /// <summary>
        /// Nothing is heard before StartAreaEffect, even with the object active and stepped. Ticks
        /// of 10 damage at 0.3 s intervals over the 1 s burn leave the zombie at 70 when the end
        /// event fires.
        /// </summary>
        [Fact]
        public void PowerAreasDamageWhatTheyDetectOnceOrEveryTickUntilTheyEnd()
        {
            EngineHost.Reset();
            Hittable zombie = Target("Zombie", Vector3.zero);
            DotTriggersAreaEffect dot = Zone<DotTriggersAreaEffect>("Burn", Vector3.zero, new Vector3(4f, 4f, 4f));
            dot.areaDetection = dot.gameObject.AddComponent<TriggersAreaDetection>();
            dot.gameplayEffect = dot.gameObject.AddComponent<PowerDamage>();
            dot.gameplayEffect.damageProperties = Damage(10);
            dot.BurningTime = 1f;
            dot.DotEffectInterval = 0.3f;
            dot.beginFeedback += (e, at) => _heard.Add("burning");
            dot.end += go => _heard.Add("burnt out with " + zombie.GetCurrentTotalLife());
            dot.gameObject.SetActive(true);
            EngineHost.Step(0.05f);
            Assert.Empty(_heard);
            dot.StartAreaEffect();
            EngineHost.Run(1.5f, 0.05f);
            Assert.Equal(new[] { "burning", "burnt out with 70" }, _heard);

            _heard.Clear();
            // The blast reuses the same zombie, so its end event reads life down from the 70 the
            // burn left, with detection running over 2 frames.
            DirectTriggersAreaEffect blast = Zone<DirectTriggersAreaEffect>("Blast", Vector3.zero, new Vector3(4f, 4f, 4f));
            blast.areaDetection = blast.gameObject.AddComponent<TriggersAreaDetection>();
            EngineHost.SetField(blast.areaDetection, "_numberOfFrameToDetect", 2);
            blast.gameplayEffect = blast.gameObject.AddComponent<PowerDamage>();
            blast.gameplayEffect.damageProperties = Damage(5);
            blast.end += go => _heard.Add("blast over with " + zombie.GetCurrentTotalLife());
            blast.gameObject.SetActive(true);
            blast.StartAreaEffect();
            EngineHost.Run(0.3f, 0.05f);
            blast.StopAreaEffect();
            EngineHost.Run(0.2f, 0.05f);
            Assert.Equal(new[] { "blast over with 60" }, _heard);
        }

        /// <summary>
        /// The detection ticks every 0.25 s and the fire is set up with 0.6 s. Two ticks of 10
        /// land, leaving 80, then the callback that records "burnt out" also stops the trigger and
        /// the end callback follows.
        /// </summary>
        [Fact]
        public void AFireSpotBurnsWhatStandsInItEveryTickForItsDuration()
        {
            EngineHost.Reset();
            Hittable zombie = Target("Zombie", Vector3.zero);
            FireEffect fire = Fx<FireEffect>("Napalm");
            fire.detection = Zone<TriggersAreaDetection>("FireZone", Vector3.zero, new Vector3(4f, 4f, 4f));
            fire.detection.gameObject.SetActive(true);
            int ticks = 0;
            fire.detection.StartDetection(Damage(10), fx => ticks++, fire, 0.25f);
            fire.Init(0.6f, (fx, a, b) => { _heard.Add("burnt out"); fx.detection.StopTrigger(); }, null, null,
                (fx, a, b) => fx.Reset(true), null, null, go => _heard.Add("fire ended"));
            EngineHost.Run(2f, 0.05f);
            Assert.Equal(2, ticks);
            Assert.Equal(80, zombie.GetCurrentTotalLife());
            Assert.Equal(new[] { "burnt out", "fire ended" }, _heard);
        }

        /// <summary>
        /// The points (0,0,0), (0,0,3) and (2,0,3) make segments of 3 and 2, so the length is 5,
        /// and the test expects five dot decals. The arrow sits on the last point. Dots are
        /// coloured through their shared material and the arrow through its own material.
        /// </summary>
        [Fact]
        public void TheAimingTrailLaysDotsAlongTheFingerWithAnArrowAtTheEndInTheGivenColour()
        {
            EngineHost.Reset();
            GameObject dotPrefab = EngineHost.Prefab("Dot");
            dotPrefab.AddComponent<MeshRenderer>().sharedMaterial = new Material(Shader.Find("Decal"));
            dotPrefab.AddComponent<Decal>();
            GameObject arrow = new GameObject("Arrow");
            arrow.AddComponent<MeshRenderer>().sharedMaterial = new Material(Shader.Find("Decal"));
            arrow.AddComponent<Decal>();
            GameObject go = new GameObject("Trail");
            go.SetActive(false);
            TrailDecal trail = go.AddComponent<TrailDecal>();
            OrderedPoolWrapper dots = new OrderedPoolWrapper();
            dots.prefab = dotPrefab;
            EngineHost.SetField(trail, "_dotDecalPool", dots);
            EngineHost.SetField(trail, "_arrowDecal", arrow);
            go.SetActive(true);

            trail.AddPoint(Vector3.zero);
            trail.AddPoint(new Vector3(0f, 0f, 3f));
            trail.AddPoint(new Vector3(2f, 0f, 3f));
            trail.SetColor(Color.red);
            Assert.Equal(5f, trail.Length());
            // The arrow also carries a Decal, so it is filtered out before counting dots.
            List<Decal> shown = new List<Decal>(UnityEngine.Object.FindObjectsOfType<Decal>()).FindAll(d => d.gameObject != arrow);
            Assert.Equal(5, shown.Count);
            Assert.Equal(Color.red, shown[0].GetComponent<Renderer>().sharedMaterial.color);
            Assert.Equal(new Vector3(2f, 0f, 3f), arrow.transform.position);
            Assert.Equal(Color.red, arrow.GetComponent<Renderer>().material.color);

            // Processing 3.5 units uses the whole 3-unit first segment and 0.5 of the second,
            // giving (0.5,0,3). The last corner passed is (0,0,3) and the first position is the
            // origin.
            trail.ProcessPath(3.5f);
            Assert.Equal(3.5f, trail.ProcessedLength(), 3);
            Assert.Equal(new Vector3(0.5f, 0f, 3f), trail.CurrentPositionOnPath());
            Assert.Equal(new Vector3(0f, 0f, 3f), trail.LastPositionOnPath());
            Assert.Equal(Vector3.zero, trail.FirstPositionOnPath());
        }

        // The arc stands in as a straight line through the middle points (the curve class is another area's).
        public class Line : Abstract2DFunction
        {
            Vector3 _from, _to;
            public override void Init(float startAbscissa, float endAbscissa) { }
            /// <summary>
            /// Only the first and third middle points are used, so the middles array needs at least
            /// three entries; the variation is that constant direction.
            /// </summary>
            public override void Init(Vector3[] sources, Vector3[] middles, Vector3[] destinations) { _from = middles[0]; _to = middles[2]; }
            public override Vector3 ComputePosition(float abscissa) { return Vector3.Lerp(_from, _to, abscissa); }
            public override Vector3 ComputeVariation(float abscissa) { return _to - _from; }
        }

        /// <summary>
        /// After 0.5 s the shell is halfway, at z 5 of 10. By 1.1 s it has reported the hit, then
        /// the end, and sits exactly on the destination, deactivated rather than destroyed.
        /// </summary>
        [Fact]
        public void AParabolicProjectileFollowsItsCurveHitsAtTheEndThenIsPutAway()
        {
            EngineHost.Reset();
            GameObject curve = EngineHost.Prefab("Curve");
            curve.AddComponent<Line>();
            PowerProjectileParabolic shell = new GameObject("Shell").AddComponent<PowerProjectileParabolic>();
            shell.FunctionPrefab = curve.GetComponent<Line>();
            Vector3 destination = new Vector3(0f, 0f, 10f);
            shell.Init(1f, Vector3.zero, destination, 4f);
            shell.StartFx(go => _heard.Add("end"), go => _heard.Add("hit"));
            EngineHost.Run(0.5f, 0.1f);
            Assert.Equal(5f, shell.transform.position.z, 3);
            EngineHost.Run(0.6f, 0.1f);
            Assert.Equal(new[] { "hit", "end" }, _heard);
            Assert.Equal(destination, shell.transform.position);
            Assert.False(shell.gameObject.activeSelf);
            Assert.Equal(destination, shell.GeometricDestination());
        }
    }
}
