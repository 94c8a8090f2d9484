/*
 * Tests weapons inside a mission scene that Mission assembles from score, input, timers, bullets
 * and a WeaponInstantiator whose weapon fields are filled before it wakes. The static helpers
 * build pooled prefabs, trigger areas, configured weapons and enemies; WeaponPowersTests uses them
 * too. Each test resets the host, builds its weapons, calls Mission, marks the scene ready, spawns
 * enemies and replays touches, then asserts on life, score, shells and pools. Exit then destroys
 * every behaviour's object, so static events hold nothing into the next test.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

namespace Valbezo.Tests
{
    public class WeaponsTests
    {
        InGameInputController _input;
        /// <summary>
        /// Read by the first test to check the points a kill earns.
        /// </summary>
        ScoreManager _score;

        // A mission scene as it holds the weapons: input, score, timers, bullets, and the instantiator with the weapon prefabs.
        internal WeaponInstantiator Mission(params object[] weapons)
        {
            InGameScene.HasExitedInGameScene();
            // Only this scene's score hears the deaths (earlier tests' objects never left the static event).
            typeof(Character).GetField("SomethingHappenToAnyCharacter", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, null);
            _score = ScoreTests.ScoreScene();
            InputTests.CameraAndInput();
            // Gives the wheel an equipped item with a default weapon.
            new GameObject("Wheel").AddComponent<WeaponWheelData>().equippedWeapon = new WeaponWheelData.WheelItem { originalWeapon = new WeaponWheelData.WeaponItem() };
            new GameObject("Eye").AddComponent<Eye>();
            new GameObject("Fx").AddComponent<FXManager>();
            _input = new GameObject("Controller").AddComponent<InGameInputController>();
            new GameObject("Root").AddComponent<Root>();
            new GameObject("Bullets").AddComponent<BulletManager>();
            EngineHost.SetField(new GameObject("Data").AddComponent<GameDataManager>(), "_bulletSpeed", 50f);
            GamePlayTimerFactory factory = new GameObject("Timers").AddComponent<GamePlayTimerFactory>();
            factory.gameplayTimerPrefab = EngineHost.Prefab("Timer").AddComponent<GameplayTimer>().transform;
            factory.gameplayLoopTimerPrefab = EngineHost.Prefab("LoopTimer").AddComponent<GameplayLoopTimer>().transform;
            GameObject go = new GameObject("Weapons");
            // Components added to an inactive object do not wake until it is activated, so the
            // instantiator only starts once the weapon fields are set.
            go.SetActive(false);
            WeaponInstantiator instantiator = go.AddComponent<WeaponInstantiator>();
            Set(instantiator, weapons);
            go.SetActive(true);
            // One frame so the newly activated objects run their first updates.
            EngineHost.Step(0.02f);
            return instantiator;
        }

        /// <summary>
        /// Components are added to the prefab in the order given; the pool object is named after
        /// the prefab plus "Pool", which GameObject.Find("BulletPool") relies on.
        /// </summary>
        internal static Pool Pool(string name, params System.Type[] components)
        {
            GameObject prefab = EngineHost.Prefab(name);
            foreach (System.Type type in components)
            {
                Component c = prefab.AddComponent(type);
                // Unity gives serialized lists an empty list, its base classes' too.
                for (System.Type t = type; t != null; t = t.BaseType)
                foreach (System.Reflection.FieldInfo f in t.GetFields(System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance))
                {
                    // Only null List<> fields are filled; lists already set and fields of other
                    // types are left as they are.
                    if (f.FieldType.IsGenericType && f.FieldType.GetGenericTypeDefinition() == typeof(List<>) && f.GetValue(c) == null)
                    {
                        f.SetValue(c, System.Activator.CreateInstance(f.FieldType));
                    }
                }
            }
            Pool pool = new GameObject(name + "Pool").AddComponent<Pool>();
            pool.prefab = prefab;
            // Instances are kept under the pool's own object.
            pool.instancePool = pool.gameObject;
            return pool;
        }

        /// <summary>
        /// A trigger cube of the given size; the kinematic rigidbody lets it raise trigger events
        /// with static colliders.
        /// </summary>
        internal static void Area(GameObject go, float size)
        {
            BoxCollider box = go.AddComponent<BoxCollider>();
            box.isTrigger = true;
            box.size = Vector3.one * size;
            go.AddComponent<Rigidbody>().isKinematic = true;
        }

        /// <summary>
        /// Same name and value pairs as in WeaponPowersTests; nothing is returned.
        /// </summary>
        static void Set(Object target, params object[] fields)
        {
            for (int i = 0; i < fields.Length; i += 2)
            {
                EngineHost.SetField(target, (string)fields[i], fields[i + 1]);
            }
        }

        // 100 damage; a shell back every 3 s, all 1 s after a shot.
        static T Weapon<T>(int shells) where T : AbstractWeapon
        {
            // The prefab takes the weapon type's name; 100 damage kills a 100-life enemy in one
            // hit.
            T weapon = EngineHost.Prefab(typeof(T).Name).AddComponent<T>();
            SimpleMagazineController magazine = new SimpleMagazineController { magazineProperties = new MagazineProperties(), CooldownBetweenTwoShells = 1f, ReloadTime = 3f };
            magazine.magazineProperties.maxShells = shells;
            DamageProperties damage = new DamageProperties();
            damage.damageAmount = 100;
            Set(weapon, "_magazine", magazine, "_damage", damage);
            return weapon;
        }

        // 2 shells, its area reaching 10 around it.
        static T Tap<T>() where T : WeaponTapProjectile
        {
            T weapon = Weapon<T>(2);
            Area(weapon.gameObject, 20f);
            weapon.gameObject.AddComponent<BooleanTriggerAreaDetection>();
            // One pool serves both plain and piercing bullets, and its prefab carries a Hook
            // child.
            Pool bullets = Pool("Bullet", typeof(AuraComponent2D), typeof(BulletFollow), typeof(BoxCollider), typeof(TriggersAreaDetection));
            new GameObject("Hook").AddComponent<Hook>().transform.parent = bullets.prefab.transform;
            // A range of 10 matches the 20-wide area, which stretches 10 each way.
            Set(weapon, "_range", new RangeProperties { maxRange = 10f }, "_bulletPool", bullets, "_piercingBulletPool", bullets, "_tapFeedbackPool", Pool("TapHit", typeof(Hit)),
                "_groundHitPool", Pool("GroundHit", typeof(SimpleFx)), "_shotFxPool", Pool("Shot", typeof(SimpleFx)));
            return weapon;
        }

        static GameObject Rifle()
        {
            WeaponRifle weapon = Tap<WeaponRifle>();
            // The upgrade raises the magazine to 5 shells and adds 10 damage, which
            // OwnedUpgradesAreAppliedWhenTheWeaponIsCreated checks.
            Set(weapon, "_fragmentationPool", Pool("Fragment", typeof(AuraComponent2D), typeof(BulletFollow), typeof(ParticleScaler)), "_upgradedDamage", 10, "_upgradedDamageFxPool", Pool("DamageFx"), "_upgradedNumberOfShells", 5);
            return weapon.gameObject;
        }

        internal static Character Enemy(Vector3 at)
        {
            GameObject go = new GameObject("Zombie");
            // Kept inactive while configured so the components wake with 100 hit points and their
            // properties already set.
            go.SetActive(false);
            go.transform.position = at;
            go.AddComponent<BoxCollider>();
            go.AddComponent<HittableProperties>().MaxHitPoints = 100;
            go.AddComponent<CharacterControllerSimpleDeath>();
            Character enemy = go.AddComponent<Character>();
            enemy.bulletBorderTransform = go.transform;
            // Scored on death: TapsFireTheEquippedRifle expects 50 points.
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
        internal static void Exit()
        {
            // The player goes back to the mouse (the input type is static).
            EngineHost.Mouse(Vector2.one, true);
            EngineHost.Step(0.02f);
            EngineHost.Mouse(Vector2.one, false);
            // Destroy takes effect at the end of the frame, so the final step is what removes the
            // objects.
            foreach (MonoBehaviour behaviour in Object.FindObjectsOfType<MonoBehaviour>())
            {
                Object.Destroy(behaviour.gameObject);
            }
            EngineHost.Step(0.02f);
        }

        /// <summary>
        /// A single-finger press and release at the same point, each followed by a 0.05 s step.
        /// </summary>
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
            // Before SceneIsReady a tap reports nothing; after it, with no enemy in sight, it
            // reports E_NO_VISIBILITY.
            Tap();
            Assert.Empty(shots);
            InGameScene.Instance.SceneIsReady();
            Tap();
            Assert.Equal(new[] { WeaponTapProjectile.ENoShootCause.E_NO_VISIBILITY }, shots);

            Character enemy = Enemy(new Vector3(0f, 0f, 5f));
            // One step lets the new enemy register before the tap.
            EngineHost.Step(0.05f);
            Tap();
            EngineHost.Run(0.5f, 0.05f);
            Assert.True(enemy.IsDead);
            Assert.Equal(50, _score.Points);
            // One of the two shells is spent; the kill took a single 100-damage shot.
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
            // Toggling the object makes the enemy start from 1000, as the 800 left after two
            // 100-damage hits shows.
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
            // Two taps each spend a shell (2/2 to 1/2 to 0/2) with a used-ammo event, the third is
            // refused with E_NO_AMMO, and within 1.1 s the magazine is full again.
            Assert.Equal(new[] { "2/2", "E_NONE", "1/2", "used E_SIMPLERIFLE", "E_NONE", "0/2", "used E_SIMPLERIFLE", "E_NO_AMMO", "2/2" }, heard);
            Assert.Equal(800, enemy.GetCurrentTotalLife());
            // A new shell cooldown and an upgrade's reset keep the timers; a reused bullet hits once.
            SimpleMagazineController magazine = (SimpleMagazineController)rifle.Magazine;
            magazine.CooldownBetweenTwoShells = 0.5f;
            // With the timers kept, two taps and 0.6 s leave 2 shells and take life from 800 to
            // 600.
            magazine.ResetForUpgrade();
            Tap();
            Tap();
            EngineHost.Run(0.6f, 0.1f);
            Assert.Equal(2, magazine.magazineProperties.currentNbShells);
            Assert.Equal(600, enemy.GetCurrentTotalLife());
            Exit();
        }

        [Fact]
        public void ChoosingAWeaponOnTheWheelEquipsItForItsGesture()
        {
            EngineHost.Reset();
            // E_NONE equipped means the rifle is not current until the wheel picks it.
            WeaponInstantiator weapons = Mission("_tapWeapon", AbstractWeapon.EWeapon.E_NONE, "_simpleRifle", Rifle());
            Assert.Null(weapons.GetCurrentProjectile());
            WeaponWheelData.WheelItem item = new WeaponWheelData.WheelItem();
            item.originalWeapon = new WeaponWheelData.WeaponItem();
            item.originalWeapon.weapon = AbstractWeapon.EWeapon.E_SIMPLERIFLE;
            WeaponWheelData.Instance.weaponHasChangedEvent.Handlers(item);
            WeaponTapProjectile rifle = weapons.GetCurrentProjectile();
            Assert.Same(rifle, InGameScene.Instance.AbstractWeaponDictionary[AbstractWeapon.EWeapon.E_SIMPLERIFLE]);
            // Choosing the same item again must keep the existing instance rather than create
            // another.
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
            // The owned upgrade goes into the static shop data before Mission, so the weapon sees
            // it when it is made; it is removed afterwards so it does not reach other tests.
            Shop.kShopData[kUpgrade] = upgrade;
            WeaponRifle rifle = (WeaponRifle)Mission("_tapWeapon", AbstractWeapon.EWeapon.E_SIMPLERIFLE, "_simpleRifle", Rifle()).GetCurrentProjectile();
            EngineHost.Step(0.02f);
            Shop.kShopData.Remove(kUpgrade);
            Assert.Equal(5, rifle.Magazine.magazineProperties.maxShells);
            // A hit sends one fragment, which hurts the target once.
            InGameScene.Instance.SceneIsReady();
            Character enemy = Enemy(new Vector3(0f, 0f, 5f));
            enemy.HP.MaxHitPoints = 1000;
            enemy.gameObject.SetActive(false);
            enemy.gameObject.SetActive(true);
            Tap();
            EngineHost.Run(1f, 0.1f);
            // 1000 - 100 from the bullet - 10 from one fragment of upgraded damage = 890.
            Assert.Equal(890, enemy.GetCurrentTotalLife());
            Exit();
        }

        class GroundProjector : AbstractSkinnedTextureProjector { }

        // 1 shell, 0.5 s in the air, a blast 10 wide.
        static GameObject Grenade()
        {
            // One fx pool serves the explosion, upgraded explosion and shot effects; the loading
            // prefab is used both as long-press feedback and as the no-visibility feedback.
            WeaponGrenade weapon = Weapon<WeaponGrenade>(1);
            Pool projectiles = Pool("Shell", typeof(PowerProjectileParabolic)), explosions = Pool("Blast", typeof(TriggersAreaDetection)), fx = Pool("Fx", typeof(SimpleFx));
            projectiles.prefab.GetComponent<PowerProjectileParabolic>().FunctionPrefab = EngineHost.Prefab("Curve").AddComponent<Parabol2D>();
            Area(explosions.prefab, 1f);
            GameObject loading = Pool("Loading", typeof(Animation), typeof(MLadybugFX)).prefab;
            Set(weapon, "_projectileFlyingTime", 0.5f, "_explosionDetectionRadius", 10f, "_projectilesPool", projectiles,
                "_explosionPool", explosions, "_explosionFxPool", fx, "_upgradedSizeExplosionFxPool", fx, "_shotFxPool", fx, "_longPressFeedbackPrefab", loading,
                "_hitLocationFeedbackPool", Pool("Decal", typeof(Decal), typeof(MeshRenderer)), "_noVisibility", loading,
                "_groundTargetMoveFeedbackPrefab", Pool("Target", typeof(SimpleFx), typeof(GroundProjector)).prefab.GetComponent<SimpleFx>());
            return weapon.gameObject;
        }

        [Fact]
        public void ALongPressThrowsTheGrenadeWhereTheFingerAimsAndEachBlastHurts()
        {
            EngineHost.Reset();
            GameObject grenade = Grenade();
            Set(grenade.GetComponent<WeaponGrenade>(), "_damage", new DamageProperties { damageAmount = 50 });
            Mission("_longpressWeapon", AbstractWeapon.EWeapon.E_GRENADE, "_grenade", grenade);
            InGameScene.Instance.SceneIsReady();
            UILabel label = new GameObject("UI").AddComponent<UILabel>();
            Set(label.gameObject.AddComponent<GameplayLongpressWeaponUI>(), "_popup", label.gameObject, "_weaponNameLabel", label, "_secondWeaponNameLabel", label);
            // Terrain ground 30 ahead, 100 by 100, for the finger to aim at.
            InputTests.Box("Ground", "Terrain", new Vector3(0f, 0f, 30f), new Vector3(100f, 100f, 1f));
            // The enemy stands about 5 from the aim point, inside the 10 blast radius.
            Character enemy = Enemy(new Vector3(5f, 0f, 27f));
            // 50 per blast against 100 life: the enemy dies only on the second blast. 0.7 s covers
            // the 0.5 s flight, and 3 s gives back the single shell.
            for (int blast = 1; blast <= 2; blast++)
            {
                InputTests.Frame(0, 480f, 320f, TouchPhase.Began);
                // Holding 0.8 s loads the throw; moving to x 600 shifts the aim before release.
                InputTests.Hold(0.8f);
                InputTests.Frame(0, 600f, 320f, TouchPhase.Moved);
                InputTests.Frame(0, 600f, 320f, TouchPhase.Ended);
                EngineHost.Run(0.7f, 0.05f);
                Assert.Equal(blast == 2, enemy.IsDead);
                EngineHost.Run(3f, 0.1f);
            }
            Exit();
        }

        [Fact]
        public void AShotgunHitsTheTargetAndEnemiesNearItAndACrateRestartsItsReload()
        {
            EngineHost.Reset();
            WeaponShotgun weapon = Tap<WeaponShotgun>();
            Pool detections = Pool("Detection", typeof(TriggersAreaDetection));
            Area(detections.prefab, 4f);
            Set(weapon, "_detectionPool", detections, "_numberOfExtraBullets", 1, "_upgradedNumberOfExtraBullets", 2);
            WeaponTapProjectile shotgun = Mission("_tapWeapon", AbstractWeapon.EWeapon.E_SHOTGUN, "_shotGun", weapon.gameObject).GetCurrentProjectile();
            // After the upgrade each shot carries two extra bullets.
            shotgun.Upgrade(AbstractWeapon.EUpgradeType.E_EXTRA_SHOTS);
            SimpleMagazineController magazine = (SimpleMagazineController)shotgun.Magazine;
            InGameScene.Instance.SceneIsReady();
            // The second enemy stands within the 4-wide detection around the first.
            Character target = Enemy(new Vector3(0f, 0f, 5f)), next = Enemy(new Vector3(1f, 0f, 6f));
            EngineHost.Step(0.05f);
            // A 10 s cooldown keeps the magazine at 1 until the crate acts.
            magazine.CooldownBetweenTwoShells = 10f;
            Tap();
            EngineHost.Run(2f, 0.1f);
            Assert.True(target.IsDead && next.IsDead);
            // One bullet and the upgrade's two extra ones for each enemy.
            Assert.Equal(6, GameObject.Find("BulletPool").transform.childCount);
            Crate crate = new GameObject("Crate").AddComponent<Crate>();
            EngineHost.SetField(crate, "_rewardType", CratePattern.ERewardType.E_AMMO);
            crate.GiveReward();
            // The crate restarts the 3 s reload: still 1 shell after 2 s, 2 after 3.2 s.
            EngineHost.Run(2f, 0.1f);
            Assert.Equal(1, magazine.magazineProperties.currentNbShells);
            EngineHost.Run(1.2f, 0.1f);
            Assert.Equal(2, magazine.magazineProperties.currentNbShells);
            // Animated bullets leave the detection pool to the next shots.
            GameObject.Find("BulletPool").GetComponent<Pool>().prefab.AddComponent<Animator>();
            Enemy(new Vector3(0f, 0f, 5f));
            EngineHost.Step(0.05f);
            Tap();
            EngineHost.Run(1f, 0.1f);
            // Unity's bool conversion of an Object is false once it has been destroyed, so this
            // checks the detection pool still exists.
            Assert.True(detections);
            Exit();
        }
    }
}
