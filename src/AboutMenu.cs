/*
 * About screen handlers: each link button looks up a localized address through Localiser.Instance.Localize
 * and opens it with Application.OpenURL inside the callback, and onSwitchMiddle passes the
 * screen's path to Valbezo.Analytics.Instance.SendView.
 */
using UnityEngine;

public class AboutMenu : MonoBehaviour {
	
	void	OnSupportAMAClick()
	{
        // On Android the support address comes from the URL_SCREEN localization key; other
        // platforms open a fixed address.
        if(Application.platform == RuntimePlatform.Android)
        {
    		Localiser.Instance.Localize("URL_SCREEN", (key, value) =>
    		{
    			Application.OpenURL(value);
    		});
        }
        else
        {
            Application.OpenURL("http://support.example/help");
        }
	}
	
	void onSwitchMiddle() 
	{
		Valbezo.Analytics.Instance.SendView("extra/aboutMenu");
	}
	
	private void	OnEulaClick()
	{
		Localiser.Instance.Localize("EULA_URL", (key, value) => Application.OpenURL(value));
	}
	
	private void	OnPrivacyPolicyClick()
	{
		Localiser.Instance.Localize("PRIVACY_POLICY_URL", (key, value) => Application.OpenURL(value));
	}
	
	private void	OnTosClick()
	{
		Localiser.Instance.Localize("TOS_URL", (key, value) => Application.OpenURL(value));
	}
}
