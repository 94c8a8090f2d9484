using System;
using UnityEngine;

namespace HUD.InGame
{
    /// <summary>
    /// In-game HUD controls.
    /// </summary>
    public class HUDInGameBFFControl : MonoBehaviour
    {
        public void AdaptSpawnMoneyBoxPosition()
        {
            throw new NotImplementedException();
        }

        #region mission (WaveManager)
        [SerializeField]
        private RescueFrameTimer _rescueFrameTimer;

        public RescueFrameTimer RescueFrameTimer
        {
            get
            {
                return _rescueFrameTimer;
            }
        }

        public void DisablePowerCircleAndRewardAreaTimer()
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Shows the intro popup of the next wave (the one the camera has moved to when no wave is given).
        /// </summary>
        public void EnableIntroPopup()
        {
            throw new NotImplementedException();
        }

        public void EnableIntroPopup(Wave wave)
        {
            throw new NotImplementedException();
        }

        public void ActivateIntroPopup()
        {
            throw new NotImplementedException();
        }

        public void EnableReloadWarnTimer()
        {
            throw new NotImplementedException();
        }

        public void EnableReloadManagementCircle()
        {
            throw new NotImplementedException();
        }

        public void EnableReloadReward()
        {
            throw new NotImplementedException();
        }

        public void AddMoney(int amount)
        {
            throw new NotImplementedException();
        }
        #endregion
    }
}
