/*
 * Drives screen navigation, the exit confirmation and arrow-key menu selection through the engine
 * host, and checks what reaches the game objects. Two recorder behaviours write the messages sent
 * to their objects into static fields, and the tests read those fields after clicks, key presses
 * and simulated time steps. Each test calls EngineHost.Reset first. The navigation test also
 * clears the recorder log, because that list is shared by every instance.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

namespace Valbezo.Tests
{
    /// <summary>
    /// Collects the switch messages its object receives into one static list, each tagged with the
    /// object's name, so the order of exit, middle and finished across screens can be asserted.
    /// </summary>
    public class ScreenMessageRecorder : MonoBehaviour
    {
        public static List<string> s_log = new List<string>();
        void onSwitchStartExit() { s_log.Add(name + ":exit"); }
        void onSwitchMiddle() { s_log.Add(name + ":middle"); }
        void onSwitchFinished() { s_log.Add(name + ":finished"); }
    }

    public class SelectionRecorder : MonoBehaviour
    {
        public static string s_selected;
        /// <summary>
        /// Keeps the name of the last object told it was selected. Deselection is ignored, so the
        /// field holds the current selection.
        /// </summary>
        void OnSelect(bool selected) { if (selected) s_selected = name; }
    }

    public class NavigationTests
    {
        /// <summary>
        /// Builds a panel with a recorder attached, so its switch messages are logged under the
        /// given name.
        /// </summary>
        static UIPanel Screen(string name)
        {
            UIPanel panel = new GameObject(name).AddComponent<UIPanel>();
            panel.gameObject.AddComponent<ScreenMessageRecorder>();
            return panel;
        }

        [Fact]
        public void NavigationButtonsSwitchScreensWithMessagesAndGoBackThroughTheHistory()
        {
            EngineHost.Reset();
            ScreenMessageRecorder.s_log.Clear();
            NavigationManager navigation = new GameObject("Navigation").AddComponent<NavigationManager>();
            UIPanel banner = new GameObject("TopBanner").AddComponent<UIPanel>();
            EngineHost.SetField(navigation, "_topBanner", banner);
            // Hiding the top banner is expected to disable the panel put into the private banner
            // field just above.
            navigation.AskForBannerChangeState(NavigationManager.EBanner.TopBanner, false);
            Assert.False(banner.enabled);
            UIPanel main = Screen("Main"), map = Screen("Map");
            // Map starts inactive, so the switch itself must activate it.
            map.gameObject.SetActive(false);
            NavigationManager.SetInitialScreen(main);
            GameObject toMap = new GameObject("ToMap");
            toMap.transform.parent = main.transform;
            // Only this button gets a destination. The back button on the map gets only a fade,
            // and it is expected to return to the previous screen in the history.
            EngineHost.SetField(toMap.AddComponent<UINavigation>(), "_destination", map);
            GameObject back = new GameObject("Back");
            back.transform.parent = map.transform;
            EngineHost.SetField(back.AddComponent<UINavigation>(), "_transitionType", ETransitionType.Fade);

            EngineHost.Click(toMap);
            // The second click arrives while the first switch runs. The log check below expects a
            // single exit/middle/finished sequence, so no second switch may start.
            EngineHost.Click(toMap);
            EngineHost.Run(1f, 0.05f);
            // Exit goes to the screen being left; middle and finished go to the screen being
            // entered.
            Assert.Equal(new[] { "Main:exit", "Map:middle", "Map:finished" }, ScreenMessageRecorder.s_log);
            Assert.False(main.gameObject.activeSelf);
            // After the movement transition, the new screen is expected back at its local origin.
            Assert.Equal(Vector3.zero, map.transform.localPosition);
            Assert.Same(map, NavigationManager.CurrentScreen);
            Assert.Same(main, NavigationManager.PreviousScreen);

            EngineHost.Click(back);
            // A tenth of a second into the fade, both screens still have their pre-switch states.
            EngineHost.Step(0.1f);
            Assert.True(map.gameObject.activeSelf);
            Assert.False(main.gameObject.activeSelf);
            EngineHost.Run(1f, 0.05f);
            Assert.True(main.gameObject.activeSelf);
            Assert.False(map.gameObject.activeSelf);
            Assert.Equal(1f, main.alpha);
            // Going back uses up the history entry, so no previous screen remains.
            Assert.Null(NavigationManager.PreviousScreen);
            Assert.Equal("Main:finished", ScreenMessageRecorder.s_log[ScreenMessageRecorder.s_log.Count - 1]);
        }

        [Fact]
        public void ExitConfirmStaysInTheGameOnNoAndQuitsOnYes()
        {
            EngineHost.Reset();
            PopupConfirmExitGame exit = new GameObject("ConfirmExit").AddComponent<PopupConfirmExitGame>();
            exit._target = new GameObject("Navigation").AddComponent<NavigationManager>().gameObject;
            exit._targetYesFunctionName = "ExitGame";
            exit._targetNoFunctionName = "NotExitGame";
            exit.Show();
            // On No the quit flag stays unset. The popup is shown again before Yes is sent.
            exit.SendMessage("OnClickNo");
            Assert.False(EngineHost.QuitRequested);
            exit.Show();
            exit.SendMessage("OnClickYes");
            Assert.True(EngineHost.QuitRequested);
        }

        [Fact]
        public void ArrowKeysMoveTheMenuSelectionToTheNearestButtonThatWay()
        {
            EngineHost.Reset();
            GameObject menu = new GameObject("Menu");
            menu.SetActive(false);
            menu.AddComponent<NavigationGraph>();
            // Buttons sit at (0,0), (2,0), (1,0) and (0,1), named Button plus x and y, e.g. (1,0)
            // gives Button10. The menu stays inactive while they are added, so the graph finds all
            // four when it activates.
            foreach (Vector3 position in new[] { new Vector3(0f, 0f, 0f), new Vector3(2f, 0f, 0f), new Vector3(1f, 0f, 0f), new Vector3(0f, 1f, 0f) })
            {
                GameObject button = new GameObject("Button" + position.x + position.y);
                button.transform.parent = menu.transform;
                button.transform.position = position;
                button.AddComponent<BoxCollider>();
                button.AddComponent<SelectionRecorder>();
            }
            menu.SetActive(true);
            EngineHost.Step(0.02f);

            // Trace from Button00: Right picks the nearer Button10 over Button20, Right again
            // gives Button20, Up leaves Button20 selected, Left gives Button10 then Button00, and
            // Up reaches Button01.
            string[] expected = { "Button10", "Button20", "Button20", "Button10", "Button00", "Button01" };
            KeyCode[] keys = { KeyCode.RightArrow, KeyCode.RightArrow, KeyCode.UpArrow, KeyCode.LeftArrow, KeyCode.LeftArrow, KeyCode.UpArrow };
            for (int i = 0; i < keys.Length; i++)
            {
                EngineHost.Key(keys[i]);
                EngineHost.Step(0.02f);
                Assert.Equal(expected[i], SelectionRecorder.s_selected);
            }
        }
    }
}
