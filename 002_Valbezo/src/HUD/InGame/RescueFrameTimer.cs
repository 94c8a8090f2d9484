using System;
using UnityEngine;

namespace HUD.InGame
{
    /// <summary>
    /// HUD frame showing the countdown before the rescue team arrives.
    /// </summary>
    public class RescueFrameTimer : MonoBehaviour
    {
        public void InitTimer(int seconds)
        {
            throw new NotImplementedException();
        }

        public void Hide()
        {
            gameObject.SetActive(false);
        }
    }
}
