/*
 * Drives one long scenario in which two-finger gestures fire a machine gun, a flamethrower and a
 * helicopter bomb trail at an enemy, followed by a napalm weapon with sticky fire. Weapons are
 * built as prefabs whose private fields Set fills by name, and they are handed to the mission
 * scene that WeaponsTests.Mission builds. The camera, ground and long-press UI are placed after
 * the mission and before SceneIsReady, and only then does Fingers feed touches. Pools, trigger
 * areas and enemies come from the WeaponsTests helpers, and WeaponsTests.Exit tears the scene down
 * at the end.
 */
using System.Linq;
using UnityEngine;
using Xunit;

namespace Valbezo.Tests
{
    public class WeaponPowersTests
    {
        /// <summary>
        /// A concrete subclass, so a pool prefab can carry a component of the abstract projector
        /// type.
        /// </summary>
        class GroundProjector : AbstractSkinnedTextureProjector { }

        /// <summary>
        /// Fields come as alternating name and value pairs; returning the target lets calls nest,
        /// as for the gun.
        /// </summary>
        static T Set<T>(T target, params object[] fields) where T : Object
        {
            for (int i = 0; i < fields.Length; i += 2)
            {
                EngineHost.SetField(target, (string)fields[i], fields[i + 1]);
            }
            return target;
        }

        static GameObject Prefab(params System.Type[] components)
        {
            GameObject prefab = EngineHost.Prefab("Prefab");
            foreach (System.Type type in components)
            {
                prefab.AddComponent(type);
            }
            return prefab;
        }

        /// <summary>
        /// A trigger cube 4 wide with a kinematic rigidbody (via Area), placed at the given depth,
        /// that reports what enters it.
        /// </summary>
        static GameObject Detector(float z = 0f)
        {
            GameObject detector = new GameObject("detector");
            detector.transform.position = new Vector3(0f, 0f, z);
            WeaponsTests.Area(detector, 4f);
            detector.AddComponent<TriggersAreaDetection>();
            return detector;
        }

        /// <summary>
        /// Both touches share the same y and phase, 100 px apart, and one 0.05 s step follows, so
        /// each call is one frame of a two-finger gesture.
        /// </summary>
        static void Fingers(float y, TouchPhase phase)
        {
            EngineHost.Touch(0, new Vector2(430f, y), phase);
            EngineHost.Touch(1, new Vector2(530f, y), phase);
            EngineHost.Step(0.05f);
        }

        [Fact]
        public void AMachineGunAFlamethrowerAndABombingRunDrawnWithTwoFingersHitTheEnemyUnderThem()
        {
            EngineHost.Reset();
            // 25 per shell: the two shells of the magazine take the 100-life enemy down to 50.
            DamageProperties damage = new DamageProperties { damageAmount = 25, hasVisual = true };
            Pool fxPool = WeaponsTests.Pool("Fx", typeof(SimpleFx));
            SimpleFx fx = fxPool.prefab.GetComponent<SimpleFx>();
            // The effect is given its own pool as its pool field.
            fx.pool = fxPool;
            // The gun and the flamethrower receive the same magazine object from this array, so
            // shells spent by one are gone for the other.
            object[] slide = { "_magazine", new SimpleMagazineController { magazineProperties = new MagazineProperties { maxShells = 2 }, CooldownBetweenTwoShells = 1f },
                "_movingFeedbackPrefab", fx, "_soundFxPrefab", fx, "_longPressLoadingFeedbackPrefab", Prefab(typeof(PowerfulSlideZone), typeof(BoxCollider)) };
            WeaponMachineGun gun = Set(Set(Prefab(typeof(Animation)).AddComponent<WeaponMachineGun>(), slide),
                "_damage", damage, "_AcceleratedSoundFx", fx, "_bulletSpeed", 100f, "_detectionPrefab", Detector(),
                "_bulletPool", WeaponsTests.Pool("Bullet", typeof(PowerProjectileDirectionnal)), "_groundHitPool", WeaponsTests.Pool("GroundHit", typeof(GroundProjector)));
            EngineHost.SetField(gun, "_shootingPoint", gun.transform);
            // The cone's detector sits 10 ahead, at the enemy's depth.
            GameObject cone = Prefab(typeof(ConeDetection));
            Detector(10f).transform.parent = cone.transform;
            Pool fires = WeaponsTests.Pool("Fire", typeof(FireEffect));
            WeaponFlameThrower flamer = Set(Set(Prefab(typeof(Animation)).AddComponent<WeaponFlameThrower>(), slide), "_damage", new DamageProperties(),
                "_flameFxPrefab", Prefab(typeof(ParticleSystem)), "_powerAreaDetectionPrefab", cone, "_nbDetector", 10, "_napalmPool", fires,
                "_napalmDetectionPool", WeaponsTests.Pool("Burn", typeof(BoxCollider), typeof(TriggersAreaDetection)));
            EngineHost.SetField(flamer, "_shootingPoint", flamer.transform);
            // One pool serves as both explosion and detection pool; its prefab carries a 4-wide
            // detector.
            Pool explosions = WeaponsTests.Pool("Explosion", typeof(SimpleFx), typeof(Weapon_TrailDrop_Bomb));
            Detector().transform.parent = explosions.prefab.transform;
            // One shell reloading in 0.5 s; bombs 4 apart along a slide of at least 8, dropped 0.1
            // s apart.
            WeaponBombTrail bombs = Set(Prefab(typeof(BoxCollider)).AddComponent<WeaponBombTrail>(), "_magazine", new TimeMagazineController { magazineProperties = new MagazineProperties { maxShells = 1 }, ReloadTime = 0.5f },
                "_explosionDamage", damage, "_explosionRadius", 1f, "_minimumSlideDistance", 8f, "_bulletSpacing", 4f, "_timeBetweenTwoBullets", 0.1f, "_bulletSpeed", 50f,
                "_bombsPool", WeaponsTests.Pool("Bomb", typeof(TimeLimitedMoveController)), "_explosionPool", explosions, "_explosionDetectionPool", explosions,
                "_trailProjectorPrefab", Set(Prefab().AddComponent<TrailProjector>(), "_dotProjectorObject", Prefab(typeof(Projector)), "_arrowProjectorObject", Prefab(typeof(Projector))));
            Helico helico = new GameObject("Helico").AddComponent<Helico>();
            helico.helicoRotorFeedback = fx;
            helico.gameObject.AddComponent<WeaponTrailFX>();
            helico.gameObject.AddComponent<Animation>().AddClip(new AnimationClip(), "helicoBalancingAnim");
            helico.transform.parent = new GameObject("Helicos").transform;
            // Hierarchy Launcher > Helicos > Helico.
            helico.transform.parent.parent = new GameObject("Launcher").AddComponent<Launcher>().transform;
            new GameObject("Sound").AddComponent<SoundManager>();
            new GameObject("Eye").AddComponent<Eye>();
            UISlider cooling = new GameObject("Cooling").AddComponent<UISlider>();
            // Weapons are set by field pairs: the double long press uses the machine gun and the
            // double slide the bomb trail.
            new WeaponsTests().Mission("textureCooling", cooling, "_doublelongpressWeapon", AbstractWeapon.EWeapon.E_MACHINEGUN, "_machinegun", gun.gameObject, "_flamethrower", flamer.gameObject, "_doubleslideWeapon", AbstractWeapon.EWeapon.E_BOMBTRAIL, "_bombtrail", bombs.gameObject);
            // Seen from above the ground; a popup names the power loading.
            Camera.main.transform.position = new Vector3(0f, 20f, 10f);
            // A 90 degree turn about x points the camera straight down, with the enemy directly
            // below it.
            Camera.main.transform.rotation = Quaternion.Euler(90f, 0f, 0f);
            GameObject ground = new GameObject("Ground");
            ground.layer = LayerMask.NameToLayer("Terrain");
            // A flat 100 by 100 box on the Terrain layer.
            ground.AddComponent<BoxCollider>().size = new Vector3(100f, 0f, 100f);
            // The chained assignment stores the same flamethrower item in the static field as well
            // as in the equipped wheel item.
            WeaponWheelData.Instance.equippedWeapon = new WeaponWheelData.WheelItem { originalWeapon = WindowControlWeapon.DedeLaBraise = new WeaponWheelData.WeaponItem { weapon = AbstractWeapon.EWeapon.E_FLAMETHROWER } };
            Object.Instantiate(Set(Prefab().AddComponent<GameplayLongpressWeaponUI>(), "_popup", new GameObject(),
                "_weaponNameLabel", new GameObject().AddComponent<UILabel>(), "_secondWeaponNameLabel", new GameObject().AddComponent<UILabel>()));
            InGameScene.Instance.SceneIsReady();
            Character enemy = WeaponsTests.Enemy(new Vector3(0f, 0f, 10f));

            // Two fingers load the machine gun, then sweep it onto the enemy.
            Fingers(220f, TouchPhase.Began);
            // Holding alone only loads the power: the enemy still has its full 100.
            EngineHost.Run(0.6f, 0.05f);
            Assert.Equal(100, enemy.GetCurrentTotalLife());
            Fingers(270f, TouchPhase.Moved);
            // The gauge follows the shared two-shell magazine: 0.5 here, 0 once both shells are
            // fired, 1 after a further second, the 1 s cooldown between shells.
            Assert.Equal(0.5f, cooling.value);
            Fingers(320f, TouchPhase.Moved);
            // The sweep's moving and sound effects are made once, not on every frame.
            int effects = Object.FindObjectsOfType<SimpleFx>().Length;
            Fingers(330f, TouchPhase.Moved);
            Assert.Equal(effects, Object.FindObjectsOfType<SimpleFx>().Length);
            Fingers(330f, TouchPhase.Ended);
            EngineHost.Run(0.5f, 0.05f);
            // Two shells fired the gun out: the gauge is empty until it has cooled.
            Assert.Equal(50, enemy.GetCurrentTotalLife());
            Assert.Equal(0f, cooling.value);
            EngineHost.Run(1f, 0.05f);
            Assert.Equal(1f, cooling.value);

            // Dede la Braise's flamethrower sets the enemy alight twice: the burnt-out fire goes back to its pool, the next reuses it.
            WeaponInstantiator.Instance.ActionMode(null, AbstractWeapon.EWeaponType.E_DOUBLELONGPRESS);
            InGameScene.Instance.AbstractWeaponDictionary[AbstractWeapon.EWeapon.E_FLAMETHROWER].Upgrade(AbstractWeapon.EUpgradeType.E_FIRESTARTER);
            // Two passes check reuse: the fire pool should still hold a single instance
            // afterwards.
            for (int i = 0; i < 2; i++)
            {
                Fingers(220f, TouchPhase.Began);
                EngineHost.Run(0.6f, 0.05f);
                Fingers(320f, TouchPhase.Moved);
                EngineHost.Run(1f, 0.05f);
                Assert.NotEmpty(Object.FindObjectsOfType<ParticleSystem>());
                Fingers(320f, TouchPhase.Ended);
                EngineHost.Run(1f, 0.05f);
                // Each sweep lights one flame, put out when the fingers lift.
                Assert.Empty(Object.FindObjectsOfType<ParticleSystem>());
                // One child, inactive: the fire went back to its pool and the second pass reused
                // it.
                Assert.Equal(1, fires.transform.childCount);
                Assert.False(fires.transform.GetChild(0).gameObject.activeSelf);
            }

            // A trail slid up through the enemy: the helicopter's bombs land on it. The second run has a helicopter of its own.
            Helico second = Object.Instantiate(helico);
            second.transform.parent = helico.transform.parent;
            second.helicoRotorFeedback = Object.Instantiate(fx);
            second.GetComponent<Animation>().AddClip(new AnimationClip(), "helicoBalancingAnim");
            for (int run = 0; run < 2; run++)
            {
                // A slide from y 100 to 420 crossing the enemy, whose Began frame comes first.
                foreach (float y in new[] { 100f, 150f, 250f, 420f })
                {
                    Fingers(y, y == 100f ? TouchPhase.Began : TouchPhase.Moved);
                }
                Fingers(420f, TouchPhase.Ended);
                // All bombs are dropped; the helicopter flies its way out, then leaves.
                EngineHost.Run(0.4f, 0.05f);
                // 0.4 s after release the helicopter is still there; by 1 s in all it has gone and
                // the enemy is dead.
                Assert.True(Launcher.getInstance.Helico != null);
                EngineHost.Run(0.6f, 0.05f);
                Assert.True(enemy.IsDead);
                // The bombs landed one after another along the trail.
                Assert.Equal(3, Object.FindObjectsOfType<Weapon_TrailDrop_Bomb>().Select(b => b.transform.position.z).Distinct().Count());
                Assert.True(Launcher.getInstance.Helico == null);
            }

            // Napalm: where a bomb lands a fire burns, and its flames stick to the enemy there (here they have nothing to play, so they go out at once).
            DamageProperties burn = new DamageProperties { damageAmount = 1 };
            // Blasts carry the bomb component and a 4-wide detector; the napalm zone is a 1-wide
            // trigger.
            Pool blasts = WeaponsTests.Pool("Blast", typeof(Weapon_TrailDrop_Bomb)), sticky = WeaponsTests.Pool("Sticky", typeof(SimpleFx)), zone = WeaponsTests.Pool("Zone", typeof(TriggersAreaDetection));
            WeaponsTests.Area(zone.prefab, 1f);
            Detector().transform.parent = blasts.prefab.transform;
            // Napalm burns for 0.2 s ticking every 0.1 s; sticky fire lasts 0.3 s with the same
            // tick.
            WeaponNapalm napalm = Object.Instantiate(Set(Prefab(typeof(BoxCollider)).AddComponent<WeaponNapalm>(), "_magazine", new TimeMagazineController { magazineProperties = new MagazineProperties() },
                "_bombsPool", WeaponsTests.Pool("Bomb", typeof(TimeLimitedMoveController)), "_explosionPool", blasts, "_explosionDetectionPool", blasts, "_trailProjectorPrefab", Set(Prefab().AddComponent<TrailProjector>(), "_dotProjectorObject", Prefab(typeof(Projector)), "_arrowProjectorObject", Prefab(typeof(Projector))),
                "_napalmDamage", burn, "_stickyFireDamage", burn, "_explosionDamage", burn, "_napalmRadius", 2f, "_napalmDuration", 0.2f, "_napalmTickInterval", 0.1f, "_stickyFireDuration", 0.3f, "_stickyFireTickInterval", 0.1f,
                "_napalmPool", WeaponsTests.Pool("Napalm", typeof(FireEffect)), "_napalmDetectionPool", zone, "_stickyFirePool", sticky));
            napalm.Upgrade(AbstractWeapon.EUpgradeType.E_STICKY_FIRE);
            // One step after the upgrade and before any enemy exists.
            EngineHost.Step(0.05f);
            // Enemies at x 30 and -30, well apart from each other and from the first enemy.
            Character[] burnt = { WeaponsTests.Enemy(new Vector3(30f, 0f, 10f)), WeaponsTests.Enemy(new Vector3(-30f, 0f, 10f)) };
            foreach (Character c in burnt)
            {
                c.hitPointGameObject = c.gameObject;
                // A blast taken from the pool and moved onto the enemy lands as a bomb would.
                blasts.ObjectFromPool().transform.position = c.transform.position;
                // 0.25 s outlasts the 0.2 s napalm, yet the flames are expected under the enemy.
                EngineHost.Run(0.25f, 0.05f);
                Assert.NotNull(c.GetComponentInChildren<SimpleFx>(true));
            }
            // The first enemy's flames went back to the pool and on to the second: hitting the first again leaves them there.
            burnt[0].Hit(burn);
            Assert.Null(burnt[0].GetComponentInChildren<SimpleFx>(true));
            Assert.NotNull(burnt[1].GetComponentInChildren<SimpleFx>(true));
            // Frees the static signals before the next test.
            WeaponsTests.Exit();
        }
    }
}
