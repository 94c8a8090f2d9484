/*
 * Fills the label with the localised rank name on enable, shows the share button only when logged
 * in to Facebook, and shares a promotion message.
 */
using UnityEngine;

public class SharePromotionBFF : MonoBehaviour
{
    [SerializeField]
    private string _rankKeyLoc;

    private void OnEnable()
    {
        GetComponentInChildren<UILabel>(true).text = Localization.Get(_rankKeyLoc);
        GetComponentInChildren<UIButton>(true).gameObject.SetActive(FB.IsLoggedIn);
    }

    private void OnShareClick()
    {
        // The rank's localised name fills the first placeholder of the T_SHARE_PROMOTION text.
        FacebookSocial.Share(string.Format(Localization.Get("T_SHARE_PROMOTION"), Localization.Get(_rankKeyLoc)));
    }
}
