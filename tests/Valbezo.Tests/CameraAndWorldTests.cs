/*
 * Builds small scenes by hand and steps simulated time to check camera movement, cover outlines,
 * practice targets, hittable props, projectiles, range rings, drop zones, tank aiming and tap
 * strikes. Each test starts from EngineHost.Reset and wires components by setting their private
 * serialized fields through EngineHost.SetField, often while the object is still inactive. It then
 * advances frames with Step or Run and asserts on positions, activity and callbacks. Time moves
 * only through these steps, so each expected value is tied to a stated number of simulated
 * seconds.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;
using Xunit;

namespace Valbezo.Tests
{
    public class CameraAndWorldTests
    {
        // The in-game camera rig as the scene holds it: the controller on the rig, the camera a child.
        static CameraController CameraRig()
        {
            GameObject rig = new GameObject("CameraRig");
            // The rig stays inactive while its components and fields are set, so the controller's
            // start-up code runs only at SetActive(true), with the limits and animation already in
            // place.
            rig.SetActive(false);
            GameObject cam = new GameObject("Main Camera");
            cam.transform.parent = rig.transform;
            cam.AddComponent<Camera>();
            Animation animation = rig.AddComponent<Animation>();
            // The test waits on the clip's 2-second length: the rescue callback must not have
            // fired after 1 second but must have fired by 2.5.
            animation.clip = new AnimationClip { name = "Rescue", length = 2f };
            CameraController controller = rig.AddComponent<CameraController>();
            // These are limits of ±10 on both axes; the pan test pushes past them and expects the
            // camera to settle back onto 10.
            controller.leftLimit = -10f;
            controller.rightLimit = 10f;
            controller.botLimit = -10f;
            controller.topLimit = 10f;
            // With a maximum zoom distance of 5, Zoom(0.5f) is expected to put the camera child at
            // a local z of 2.5.
            controller.distanceMaxZoom = 5f;
            EngineHost.SetField(controller, "_animation", animation);
            rig.SetActive(true);
            return controller;
        }

        // A component whose serialized lists are empty, as a scene saves them.
        static T WithEmptyLists<T>(GameObject go) where T : Component
        {
            T component = go.AddComponent<T>();
            // Only non-public instance fields that GetFields returns for T are filled, so private
            // lists declared in a base class stay null, and a field already holding a list is
            // kept.
            foreach (FieldInfo f in typeof(T).GetFields(BindingFlags.NonPublic | BindingFlags.Instance))
            {
                if (f.FieldType.IsGenericType && f.FieldType.GetGenericTypeDefinition() == typeof(List<>) && f.GetValue(component) == null)
                {
                    f.SetValue(component, Activator.CreateInstance(f.FieldType));
                }
            }
            return component;
        }

        /// <summary>
        /// Matches names exactly; FindObjectsOfType leaves out inactive objects, so hidden objects
        /// are not counted.
        /// </summary>
        static int Count(string name)
        {
            return Array.FindAll(Object.FindObjectsOfType<Transform>(), t => t.name == name).Length;
        }

        /// <summary>
        /// Children are appended in call order, and tests that read a child by index rely on that
        /// order.
        /// </summary>
        static GameObject Child(GameObject parent, string name)
        {
            GameObject child = new GameObject(name);
            child.transform.parent = parent.transform;
            return child;
        }

        [Fact]
        public void CameraPansInsideSoftLimitsZoomsGlidesWithChainedCallbacksPlaysCutscenesAndShakes()
        {
            EngineHost.Reset();
            CameraController camera = CameraRig();
            Assert.Same(camera, CameraController.Instance);
            Assert.Same(camera, InGameScene.Instance.CameraControllerInstance);
            EngineHost.Step(0.02f);

            // A pan of 50 from x 0 may pass the right limit of 10 by 2, reaching x 12; within 2
            // seconds the soft limit pulls it back to 10.
            camera.Translate(new Vector3(50f, 0f, 0f));
            Assert.Equal(12f, camera.transform.position.x, 3);
            EngineHost.Run(2f, 0.02f);
            Assert.Equal(10f, camera.transform.position.x, 2);

            camera.Zoom(0.5f);
            EngineHost.Step(0.02f);
            Assert.Equal(2.5f, camera.transform.GetChild(0).localPosition.z, 3);

            List<string> calls = new List<string>();
            // Two glides are queued and a manual pan is then requested; the test expects both
            // callbacks in call order and the camera to end at x 8.
            camera.MoveTo(new Vector3(8f, 0f, 0f), () => calls.Add("first"));
            camera.MoveTo(new Vector3(-5f, 0f, 0f), () => calls.Add("second"));
            camera.Translate(new Vector3(-100f, 0f, 0f));
            EngineHost.Run(2f, 0.02f);
            Assert.Equal(new[] { "first", "second" }, calls);
            Assert.Equal(8f, camera.transform.position.x, 2);

            bool rescued = false;
            camera.RescueCameraAnimationEnd += () => rescued = true;
            camera.AnimationRescueCamera();
            EngineHost.Run(1f, 0.1f);
            Assert.False(rescued);
            EngineHost.Run(1.5f, 0.1f);
            Assert.True(rescued);

            // Within half a second the shake moves the camera child off its rest x. Once the shake
            // has faded, 1.5 seconds in all, the child must sit exactly on (0, 0, 2.5), which
            // keeps the earlier zoom.
            camera.AddAmortizedRandomShake(1f, 10f, 1f, 1f, 0.1f);
            EngineHost.Run(0.5f, 0.02f);
            Assert.NotEqual(0f, camera.transform.GetChild(0).localPosition.x);
            EngineHost.Run(1f, 0.02f);
            Assert.Equal(new Vector3(0f, 0f, 2.5f), camera.transform.GetChild(0).localPosition);
        }

        [Fact]
        public void HitInCoverShowsTheOutlineWithTheSharedCurveValueUntilItFallsToZero()
        {
            EngineHost.Reset();
            CoverFeedbackManager manager = new GameObject("CoverFeedbackManager").AddComponent<CoverFeedbackManager>();
            // The outline curve falls linearly from 1 at time 0 to 0 at time 1, with a peak time
            // of 1 second. Half a second after the hit the shared factor should be near 0.5
            // (checked within 0.4 to 0.6), and by 1.5 seconds the outline is hidden.
            EngineHost.SetField(manager, "_outlineMaterial", new Material((Shader)null));
            EngineHost.SetField(manager, "_outlineAnimation", AnimationCurve.Linear(0f, 1f, 1f, 0f));
            EngineHost.SetField(manager, "_outlinePeekTime", 1f);
            GameObject zone = new GameObject("ShootZone");
            zone.AddComponent<ShootZone>();
            GameObject cover = new GameObject("Cover");
            cover.transform.parent = zone.transform;
            EngineHost.SetField(cover.AddComponent<CoverFeedback>(), "_originalMesh", new Mesh());
            // An actor of several meshes: its outline lies on it, not offset by its own pose again.
            GameObject actor = Child(zone, "Actor");
            actor.transform.localPosition = new Vector3(3f, 0f, 0f);
            ActorPartsDescription parts = actor.AddComponent<ActorPartsDescription>();
            parts.head = Child(actor, "Head");
            parts.head.AddComponent<MeshFilter>();
            parts.head.AddComponent<MeshesToShow>();
            parts.headTop = Child(actor, "HeadTop");
            EngineHost.SetField(actor.AddComponent<MultiMeshContextual>(), "_multiMeshes", new List<MeshFilter>());
            EngineHost.SetField(actor.AddComponent<CoverFeedback>(), "_originalMesh", new Mesh());
            EngineHost.Step(0.02f);
            // The actor's only children built here are Head and HeadTop, at indices 0 and 1, so
            // child 2 is the outline made during the first step. It must sit at the actor's world
            // position and not be shifted a second time by the actor's local (3, 0, 0).
            Assert.Equal(actor.transform.position, actor.transform.GetChild(2).position);
            // The cover's first child is made during the first step and stays hidden until the
            // zone launches its feedback.
            Transform outline = cover.transform.GetChild(0);
            Assert.False(outline.gameObject.activeSelf);

            zone.GetComponent<ShootZone>().LaunchCoverFeedback();
            EngineHost.Run(0.5f, 0.02f);
            Assert.True(outline.gameObject.activeSelf);
            Assert.InRange(outline.GetComponent<MeshRenderer>().material.GetFloat("_OutlineCorrectionFactor"), 0.4f, 0.6f);
            EngineHost.Run(1f, 0.02f);
            Assert.False(outline.gameObject.activeSelf);
        }

        [Fact]
        public void PracticeTargetsAppearLitWithTheCameraOnThemAndGoWhenShot()
        {
            EngineHost.Reset();
            CameraController camera = CameraRig();
            camera.transform.GetChild(0).gameObject.AddComponent<SceneDownlight>();
            GameObject prefab = EngineHost.Prefab("Target");
            HittableTarget target = prefab.AddComponent<HittableTarget>();
            GameObject body = Child(prefab, "Body");
            body.AddComponent<Animation>().clip = new AnimationClip { name = "Sway", wrapMode = WrapMode.Loop };
            EngineHost.SetField(target, "_objectWithAnimation", body);
            EngineHost.SetField(target, "_shadowObject", Child(prefab, "Shadow"));
            EngineHost.SetField(target, "_deathFx", WithEmptyLists<SimpleFx>(Child(prefab, "DeathFx")));
            EngineHost.SetField(target, "_touchable", prefab.AddComponent<BoxCollider>());
            target.HP = prefab.AddComponent<HittableProperties>();
            target.HP.MaxHitPoints = 3;
            GameObject helperObject = new GameObject("Targets");
            EditablePointArray points = helperObject.AddComponent<EditablePointArray>();
            // The two target points lie at x 2 and x 6, both at z 4. Once the targets are shown,
            // the camera is expected at (4, 0, 4) with one "Pastille" marker per target.
            EngineHost.SetField(points, "m_Points", new List<Vector3> { new Vector3(2f, 0f, 4f), new Vector3(6f, 0f, 4f) });
            TargetsHelper helper = helperObject.AddComponent<TargetsHelper>();
            EngineHost.SetField(helper, "_targetPrefab", target);
            Assert.Same(helper, InGameScene.Instance.TargetsHelperInstance);
            EngineHost.Step(0.02f);

            helper.ActivateAndMoveCamera();
            EngineHost.Run(2f, 0.02f);
            HittableTarget[] targets = Object.FindObjectsOfType<HittableTarget>();
            Assert.Equal(2, targets.Length);
            Assert.True(targets[0].transform.Find("Body").animation.isPlaying);
            Assert.Equal(new Vector3(4f, 0f, 4f), camera.transform.position);
            Assert.Equal(2, Count("Pastille"));

            DamageProperties shot = new DamageProperties();
            shot.damageAmount = 1;
            targets[0].Hit(shot);
            Assert.True(targets[0].transform.Find("Body").gameObject.activeSelf);
            // With 3 hit points, a 1-damage hit leaves the body shown, while a 5-damage hit is
            // more than the 2 left and hides it.
            shot.damageAmount = 5;
            targets[0].Hit(shot);
            Assert.False(targets[0].transform.Find("Body").gameObject.activeSelf);
            // A marker goes within about a second of its target being shot; after both are shot,
            // no HittableTarget remains.
            EngineHost.Run(1f, 0.02f);
            Assert.Equal(1, Count("Pastille"));
            targets[1].Hit(shot);
            EngineHost.Run(1.5f, 0.02f);
            Assert.Equal(0, Count("Pastille"));
            Assert.Empty(Object.FindObjectsOfType<HittableTarget>());
        }

        [Fact]
        public void ShotChickenHidesBurstsIntoFeathersThenDiesEvenAcrossAPause()
        {
            EngineHost.Reset();
            GameObject chicken = new GameObject("Cocotte");
            chicken.SetActive(false);
            CocotteController cocotte = chicken.AddComponent<CocotteController>();
            GameObject body = Child(chicken, "Body");
            ParticleSystem feathers = Child(chicken, "Feathers").AddComponent<ParticleSystem>();
            feathers.loop = false;
            feathers.duration = 1f;
            feathers.startLifetime = 1f;
            EngineHost.SetField(cocotte, "_featherExplosion", feathers);
            EngineHost.SetField(cocotte, "_objectToHide", body);
            EngineHost.SetField(cocotte, "_touchable", chicken.AddComponent<BoxCollider>());
            cocotte.HP = chicken.AddComponent<HittableProperties>();
            cocotte.HP.MaxHitPoints = 1;
            cocotte.HP.SetHitPoints(1);
            chicken.SetActive(true);
            bool died = false;
            cocotte.eventOnObjectDie.Register(h => died = true);
            EngineHost.Step(0.02f);

            DamageProperties shot = new DamageProperties();
            shot.damageAmount = 1;
            cocotte.Hit(shot);
            Assert.False(body.activeSelf);
            Assert.True(feathers.isPlaying);
            // The second spent paused must not count toward death: the chicken is still active
            // right after Resume, and only within the next 2.5 seconds does it raise
            // eventOnObjectDie and deactivate.
            InGameScene.Pause();
            EngineHost.Run(1f, 0.1f);
            InGameScene.Resume();
            Assert.True(chicken.activeSelf);
            EngineHost.Run(2.5f, 0.1f);
            Assert.True(died);
            Assert.False(chicken.activeSelf);
        }

        [Fact]
        public void ParabolicProjectileFliesThroughItsRaisedMiddleToItsTargetFacingItsWay()
        {
            EngineHost.Reset();
            GameObject projectile = new GameObject("Shell");
            PowerProjectileParabolic shell = WithEmptyLists<PowerProjectileParabolic>(projectile);
            shell.FunctionPrefab = EngineHost.Prefab("Parabola").AddComponent<Parabol2D>();
            // The test expects the shell at (5, 4, 0) after 1 second, which is halfway to x 10 and
            // 4 above the straight line, facing straight along +x there.
            shell.Init(2f, Vector3.zero, new Vector3(10f, 0f, 0f), 4f);
            shell.StartFx();

            EngineHost.Run(1f, 0.05f);
            Assert.True((projectile.transform.position - new Vector3(5f, 4f, 0f)).magnitude < 0.01f);
            Assert.True((projectile.transform.rotation * Vector3.right - Vector3.right).magnitude < 0.01f);
            // At 1.5 seconds, three quarters of the way, a symmetric parabola that is 0 at both
            // ends and 4 in the middle reads 4 × 4 × 0.75 × 0.25 = 3, hence the 2.5 to 3.5 check;
            // past the top the shell must point downward.
            EngineHost.Run(0.5f, 0.05f);
            Assert.True(projectile.transform.position.y > 2.5f && projectile.transform.position.y < 3.5f);
            Assert.True((projectile.transform.rotation * Vector3.right).y < 0f);
        }

        [Fact]
        public void RangeRingLaysDotsAtTheRangeAndBlinksThemAlongItsCurve()
        {
            EngineHost.Reset();
            GameObject dot = EngineHost.Prefab("RangeDot");
            dot.AddComponent<MeshRenderer>().sharedMaterial = new Material((Shader)null);
            GameObject ring = new GameObject("ShortRange");
            ring.SetActive(false);
            RangeFeedback range = ring.AddComponent<RangeFeedback>();
            EngineHost.SetField(range, "_dotPrefab", dot);
            EngineHost.SetField(range, "_rangeDistance", 10f);
            // The blink curve goes from alpha 0 at 0 seconds to 1 at 2 seconds. All dots share one
            // material, so after 1 second any dot reads about 0.5, and after 3 seconds a dot reads
            // 1.
            EngineHost.SetField(range, "_blinkingCurve", AnimationCurve.Linear(0f, 0f, 2f, 1f));
            ring.SetActive(true);
            EngineHost.Step(0.02f);
            Transform dots = ring.transform.GetChild(0);
            // A ring of radius 10 holds 31 dots. Each dot's forward is checked to be perpendicular
            // to its offset from the centre, so it lies along the circle's tangent.
            Assert.Equal(31, dots.childCount);
            Assert.Equal(10f, dots.GetChild(7).localPosition.magnitude, 3);
            Assert.Equal(0f, Vector3.Dot(dots.GetChild(7).forward, dots.GetChild(7).localPosition.normalized), 1);
            // The dot holder stays hidden until Activated is set and a BlinkFeedback message
            // arrives.
            Assert.False(dots.gameObject.activeSelf);

            range.Activated = true;
            ring.SendMessage("BlinkFeedback");
            EngineHost.Run(1f, 0.02f);
            Assert.True(dots.gameObject.activeSelf);
            Assert.Equal(0.5f, dots.GetChild(0).renderer.sharedMaterial.color.a, 1);
            EngineHost.Run(2f, 0.02f);
            Assert.Equal(1f, dots.GetChild(3).renderer.sharedMaterial.color.a, 3);
        }

        [Fact]
        public void DropZonesRegisterByTypeAndShareDropsByTheirSurface()
        {
            EngineHost.Reset();
            AirSupportManager manager = new GameObject("AirSupport").AddComponent<AirSupportManager>();
            // The crate zones weigh 3 and 1, so about 3/4 of 400 crate drops, or 300, should land
            // in zone 0. Zones are 100 apart, so x below 50 picks out zone 0, and the range 260 to
            // 340 allows for chance. The only bomb zone, at x 200, must receive every bomb drop.
            float[] weights = { 3f, 1f, 1f };
            for (int i = 0; i < 3; i++)
            {
                AirSupportDropZone zone = new GameObject("Zone" + i).AddComponent<AirSupportDropZone>();
                zone.transform.position = new Vector3(100f * i, 0f, 0f);
                zone.calculatedWeightedSurface = weights[i];
                zone.dropZoneType = i < 2 ? AirSupportDropZone.EDropZoneType.E_DROP_ZONE_TYPE_CRATES : AirSupportDropZone.EDropZoneType.E_DROP_ZONE_TYPE_BOMBS;
            }
            EngineHost.Step(0.02f);

            int inFirst = 0;
            for (int i = 0; i < 400; i++)
            {
                inFirst += manager.RandomDropPosition(AirSupportDropZone.EDropZoneType.E_DROP_ZONE_TYPE_CRATES).x < 50f ? 1 : 0;
                Assert.Equal(200f, manager.RandomDropPosition(AirSupportDropZone.EDropZoneType.E_DROP_ZONE_TYPE_BOMBS).x, 0);
            }
            Assert.InRange(inFirst, 260, 340);
        }

        [Fact]
        public void TankTurretFacesTheBunkerAndItsShadowStaysFlatOnASlope()
        {
            EngineHost.Reset();
            GameObject bunker = new GameObject("Bunker");
            bunker.SetActive(false);
            bunker.transform.position = new Vector3(0f, 0f, 10f);
            InGameScene.Instance.BunkerInstance = bunker.AddComponent<Bunker>();
            GameObject tank = new GameObject("Tank");
            GameObject turret = Child(tank, "Turret");
            EngineHost.SetField(tank.AddComponent<TankTurretTargeter>(), "_turret", turret);
            GameObject shadow = Child(tank, "Shadow");
            shadow.AddComponent<ConstrainedShadowRotation>();
            // The offset from tank (10, 2, 0) to bunker (0, 0, 10) is (−10, −2, 10); the turret
            // should aim along its level part (−1, 0, 1) despite the tank's pitch and roll. The
            // shadow should keep only the tank's 30° yaw, turned 90° about x to face straight
            // down, so its forward y is −1.
            tank.transform.position = new Vector3(10f, 2f, 0f);
            tank.transform.rotation = Quaternion.Euler(10f, 30f, 5f);
            EngineHost.Step(0.02f);

            Assert.True((turret.transform.forward - new Vector3(-1f, 0f, 1f).normalized).magnitude < 0.001f);
            Assert.True(Quaternion.Angle(shadow.transform.rotation, Quaternion.Euler(90f, 30f, 0f)) < 0.5f);
            Assert.True(Mathf.Abs(shadow.transform.forward.y + 1f) < 0.001f);
        }

        [Fact]
        public void TapStrikeFiresWhenItsAnimationEndsAndNotAfterAReset()
        {
            EngineHost.Reset();
            GameObject weapon = new GameObject("TapWeapon");
            weapon.SetActive(false);
            Animation strike = Child(weapon, "Strike").AddComponent<Animation>();
            strike.clip = new AnimationClip { name = "Strike", length = 0.5f };
            IncastStrikeAnimationManager manager = weapon.AddComponent<IncastStrikeAnimationManager>();
            EngineHost.SetField(manager, "_strikeAnimation", strike);
            weapon.SetActive(true);
            int shots = 0;

            // The strike is placed on the tap point at once, but the callback waits for the
            // 0.5-second clip: no shot at 0.3 seconds, exactly one by 0.8.
            manager.PlayTapAnimation(new Vector3(3f, 0f, 3f), () => shots++);
            EngineHost.Run(0.3f, 0.1f);
            Assert.Equal(0, shots);
            Assert.Equal(new Vector3(3f, 0f, 3f), strike.transform.position);
            EngineHost.Run(0.5f, 0.1f);
            Assert.Equal(1, shots);
            manager.PlayTapAnimation(Vector3.zero, () => shots++);
            // A tap that is reset right after it starts must never fire its callback, even a full
            // second later.
            manager.ResetAnimation();
            EngineHost.Run(1f, 0.1f);
            Assert.Equal(1, shots);
        }

        [Fact]
        public void ShotBarrelHidesExplodesLeavesNapalmThenDiesAndGoes()
        {
            EngineHost.Reset();
            GameObject explosion = EngineHost.Prefab("Explosion");
            WithEmptyLists<SimpleFx>(explosion);
            GameObject napalm = EngineHost.Prefab("Napalm");
            WithEmptyLists<SimpleFx>(napalm);
            GameObject area = EngineHost.Prefab("Area");
            area.AddComponent<SphereCollider>().isTrigger = true;
            area.AddComponent<TriggersAreaDetection>();
            GameObject barrelObject = new GameObject("Barrel");
            barrelObject.SetActive(false);
            ExplosiveBarrel barrel = barrelObject.AddComponent<ExplosiveBarrel>();
            GameObject body = Child(barrelObject, "Body");
            EngineHost.SetField(barrel, "_barrel", body);
            EngineHost.SetField(barrel, "_touchable", barrelObject.AddComponent<BoxCollider>());
            EngineHost.SetField(barrel, "_explosionPrefab", explosion);
            EngineHost.SetField(barrel, "_napalmPrefab", napalm);
            EngineHost.SetField(barrel, "_areaDetectionPrefab", area);
            // Napalm lasts 1 second and ticks every 0.25 seconds. Within 2 seconds of the shot the
            // barrel should have died and been destroyed, which Unity's overloaded == reports as
            // null, with no explosion clone or area detector left behind.
            EngineHost.SetField(barrel, "_napalmDuration", 1f);
            EngineHost.SetField(barrel, "_napalmTickInterval", 0.25f);
            barrel.HP = barrelObject.AddComponent<HittableProperties>();
            barrel.HP.MaxHitPoints = 1;
            barrel.HP.SetHitPoints(1);
            barrelObject.SetActive(true);
            bool died = false;
            barrel.eventOnObjectDie.Register(h => died = true);
            EngineHost.Step(0.02f);

            DamageProperties shot = new DamageProperties();
            shot.damageAmount = 1;
            barrel.Hit(shot);
            Assert.False(body.activeSelf);
            EngineHost.Run(2f, 0.05f);
            Assert.True(died);
            Assert.True(barrel == null);
            Assert.Equal(0, Count("Explosion(Clone)"));
            Assert.Empty(Object.FindObjectsOfType<TriggersAreaDetection>());
        }
    }
}
