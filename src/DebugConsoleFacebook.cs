using UnityEngine;
using System.Collections;
 
#if !UNITY_WEBPLAYER
using Facebook;
#endif
 
using System.Collections.Generic;
using System;

using Valbezo;
using HUD;
 
public class DebugConsoleFacebook : MonoBehaviour {
    public static string screenshotFilename = null;

 
#if !UNITY_WEBPLAYER
    readonly string[] _likes = {"SamplePageOne", "ValbezoGame", "SamplePageTwo"};

    void completionHandler(string error, object result)
    {
        IDictionary<string, object> dict = result as IDictionary<string, object>;
        if (dict == null) {
            debug.Log("Completion handler failed to get a non empty dictionary");
            return;
        }
        debug.Log(MiniJSON.Json.Serialize(dict));
    }

    public void FacebookInit(object[] args)
    {
        FacebookSocial.startInstance();
        FacebookSocial.setInitCompleteDeleg(s => {
            debug.Log("Facebook is initialized");
        });
    }

    public void FacebookSession(object[] args)
    {
        FacebookSocial.Login(success =>
        {
            if (success)
            {
                foreach (var page in _likes)
                {
                    FacebookSocial.LikePage(page);
                }
            }
        });
    }

	public void FacebookGraphRequest(object[] args)
	{
        FacebookSocial.GraphRequest("/me", completionHandler);
	}
 
	public void FacebookWebDialogFeed(object[] args)
    {
		DebugConsoleFacebookHandler.WebDialogFeed("My first score in Galaxy On Fire 3", Application.identifier, @"I got a 50000 score in Galaxy On Fire 3");
    }
 
	public void FacebookWebDialogAppRequest(object[] args)
	{
        DebugConsoleFacebookHandler.WebDialogAppRequest("Beat my high score I got 50000 score", Application.identifier, "your friend challenged you with his 50000 score.");
	}

    #region unused

    private IEnumerator ScreenshotCoroutine()
    {
        yield return new WaitForEndOfFrame();
        var width = 720;
        var height = Screen.height * width / Screen.width;
        var image = ScreenUtil.TakeScreenshot(width, height, ScreenUtil.ERescalingMethod.BILINEAR, null, delegate(System.Byte[] vals)
        {
            debug.Log("screenshot taken " + (vals != null));
        }, null);
    }

    #endregion
#endif

}
