using UnityEngine;
using Xunit;

namespace Valbezo.Tests
{
    public class WeaponPowersTests
    {
        class GroundProjector : AbstractSkinnedTextureProjector { }

        // A mission holding the power, seen from above the ground, with the sounds and the eye the powers use.
        static void Mission(string gesture, AbstractWeapon.EWeapon weapon, string prefabField, GameObject prefab)
        {
            new GameObject("Sound").AddComponent<SoundManager>();
            new GameObject("Eye").AddComponent<Eye>();
            new WeaponsTests().Mission(gesture, weapon, prefabField, prefab);
            Camera.main.transform.position = new Vector3(0f, 20f, 10f);
            Camera.main.transform.rotation = Quaternion.Euler(90f, 0f, 0f);
            GameObject ground = new GameObject("Ground");
            ground.layer = LayerMask.NameToLayer("Terrain");
            ground.AddComponent<BoxCollider>().size = new Vector3(100f, 0f, 100f);
            InGameScene.Instance.SceneIsReady();
        }

        static SimpleFx Fx()
        {
            Pool pool = WeaponsTests.Pool("Fx", typeof(SimpleFx));
            SimpleFx fx = pool.prefab.GetComponent<SimpleFx>();
            fx.pool = pool;
            return fx;
        }

        static GameObject Prefab(string name, params System.Type[] components)
        {
            GameObject prefab = EngineHost.Prefab(name);
            foreach (System.Type type in components)
            {
                prefab.AddComponent(type);
            }
            return prefab;
        }

        static void Fingers(float y, TouchPhase phase)
        {
            EngineHost.Touch(0, new Vector2(430f, y), phase);
            EngineHost.Touch(1, new Vector2(530f, y), phase);
            EngineHost.Step(0.05f);
        }

        [Fact]
        public void ALoadedMachineGunSweptOverAnEnemyShootsItDead()
        {
            EngineHost.Reset();
            GameObject gun = Prefab("MachineGun", typeof(Animation));
            WeaponMachineGun weapon = gun.AddComponent<WeaponMachineGun>();
            SimpleMagazineController magazine = new SimpleMagazineController { magazineProperties = new MagazineProperties() };
            magazine.magazineProperties.maxShells = 1;
            EngineHost.SetField(weapon, "_magazine", magazine);
            DamageProperties damage = new DamageProperties();
            damage.damageAmount = 50;
            damage.hasVisual = true;
            EngineHost.SetField(weapon, "_damage", damage);
            EngineHost.SetField(weapon, "_shootingPoint", gun.transform);
            EngineHost.SetField(weapon, "_longPressLoadingFeedbackPrefab", Prefab("Loading", typeof(PowerfulSlideZone), typeof(BoxCollider)));
            foreach (string fx in new[] { "_movingFeedbackPrefab", "_soundFxPrefab", "_AcceleratedSoundFx" })
            {
                EngineHost.SetField(weapon, fx, Fx());
            }
            EngineHost.SetField(weapon, "_bulletPool", WeaponsTests.Pool("Bullet", typeof(PowerProjectileDirectionnal)));
            EngineHost.SetField(weapon, "_bulletSpeed", 100f);
            EngineHost.SetField(weapon, "_groundHitPool", WeaponsTests.Pool("GroundHit", typeof(GroundProjector)));
            GameObject detection = Prefab("Detection");
            WeaponsTests.Area(detection, 4f);
            detection.AddComponent<TriggersAreaDetection>();
            EngineHost.SetField(weapon, "_detectionPrefab", detection);
            Mission("_doublelongpressWeapon", AbstractWeapon.EWeapon.E_MACHINEGUN, "_machinegun", gun);
            // Dede la Braise is the machine gun here, and the wheel shows it while the power loads.
            WeaponWheelData.WheelItem item = new WeaponWheelData.WheelItem();
            item.originalWeapon = new WeaponWheelData.WeaponItem();
            item.originalWeapon.weapon = AbstractWeapon.EWeapon.E_MACHINEGUN;
            typeof(WeaponWheelData.WeaponItem).GetField("_mode", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(item.originalWeapon, AbstractWeapon.EWeaponType.E_DOUBLELONGPRESS);
            WindowControlWeapon.DedeLaBraise = item.originalWeapon;
            WeaponWheelData.Instance.equippedWeapon = item;
            GameplayLongpressWeaponUI ui = Prefab("UI").AddComponent<GameplayLongpressWeaponUI>();
            foreach (string field in new[] { "_popup", "_weaponNameLabel", "_secondWeaponNameLabel" })
            {
                EngineHost.SetField(ui, field, field == "_popup" ? (object)new GameObject() : new GameObject().AddComponent<UILabel>());
            }
            Object.Instantiate(ui.gameObject).SetActive(true);

            Character enemy = WeaponsTests.Enemy(new Vector3(0f, 0f, 10f));
            Fingers(220f, TouchPhase.Began);
            EngineHost.Run(0.6f, 0.05f);
            Assert.Equal(100, enemy.GetCurrentTotalLife());
            Fingers(270f, TouchPhase.Moved);
            Fingers(320f, TouchPhase.Moved);
            Fingers(320f, TouchPhase.Ended);
            EngineHost.Run(0.5f, 0.05f);
            Assert.True(enemy.IsDead);
            WeaponsTests.Exit();
        }
    

        [Fact]
        public void ATwoFingerTrailCallsTheHelicopterWhoseBombsKillTheEnemyOnIt()
        {
            EngineHost.Reset();
            GameObject prefab = Prefab("BombTrail", typeof(BoxCollider));
            WeaponBombTrail weapon = prefab.AddComponent<WeaponBombTrail>();
            TimeMagazineController magazine = new TimeMagazineController { magazineProperties = new MagazineProperties() };
            magazine.magazineProperties.maxShells = 1;
            EngineHost.SetField(weapon, "_magazine", magazine);
            DamageProperties damage = new DamageProperties();
            damage.damageAmount = 100;
            EngineHost.SetField(weapon, "_explosionDamage", damage);
            object[] values = { "_explosionRadius", 0.5f, "_minimumSlideDistance", 8f, "_bulletSpacing", 4f, "_timeBetweenTwoBullets", 0.1f, "_bulletSpeed", 50f };
            for (int i = 0; i < values.Length; i += 2)
            {
                EngineHost.SetField(weapon, (string)values[i], values[i + 1]);
            }
            EngineHost.SetField(weapon, "_bombsPool", WeaponsTests.Pool("Bomb", typeof(TimeLimitedMoveController)));
            Pool explosions = WeaponsTests.Pool("Explosion", typeof(SimpleFx), typeof(Weapon_TrailDrop_Bomb));
            GameObject detector = new GameObject("detector");
            WeaponsTests.Area(detector, 1f);
            detector.AddComponent<TriggersAreaDetection>();
            detector.transform.parent = explosions.prefab.transform;
            EngineHost.SetField(weapon, "_explosionPool", explosions);
            EngineHost.SetField(weapon, "_explosionDetectionPool", WeaponsTests.Pool("ExplosionDetection"));
            TrailProjector trail = Prefab("Trail").AddComponent<TrailProjector>();
            EngineHost.SetField(trail, "_dotProjectorObject", Prefab("Dot", typeof(Projector)));
            EngineHost.SetField(trail, "_arrowProjectorObject", Prefab("Arrow", typeof(Projector)));
            EngineHost.SetField(weapon, "_trailProjectorPrefab", trail);
            GameObject launcher = new GameObject("Launcher");
            launcher.AddComponent<Launcher>();
            Helico helico = new GameObject("Helico").AddComponent<Helico>();
            helico.helicoRotorFeedback = Fx();
            helico.transform.parent = new GameObject("Helicos").transform;
            helico.transform.parent.parent = launcher.transform;
            Mission("_doubleslideWeapon", AbstractWeapon.EWeapon.E_BOMBTRAIL, "_bombtrail", prefab);

            Character enemy = WeaponsTests.Enemy(new Vector3(0f, 0f, 10f));
            Fingers(100f, TouchPhase.Began);
            foreach (float y in new[] { 150f, 250f, 420f })
            {
                Fingers(y, TouchPhase.Moved);
            }
            Fingers(420f, TouchPhase.Ended);
            // The run spends the power's shell; the helicopter flies the trail and its bombs land on the enemy.
            Assert.Equal(0, InGameScene.Instance.AbstractWeaponDictionary[AbstractWeapon.EWeapon.E_BOMBTRAIL].Magazine.magazineProperties.currentNbShells);
            EngineHost.Run(1f, 0.05f);
            Assert.Equal(10.9f, helico.transform.position.z, 1);
            Assert.True(enemy.IsDead);
            WeaponsTests.Exit();
        }
    }
}
