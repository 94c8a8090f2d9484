using System.Collections.Generic;
using UnityEngine;
using Xunit;

namespace Valbezo.Tests
{
    public class WeaponsTests
    {
        InGameInputController _input;
        ScoreManager _score;

        // A mission scene as it holds the weapons: input, score, timers, bullets, and the instantiator with the weapon prefabs.
        WeaponInstantiator Mission(params object[] weapons)
        {
            InGameScene.HasExitedInGameScene();
            // Only this scene's score hears the deaths (earlier tests' objects never left the static event).
            typeof(Character).GetField("SomethingHappenToAnyCharacter", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, null);
            _score = ScoreTests.ScoreScene();
            GameObject camera = new GameObject("Camera");
            camera.tag = "MainCamera";
            camera.AddComponent<Camera>();
            GameObject input = new GameObject("Input");
            input.SetActive(false);
            EngineHost.SetField(input.AddComponent<InputManager>(), "_stateMachine", input.AddComponent<InputStateMachine>());
            input.SetActive(true);
            new GameObject("Wheel").AddComponent<WeaponWheelData>();
            _input = new GameObject("Controller").AddComponent<InGameInputController>();
            new GameObject("Root").AddComponent<Root>();
            new GameObject("Bullets").AddComponent<BulletManager>();
            EngineHost.SetField(new GameObject("Data").AddComponent<GameDataManager>(), "_bulletSpeed", 50f);
            GamePlayTimerFactory factory = new GameObject("Timers").AddComponent<GamePlayTimerFactory>();
            factory.gameplayTimerPrefab = EngineHost.Prefab("Timer").AddComponent<GameplayTimer>().transform;
            factory.gameplayLoopTimerPrefab = EngineHost.Prefab("LoopTimer").AddComponent<GameplayLoopTimer>().transform;
            GameObject go = new GameObject("Weapons");
            go.SetActive(false);
            WeaponInstantiator instantiator = go.AddComponent<WeaponInstantiator>();
            for (int i = 0; i < weapons.Length; i += 2)
            {
                EngineHost.SetField(instantiator, (string)weapons[i], weapons[i + 1]);
            }
            go.SetActive(true);
            EngineHost.Step(0.02f);
            return instantiator;
        }

        static Pool Pool(string name, params System.Type[] components)
        {
            GameObject prefab = EngineHost.Prefab(name);
            foreach (System.Type type in components)
            {
                Component c = prefab.AddComponent(type);
                // Unity gives serialized lists an empty list.
                foreach (System.Reflection.FieldInfo f in type.GetFields(System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance))
                {
                    if (f.FieldType.IsGenericType && f.FieldType.GetGenericTypeDefinition() == typeof(List<>) && f.GetValue(c) == null)
                    {
                        f.SetValue(c, System.Activator.CreateInstance(f.FieldType));
                    }
                }
            }
            Pool pool = new GameObject(name + "Pool").AddComponent<Pool>();
            pool.prefab = prefab;
            pool.instancePool = pool.gameObject;
            return pool;
        }

        static void Area(GameObject go, float size)
        {
            BoxCollider box = go.AddComponent<BoxCollider>();
            box.isTrigger = true;
            box.size = Vector3.one * size;
            go.AddComponent<Rigidbody>().isKinematic = true;
        }

        // A rifle prefab: 2 shells, a 100-damage bullet, its area reaching 10 around it.
        static GameObject Rifle()
        {
            GameObject rifle = EngineHost.Prefab("Rifle");
            Area(rifle, 20f);
            rifle.AddComponent<BooleanTriggerAreaDetection>();
            WeaponRifle weapon = rifle.AddComponent<WeaponRifle>();
            SimpleMagazineController magazine = new SimpleMagazineController { magazineProperties = new MagazineProperties(), CooldownBetweenTwoShells = 1f, ReloadTime = 3f };
            magazine.magazineProperties.maxShells = 2;
            EngineHost.SetField(weapon, "_magazine", magazine);
            DamageProperties damage = new DamageProperties();
            damage.damageAmount = 100;
            EngineHost.SetField(weapon, "_damage", damage);
            EngineHost.SetField(weapon, "_range", new RangeProperties { maxRange = 10f });
            Pool bullets = Pool("Bullet", typeof(AuraComponent2D), typeof(BulletFollow), typeof(BoxCollider), typeof(TriggersAreaDetection));
            new GameObject("Hook").AddComponent<Hook>().transform.parent = bullets.prefab.transform;
            EngineHost.SetField(weapon, "_bulletPool", bullets);
            EngineHost.SetField(weapon, "_tapFeedbackPool", Pool("TapHit", typeof(Hit)));
            EngineHost.SetField(weapon, "_groundHitPool", Pool("GroundHit", typeof(SimpleFx)));
            EngineHost.SetField(weapon, "_shotFxPool", Pool("Shot", typeof(SimpleFx)));
            EngineHost.SetField(weapon, "_piercingBulletPool", bullets);
            EngineHost.SetField(weapon, "_fragmentationPool", Pool("Fragment"));
            EngineHost.SetField(weapon, "_upgradedDamageFxPool", Pool("DamageFx"));
            EngineHost.SetField(weapon, "_upgradedNumberOfShells", 5);
            return rifle;
        }

        static Character Enemy(Vector3 at)
        {
            GameObject go = new GameObject("Zombie");
            go.SetActive(false);
            go.transform.position = at;
            go.AddComponent<BoxCollider>();
            go.AddComponent<HittableProperties>().MaxHitPoints = 100;
            go.AddComponent<CharacterControllerSimpleDeath>();
            Character enemy = go.AddComponent<Character>();
            enemy.points = 50;
            enemy.speedProperties = new SpeedProperties();
            enemy.walkProperties = new WalkProperties();
            enemy.shootProperties = new ShootProperties();
            enemy.hitProperties = new HitProperties();
            enemy.endGameProperties = new EndGameProperties();
            go.SetActive(true);
            return enemy;
        }

        // Destroyed objects let go of the scene's static signals.
        static void Exit()
        {
            // The player goes back to the mouse (the input type is static).
            EngineHost.Mouse(Vector2.one, true);
            EngineHost.Step(0.02f);
            EngineHost.Mouse(Vector2.one, false);
            foreach (MonoBehaviour behaviour in Object.FindObjectsOfType<MonoBehaviour>())
            {
                Object.Destroy(behaviour.gameObject);
            }
            EngineHost.Step(0.02f);
        }

        static void Tap()
        {
            EngineHost.Touch(0, new Vector2(480f, 320f), TouchPhase.Began);
            EngineHost.Step(0.05f);
            EngineHost.Touch(0, new Vector2(480f, 320f), TouchPhase.Ended);
            EngineHost.Step(0.05f);
        }

        [Fact]
        public void TapsFireTheEquippedRifleWhichKillsTheEnemyAndScores()
        {
            EngineHost.Reset();
            WeaponInstantiator weapons = Mission("_tapWeapon", AbstractWeapon.EWeapon.E_SIMPLERIFLE, "_simpleRifle", Rifle());
            WeaponRifle rifle = (WeaponRifle)weapons.GetCurrentProjectile();
            Assert.Same(rifle, InGameScene.Instance.AbstractWeaponDictionary[AbstractWeapon.EWeapon.E_SIMPLERIFLE]);
            List<WeaponTapProjectile.ENoShootCause> shots = new List<WeaponTapProjectile.ENoShootCause>();
            rifle.tapShoot = shots.Add;
            Tap();
            Assert.Empty(shots);
            InGameScene.Instance.SceneIsReady();
            Tap();
            Assert.Equal(new[] { WeaponTapProjectile.ENoShootCause.E_NO_VISIBILITY }, shots);

            Character enemy = Enemy(new Vector3(0f, 0f, 5f));
            EngineHost.Step(0.05f);
            Tap();
            EngineHost.Run(0.5f, 0.05f);
            Assert.True(enemy.IsDead);
            Assert.Equal(50, _score.Points);
            Assert.Equal(1, rifle.Magazine.magazineProperties.currentNbShells);

            Exit();
        }

        [Fact]
        public void EachShotSpendsAShellUntilTheMagazineIsEmptyThenItRefills()
        {
            EngineHost.Reset();
            WeaponRifle rifle = (WeaponRifle)Mission("_tapWeapon", AbstractWeapon.EWeapon.E_SIMPLERIFLE, "_simpleRifle", Rifle()).GetCurrentProjectile();
            InGameScene.Instance.SceneIsReady();
            Character enemy = Enemy(new Vector3(0f, 0f, 5f));
            enemy.HP.MaxHitPoints = 1000;
            enemy.gameObject.SetActive(false);
            enemy.gameObject.SetActive(true);
            List<string> heard = new List<string>();
            rifle.tapShoot = cause => heard.Add(cause.ToString());
            rifle.Magazine.magazineProperties.bulletCountChanged += (current, max) => heard.Add(current + "/" + max);
            System.Action<AbstractWeapon.EWeapon> used = weapon => heard.Add("used " + weapon);
            AbstractWeapon.weaponUsedAmmo += used;
            Tap();
            Tap();
            Tap();
            EngineHost.Run(1.1f, 0.1f);
            AbstractWeapon.weaponUsedAmmo -= used;
            Assert.Equal(new[] { "2/2", "E_NONE", "1/2", "used E_SIMPLERIFLE", "E_NONE", "0/2", "used E_SIMPLERIFLE", "E_NO_AMMO", "2/2" }, heard);
            Assert.Equal(800, enemy.GetCurrentTotalLife());
            Exit();
        }

        [Fact]
        public void ChoosingAWeaponOnTheWheelEquipsItForItsGesture()
        {
            EngineHost.Reset();
            WeaponInstantiator weapons = Mission("_tapWeapon", AbstractWeapon.EWeapon.E_NONE, "_simpleRifle", Rifle());
            Assert.Null(weapons.GetCurrentProjectile());
            WeaponWheelData.WheelItem item = new WeaponWheelData.WheelItem();
            item.originalWeapon = new WeaponWheelData.WeaponItem();
            item.originalWeapon.weapon = AbstractWeapon.EWeapon.E_SIMPLERIFLE;
            WeaponWheelData.Instance.weaponHasChangedEvent.Handlers(item);
            WeaponTapProjectile rifle = weapons.GetCurrentProjectile();
            Assert.Same(rifle, InGameScene.Instance.AbstractWeaponDictionary[AbstractWeapon.EWeapon.E_SIMPLERIFLE]);
            WeaponWheelData.Instance.weaponHasChangedEvent.Handlers(item);
            Assert.Same(rifle, weapons.GetCurrentProjectile());
            Exit();
        }

        [Fact]
        public void OwnedUpgradesAreAppliedWhenTheWeaponIsCreated()
        {
            EngineHost.Reset();
            const string kUpgrade = "simpleRifle.E_FRAGMENTATION_BULLET";
            ShopItem upgrade = new ShopItem(kUpgrade);
            upgrade.SetOwnedCount(1);
            Shop.kShopData[kUpgrade] = upgrade;
            WeaponRifle rifle = (WeaponRifle)Mission("_tapWeapon", AbstractWeapon.EWeapon.E_SIMPLERIFLE, "_simpleRifle", Rifle()).GetCurrentProjectile();
            EngineHost.Step(0.02f);
            Shop.kShopData.Remove(kUpgrade);
            Assert.Equal(5, rifle.Magazine.magazineProperties.maxShells);
            Exit();
        }
    }
}
