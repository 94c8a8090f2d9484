/*
 * Counts down from the seconds given to InitTimer while the frame is active, showing whole seconds
 * rounded up. It stops at 0 and stays shown until Hide.
 */
using UnityEngine;

namespace HUD.InGame
{
    /// <summary>
    /// HUD frame showing the countdown before the rescue team arrives.
    /// </summary>
    public class RescueFrameTimer : MonoBehaviour
    {
        [SerializeField]
        private UILabel _timerLabel;
        private float _timeLeft;
        private TextCounter.TimeFormatter _formatter = new TextCounter.TimeFormatter();

        public void InitTimer(int seconds)
        {
            _timeLeft = seconds;
            gameObject.SetActive(true);
            Refresh();
        }

        public void Hide()
        {
            gameObject.SetActive(false);
        }

        void Update()
        {
            _timeLeft = Mathf.Max(0f, _timeLeft - Time.deltaTime);
            Refresh();
        }

        void Refresh()
        {
            // Rounding up keeps 0.2 s left displayed as 1 until the time reaches exactly 0.
            _timerLabel.text = _formatter.Format(Mathf.CeilToInt(_timeLeft));
        }
    }
}
