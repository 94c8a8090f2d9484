/*
 * Drives parts of the in-game HUD: a money total with a fading "+amount" box, the numbered wave
 * intro popup, and a three-step reload display. The reload steps are a warning timer, a management
 * circle and a reward. Each Enable hides the step before it, so calling them in that order leaves
 * one step visible at a time, and DisablePowerCircleAndRewardAreaTimer hides all three. The intro
 * popup hides itself through Invoke after a set time. The rescue timer is only handed out through
 * a property.
 */
using UnityEngine;

namespace HUD.InGame
{
    /// <summary>
    /// In-game HUD controls.
    /// </summary>
    public class HUDInGameBFFControl : MonoBehaviour
    {
        #region money box
        // Placed by AnchorCenterViewport; the money boxes appear at its spawn point
        [SerializeField]
        private UIAnchor _moneyBoxAnchor;
        [SerializeField]
        private Transform _moneyBoxSpawnPoint;
        [SerializeField]
        private UILabel _moneyBoxLabel;
        [SerializeField]
        private UILabel _moneyLabel;
        [SerializeField]
        private float _moneyBoxDuration = 1f;
        /// <summary>
        /// Running total on the money label; only AddMoney changes it, starting from 0.
        /// </summary>
        private int _money;

        /// <summary>
        /// Reparents the spawn point under the anchor and sets its local position to the anchor's
        /// custom offset with z at 0, so money boxes then spawn wherever the anchor sits.
        /// </summary>
        public void AdaptSpawnMoneyBoxPosition()
        {
            _moneyBoxSpawnPoint.parent = _moneyBoxAnchor.transform;
            _moneyBoxSpawnPoint.localPosition = new Vector3(_moneyBoxAnchor.customOffset.x, _moneyBoxAnchor.customOffset.y, 0f);
        }
        #endregion

        #region mission (WaveManager)
        [SerializeField]
        private RescueFrameTimer _rescueFrameTimer;

        [SerializeField]
        private GameObject _introPopup;
        [SerializeField]
        private UILabel _introWaveLabel;
        [SerializeField]
        private float _introPopupDuration = 2f;
        /// <summary>
        /// Waves shown so far; the first EnableIntroPopup call labels the popup 1.
        /// </summary>
        private int _waveCount;

        [SerializeField]
        private GameObject _reloadWarnTimer;
        [SerializeField]
        private GameObject _reloadManagementCircle;
        [SerializeField]
        private GameObject _reloadReward;

        public RescueFrameTimer RescueFrameTimer
        {
            get
            {
                return _rescueFrameTimer;
            }
        }

        public void DisablePowerCircleAndRewardAreaTimer()
        {
            _reloadWarnTimer.SetActive(false);
            _reloadManagementCircle.SetActive(false);
            _reloadReward.SetActive(false);
        }

        /// <summary>
        /// Shows the intro popup of the next wave (the one the camera has moved to when no wave is given).
        /// </summary>
        public void EnableIntroPopup()
        {
            _waveCount++;
            ActivateIntroPopup();
        }

        public void EnableIntroPopup(Wave wave)
        {
            EnableIntroPopup();
        }

        // Shows the intro popup again without counting a new wave
        public void ActivateIntroPopup()
        {
            _introWaveLabel.text = _waveCount.ToString();
            _introPopup.SetActive(true);
            // Cancelling first restarts the hide timer, so with a 2 s duration a popup shown again
            // at 1.5 s hides at 3.5 s, not at 2 s.
            CancelInvoke("HideIntroPopup");
            Invoke("HideIntroPopup", _introPopupDuration);
        }

        void HideIntroPopup()
        {
            _introPopup.SetActive(false);
        }

        public void EnableReloadWarnTimer()
        {
            _reloadWarnTimer.SetActive(true);
        }

        public void EnableReloadManagementCircle()
        {
            _reloadWarnTimer.SetActive(false);
            _reloadManagementCircle.SetActive(true);
        }

        public void EnableReloadReward()
        {
            _reloadManagementCircle.SetActive(false);
            _reloadReward.SetActive(true);
        }

        public void AddMoney(int amount)
        {
            _money += amount;
            _moneyLabel.text = _money.ToString();
            _moneyBoxLabel.text = "+" + amount;
            _moneyBoxLabel.transform.position = _moneyBoxSpawnPoint.position;
            _moneyBoxLabel.alpha = 1f;
            _moneyBoxLabel.gameObject.SetActive(true);
            // The box is reset to full alpha, placed at the spawn point, then faded to 0 over
            // _moneyBoxDuration; nothing here deactivates it afterwards.
            TweenAlpha.Begin(_moneyBoxLabel.gameObject, _moneyBoxDuration, 0f);
        }
        #endregion
    }
}
