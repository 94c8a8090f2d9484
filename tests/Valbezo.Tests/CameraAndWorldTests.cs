using System.Collections.Generic;
using UnityEngine;
using Xunit;

namespace Valbezo.Tests
{
    public class CameraAndWorldTests
    {
        // The in-game camera rig as the scene holds it: the controller on the rig, the camera a child.
        static CameraController CameraRig()
        {
            GameObject rig = new GameObject("CameraRig");
            rig.SetActive(false);
            GameObject cam = new GameObject("Main Camera");
            cam.transform.parent = rig.transform;
            cam.AddComponent<Camera>();
            Animation animation = rig.AddComponent<Animation>();
            animation.clip = new AnimationClip { name = "Rescue", length = 2f };
            CameraController controller = rig.AddComponent<CameraController>();
            controller.leftLimit = -10f;
            controller.rightLimit = 10f;
            controller.botLimit = -10f;
            controller.topLimit = 10f;
            controller.distanceMaxZoom = 5f;
            EngineHost.SetField(controller, "_animation", animation);
            rig.SetActive(true);
            return controller;
        }

        [Fact]
        public void CameraPansInsideSoftLimitsZoomsGlidesWithChainedCallbacksPlaysCutscenesAndShakes()
        {
            EngineHost.Reset();
            CameraController camera = CameraRig();
            Assert.Same(camera, CameraController.Instance);
            Assert.Same(camera, InGameScene.Instance.CameraControllerInstance);
            EngineHost.Step(0.02f);

            camera.Translate(new Vector3(50f, 0f, 0f));
            Assert.Equal(12f, camera.transform.position.x, 3);
            EngineHost.Run(2f, 0.02f);
            Assert.Equal(10f, camera.transform.position.x, 2);

            camera.Zoom(0.5f);
            EngineHost.Step(0.02f);
            Assert.Equal(2.5f, camera.transform.GetChild(0).localPosition.z, 3);

            List<string> calls = new List<string>();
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

            camera.AddAmortizedRandomShake(1f, 10f, 1f, 1f, 0.1f);
            EngineHost.Run(0.5f, 0.02f);
            Assert.NotEqual(0f, camera.transform.GetChild(0).localPosition.x);
            EngineHost.Run(1f, 0.02f);
            Assert.Equal(new Vector3(0f, 0f, 2.5f), camera.transform.GetChild(0).localPosition);
        }
    }
}
