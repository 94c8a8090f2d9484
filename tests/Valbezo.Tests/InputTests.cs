/*
 * Drives the game's input stack through the simulated EngineHost by building scene objects by
 * hand, feeding touch, mouse and axis frames, and asserting which gesture events fire and what
 * popup, cursor and camera state follows. Scene wires the camera, input manager, weapon wheel,
 * weapon window, long-press UI and controller, and hooks listeners that append event names to
 * _heard. Hear collapses per-frame repeats so each test can compare the whole ordered log. Frame
 * turns flat groups of four values into touches and advances one 0.05 s step, and Hold steps the
 * host with no new touches. Every test begins with EngineHost.Reset, either directly or through
 * Scene.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

namespace Valbezo.Tests
{
    public class InputTests
    {
        InGameInputController _controller;
        GameObject _popup;
        /// <summary>
        /// Labels injected into the long-press UI; tests read their text to learn which weapon
        /// names the popup shows for one-finger and two-finger presses.
        /// </summary>
        UILabel _name, _secondName;
        /// <summary>
        /// Ordered log written by the listeners. Tests clear it between gestures and compare it as
        /// a whole, so an extra, missing or reordered event fails the assert.
        /// </summary>
        readonly List<string> _heard = new List<string>();

        // The main camera and the input manager with its state machine.
        internal static void CameraAndInput()
        {
            GameObject camera = new GameObject("Camera");
            // The MainCamera tag makes this object Camera.main, which the camera-rig test
            // reparents and whose origin position fixes the cursor test's hit distance.
            camera.tag = "MainCamera";
            camera.AddComponent<Camera>();
            GameObject input = new GameObject("Input");
            // The object stays inactive while its components are added, so they do not wake until
            // SetField has injected _stateMachine; activating it afterwards starts the manager
            // with the field already set. The window and long-press UI below follow the same
            // pattern.
            input.SetActive(false);
            EngineHost.SetField(input.AddComponent<InputManager>(), "_stateMachine", input.AddComponent<InputStateMachine>());
            input.SetActive(true);
        }

        // The in-game scene's input objects, as the scene holds them, with listeners where the weapons hook in.
        void Scene()
        {
            EngineHost.Reset();
            CameraAndInput();
            // The wheel's equipped item wraps a weapon named "Rifle". The one-finger test expects
            // that name on _name, and the two-finger test expects it on _secondName.
            WeaponWheelData.WeaponItem rifle = new WeaponWheelData.WeaponItem();
            rifle.displayName = "Rifle";
            WeaponWheelData.WheelItem item = new WeaponWheelData.WheelItem();
            item.originalWeapon = rifle;
            new GameObject("Wheel").AddComponent<WeaponWheelData>().equippedWeapon = item;
            new GameObject("Weapons").AddComponent<WeaponInstantiator>();
            GameObject window = new GameObject("Window");
            window.SetActive(false);
            WeaponWheelData.WeaponItem dede = new WeaponWheelData.WeaponItem();
            dede.displayName = "Dede";
            // The weapon stored in the window's private field supplies the name the two-finger
            // long press is expected to show on _name.
            EngineHost.SetField(window.AddComponent<WindowControlWeapon>(), "_dedeLaBraise", dede);
            window.SetActive(true);
            GameObject ui = new GameObject("LongpressUI");
            ui.SetActive(false);
            GameplayLongpressWeaponUI longpress = ui.AddComponent<GameplayLongpressWeaponUI>();
            _popup = new GameObject("Popup");
            _name = new GameObject("Name").AddComponent<UILabel>();
            _secondName = new GameObject("Second").AddComponent<UILabel>();
            EngineHost.SetField(longpress, "_popup", _popup);
            EngineHost.SetField(longpress, "_weaponNameLabel", _name);
            EngineHost.SetField(longpress, "_secondWeaponNameLabel", _secondName);
            ui.SetActive(true);
            _controller = new GameObject("Controller").AddComponent<InGameInputController>();
            // Tap, end and cancel handlers log every call. Move handlers go through Hear, so a
            // move that fires on every frame of a drag appears only once in a row.
            _controller.weaponTapEvents.tap += () => _heard.Add("tap");
            _controller.cameraEvents.end += () => _heard.Add("camera end");
            Listen("long", _controller.weaponSimpleLongPressEvents);
            Listen("double", _controller.weaponDoubleLongPressEvents);
            _controller.weaponDoubleSlideEvents.move += () => Hear("slide move");
            _controller.weaponDoubleSlideEvents.end += () => _heard.Add("slide end");
            _controller.weaponDoubleLongPressTapEvents.tap += () => _heard.Add("double tap");
            // One short step runs the newly activated components through a frame before any test
            // sends its first touch.
            EngineHost.Step(0.02f);
        }

        /// <summary>
        /// Subscribes all four events of a loading-then-sliding group under a shared prefix, such
        /// as "long begin" or "double cancel". Begin handlers return a float, and these return 0.
        /// </summary>
        void Listen(string name, InGameInputController.LoadingThenSlidingEvents events)
        {
            events.begin += () => { _heard.Add(name + " begin"); return 0f; };
            events.move += () => Hear(name + " move");
            events.end += () => _heard.Add(name + " end");
            events.cancel += () => _heard.Add(name + " cancel");
        }

        // Repeated per-frame events are heard once in a row.
        void Hear(string what)
        {
            // Appends only when the last entry differs. For example, three frames of "long move"
            // followed by "long end" log one "long move" and then "long end", while A, B, A keeps
            // both A entries.
            if (_heard.Count == 0 || _heard[_heard.Count - 1] != what)
            {
                _heard.Add(what);
            }
        }

        // One frame with the given fingers (id, x, y, phase).
        internal static void Frame(params object[] touches)
        {
            // Values come in groups of id, x, y and phase, so a count that is not a multiple of
            // four indexes past the end. The unboxing casts need exact types: x and y must be
            // float literals such as 100f, because a boxed int throws InvalidCastException.
            for (int i = 0; i < touches.Length; i += 4)
            {
                EngineHost.Touch((int)touches[i], new Vector2((float)touches[i + 1], (float)touches[i + 2]), (TouchPhase)touches[i + 3]);
            }
            // Every touch passed in one call lands in the same 0.05 s step, which is how two
            // fingers are made to begin or move together.
            EngineHost.Step(0.05f);
        }

        internal static void Hold(float seconds)
        {
            // Runs the host for the given time in 0.05 s steps without adding a touch, so a finger
            // that began earlier is only held.
            EngineHost.Run(seconds, 0.05f);
        }

        /// <summary>
        /// Begin and end at one point in consecutive frames is expected to give exactly one "tap"
        /// and TOUCH input. Moving 200 px over two frames instead logs only "camera end", with no
        /// tap.
        /// </summary>
        [Fact]
        public void ATapFiresTheTapWeaponButADragMovesTheCameraInstead()
        {
            Scene();
            Frame(0, 100f, 100f, TouchPhase.Began);
            Frame(0, 100f, 100f, TouchPhase.Ended);
            Assert.Equal(new[] { "tap" }, _heard);
            Assert.Equal(InputStateMachine.EInputType.TOUCH, InputStateMachine.CurrentInputType);

            _heard.Clear();
            Frame(0, 100f, 100f, TouchPhase.Began);
            Frame(0, 200f, 100f, TouchPhase.Moved);
            Frame(0, 300f, 100f, TouchPhase.Moved);
            Frame(0, 300f, 100f, TouchPhase.Ended);
            Assert.Equal(new[] { "camera end" }, _heard);

            // The drag's mode does not stick to the next gesture; the mouse is a finger as well.
            _heard.Clear();
            // switchedTo starts at TOUCH and the handler stores each new type, so the MOUSE assert
            // proves a change event was raised during the mouse click. Removing the handler
            // afterwards keeps later tests off this static event.
            InputStateMachine.EInputType switchedTo = InputStateMachine.EInputType.TOUCH;
            System.Action<InputStateMachine.EInputType, InputStateMachine.EInputType> changed = (from, to) => switchedTo = to;
            InputStateMachine.inputHasChanged += changed;
            // A press and release at one point over two steps must log the same single "tap" a
            // finger does.
            EngineHost.Mouse(new Vector2(50f, 50f), true);
            EngineHost.Step(0.05f);
            EngineHost.Mouse(new Vector2(50f, 50f), false);
            EngineHost.Step(0.05f);
            InputStateMachine.inputHasChanged -= changed;
            Assert.Equal(new[] { "tap" }, _heard);
            Assert.Equal(InputStateMachine.EInputType.MOUSE, switchedTo);
        }

        /// <summary>
        /// Holding one finger 0.6 s shows the popup with the wheel weapon's name at the pinned
        /// local position for this touch point. Moving the finger hides the popup, and releasing it
        /// is expected to log begin, one move and end.
        /// </summary>
        [Fact]
        public void ALongPressShowsTheWeaponAtTheFingerThenDragsAndEndsIt()
        {
            Scene();
            Frame(0, 580f, 420f, TouchPhase.Began);
            Hold(0.6f);
            Assert.True(_popup.activeSelf);
            Assert.Equal("Rifle", _name.text);
            Assert.Equal(new Vector3(100f, 100f, 0f), _popup.transform.localPosition);
            Frame(0, 700f, 420f, TouchPhase.Moved);
            Assert.False(_popup.activeSelf);
            Frame(0, 700f, 420f, TouchPhase.Ended);
            Assert.Equal(new[] { "long begin", "long move", "long end" }, _heard);

            // Let go while still loading: the long press is cancelled and nothing is fired.
            _heard.Clear();
            Frame(0, 100f, 100f, TouchPhase.Began);
            Hold(0.6f);
            Frame(0, 100f, 100f, TouchPhase.Ended);
            // The cancelled press logs no move and no end, only begin followed by cancel.
            Assert.Equal(new[] { "long begin", "long cancel" }, _heard);
        }

        /// <summary>
        /// Two fingers that begin in one frame and are held fill both labels: the window's weapon
        /// on _name and the wheel's weapon on _secondName. Moving both and then lifting logs the
        /// double-press sequence and hides the popup.
        /// </summary>
        [Fact]
        public void ATwoFingerLongPressLoadsDedeLaBraiseAndATwoFingerSlideDrawsTheTrail()
        {
            Scene();
            Frame(0, 100f, 100f, TouchPhase.Began, 1, 200f, 100f, TouchPhase.Began);
            Hold(0.6f);
            Assert.True(_popup.activeSelf);
            Assert.Equal("Dede", _name.text);
            Assert.Equal("Rifle", _secondName.text);
            Frame(0, 100f, 250f, TouchPhase.Moved, 1, 200f, 250f, TouchPhase.Moved);
            Frame(0, 100f, 250f, TouchPhase.Ended, 1, 200f, 250f, TouchPhase.Ended);
            Assert.Equal(new[] { "double begin", "double move", "double end" }, _heard);
            Assert.False(_popup.activeSelf);

            _heard.Clear();
            Frame(0, 100f, 100f, TouchPhase.Began, 1, 200f, 100f, TouchPhase.Began);
            // Both fingers move 100 px in y on each of two frames; Hear folds the two "slide move"
            // entries into one before "slide end".
            Frame(0, 100f, 200f, TouchPhase.Moved, 1, 200f, 200f, TouchPhase.Moved);
            Frame(0, 100f, 300f, TouchPhase.Moved, 1, 200f, 300f, TouchPhase.Moved);
            Frame(0, 100f, 300f, TouchPhase.Ended, 1, 200f, 300f, TouchPhase.Ended);
            Assert.Equal(new[] { "slide move", "slide end" }, _heard);

            _heard.Clear();
            Frame(0, 100f, 100f, TouchPhase.Began, 1, 200f, 100f, TouchPhase.Began);
            // Pressing and releasing both fingers in consecutive frames, with no hold or move,
            // gives only "double tap".
            Frame(0, 100f, 100f, TouchPhase.Ended, 1, 200f, 100f, TouchPhase.Ended);
            Assert.Equal(new[] { "double tap" }, _heard);
        }

        /// <summary>
        /// Builds a named box collider on a layer at a world position. NameToLayer returns -1 for a
        /// name not defined in the project, which is not a valid layer.
        /// </summary>
        internal static GameObject Box(string name, string layer, Vector3 position, Vector3 size)
        {
            GameObject box = new GameObject(name);
            box.layer = LayerMask.NameToLayer(layer);
            box.transform.position = position;
            box.AddComponent<BoxCollider>().size = size;
            return box;
        }

        [Fact]
        public void TheCursorTellsWhatIsUnderTheFingerAndKeepsWhatWasThereWhenTheGestureBegan()
        {
            Scene();
            // The unit box is centred at z 10, and the ground slab sits behind it at z 30; the
            // touch point is expected to cast through both.
            Hittable zombie = Box("Zombie", "Hittable", new Vector3(0f, 0f, 10f), Vector3.one).AddComponent<Hittable>();
            Box("Ground", "Terrain", new Vector3(0f, 0f, 30f), new Vector3(100f, 100f, 1f));
            Frame(0, 480f, 320f, TouchPhase.Began);
            Assert.Same(zombie, InGameCursor.Instance.RaycastedHittable);
            // The box's near face is at z 9.5. The camera sits at the origin with the default near
            // clip of 0.3, so 9.5 − 0.3 gives 9.2.
            Assert.Equal(9.2f, InGameCursor.Instance.RaycastedHittableDistance, 3); // from the near plane
            Assert.Same(zombie, InGameCursor.Instance.RaycastedHittableOnBeganGesture);
            Assert.True(InGameCursor.Instance.HasHitGround);

            // Moving to x 900 leaves the box, so the live hit clears. The hit stored when the
            // gesture began stays until Ended clears it as well.
            Frame(0, 900f, 320f, TouchPhase.Moved);
            Assert.Null(InGameCursor.Instance.RaycastedHittable);
            Assert.Same(zombie, InGameCursor.Instance.RaycastedHittableOnBeganGesture);
            Frame(0, 900f, 320f, TouchPhase.Ended);
            Assert.Null(InGameCursor.Instance.RaycastedHittableOnBeganGesture);
        }

        /// <summary>
        /// A mouse click first makes the input type MOUSE, so a hint meant for TOUCH turns itself
        /// off as soon as it activates. A finger Began is expected to turn it back on, and the next
        /// mouse press turns it off again.
        /// </summary>
        [Fact]
        public void AHintForTouchShowsOnlyWhileThePlayerUsesTouch()
        {
            Scene();
            EngineHost.Mouse(new Vector2(50f, 50f), true);
            EngineHost.Step(0.05f);
            EngineHost.Mouse(new Vector2(50f, 50f), false);
            EngineHost.Step(0.05f);
            GameObject hint = new GameObject("TouchHint");
            hint.SetActive(false);
            EngineHost.SetField(hint.AddComponent<InputDependantElement>(), "_inputType", InputStateMachine.EInputType.TOUCH);
            hint.SetActive(true);
            Assert.False(hint.activeSelf);

            Frame(0, 100f, 100f, TouchPhase.Began);
            Assert.True(hint.activeSelf);
            Frame(0, 100f, 100f, TouchPhase.Ended);
            EngineHost.Mouse(new Vector2(50f, 50f), true);
            EngineHost.Step(0.05f);
            Assert.False(hint.activeSelf);
        }

        [Fact]
        public void DraggingAFingerPansTheCamera()
        {
            Scene();
            // The rig stays inactive while the limits and speeds are set, so its controllers wake
            // with them in place. The ±100 limits leave room for the small pans tested here.
            GameObject rig = new GameObject("CameraRig");
            rig.SetActive(false);
            Camera.main.transform.parent = rig.transform;
            CameraController camera = rig.AddComponent<CameraController>();
            camera.leftLimit = camera.botLimit = -100f;
            camera.rightLimit = camera.topLimit = 100f;
            TouchInputController touch = rig.AddComponent<TouchInputController>();
            touch.XSpeed = touch.ZSpeed = 0.01f;
            rig.SetActive(true);
            // One step before the drag lets the rig's controllers, activated just above, run a
            // frame first.
            EngineHost.Step(0.05f);
            Frame(0, 100f, 100f, TouchPhase.Began);
            Frame(0, 200f, 100f, TouchPhase.Moved);
            Frame(0, 300f, 150f, TouchPhase.Moved);
            Frame(0, 300f, 150f, TouchPhase.Ended);
            EngineHost.Step(0.05f);
            // The finger moves toward +x and +y on screen, and the rig is expected to end at this
            // pinned point, moved toward −x and −z.
            Assert.Equal(new Vector3(-1f, 0f, -0.5f), rig.transform.position);

            // Locked by a tutorial, a drag and a tap do nothing.
            Boot.SetState(ETactileState.E_LOCK);
            // _heard is not cleared after the earlier drag. The final assert can still expect only
            // "camera end" then "tap" because the locked drag and tap must add nothing.
            Frame(0, 100f, 100f, TouchPhase.Began);
            Frame(0, 300f, 100f, TouchPhase.Moved);
            Frame(0, 300f, 100f, TouchPhase.Ended);
            Frame(0, 300f, 100f, TouchPhase.Began);
            Frame(0, 300f, 100f, TouchPhase.Ended);
            Boot.SetState(ETactileState.E_RUNNING);
            Assert.Equal(new Vector3(-1f, 0f, -0.5f), rig.transform.position);
            Frame(0, 300f, 100f, TouchPhase.Began);
            Frame(0, 300f, 100f, TouchPhase.Ended);
            Assert.Equal(new[] { "camera end", "tap" }, _heard);
            // A held pad stick or key moves it by its axis each frame (a speed of 40 moves 1 a frame).
            touch.ZSpeed = 40f;
            // With the vertical axis at 0.5, z goes from −0.5 to 0.5, a net +1 across these three
            // steps, while x stays at −1.
            EngineHost.Axis("Vertical", 0.5f);
            EngineHost.Step(0.05f);
            EngineHost.Step(0.05f);
            EngineHost.Axis("Vertical", 0f);
            EngineHost.Step(0.05f);
            Assert.Equal(new Vector3(-1f, 0f, 0.5f), rig.transform.position);

            // Once the scene is left the camera no longer follows the finger.
            touch.EnableCameraInputs(false);
            // After camera inputs are disabled, a 400 px drag leaves the rig where the axis test
            // put it.
            Frame(0, 100f, 100f, TouchPhase.Began);
            Frame(0, 300f, 100f, TouchPhase.Moved);
            Frame(0, 500f, 100f, TouchPhase.Moved);
            Frame(0, 500f, 100f, TouchPhase.Ended);
            Assert.Equal(new Vector3(-1f, 0f, 0.5f), rig.transform.position);
        }

        /// <summary>
        /// Each pool's field name is used for its object, for its prefab as name plus "Projector",
        /// and for the private field it is injected into. The feedback object stays inactive until
        /// both pools are set.
        /// </summary>
        [Fact]
        public void AFailedShotShowsTheNoAmmoProjectorAtTheAimPointForAWhile()
        {
            EngineHost.Reset();
            GameObject feedback = new GameObject("NoShootFeedback");
            feedback.SetActive(false);
            NoShootFeedback noShoot = feedback.AddComponent<NoShootFeedback>();
            foreach (string pool in new[] { "_noVisibilityProjector", "_noAmmoProjector" })
            {
                Pool projectors = new GameObject(pool).AddComponent<Pool>();
                projectors.prefab = EngineHost.Prefab(pool + "Projector");
                EngineHost.SetField(noShoot, pool, projectors);
            }
            feedback.SetActive(true);
            // Activating the feedback object is expected to register it as the scene's instance,
            // which ShowNoAmmo is then called through.
            Assert.Same(noShoot, InGameScene.Instance.NoShootFeedbackInstance);

            InGameScene.Instance.NoShootFeedbackInstance.ShowNoAmmo(new Vector3(3f, 0f, 7f));
            // The lookup name is the prefab's name plus the "(Clone)" suffix Unity gives
            // instantiated copies.
            GameObject projector = GameObject.Find("_noAmmoProjectorProjector(Clone)");
            Assert.True(projector.activeSelf);
            Assert.Equal(new Vector3(3f, 0f, 7f), projector.transform.position);
            // 1.1 s later, run in 0.1 s steps, the projector is expected to be inactive again.
            EngineHost.Run(1.1f, 0.1f);
            Assert.False(projector.activeSelf);
        }
    }
}
