/*
 * Implements the banner interface as a class that only it can instantiate; both show and hide have
 * empty bodies.
 */
using System;
using UnityEngine;

namespace Valbezo
{
    public class AdMobiOS : IAdsBannerProvider
    {
        #region Variables

        /// <summary>
        /// A static int-and-string callback field.
        /// </summary>
        static System.Action<int, string> _curCallback = null;
        static AdMobiOS _instance = null;

        #endregion

        #region Constructor

        /// <summary>
        /// The constructor is private, so only this class can create the object.
        /// </summary>
        AdMobiOS()
        {
        }

        #endregion

        #region Ads call

        #region Banner methods
        public void ShowBanner(string sLocation)
        {
        }

        public void HideBanner()
        {
        }

        #endregion

        #endregion
    }
}
