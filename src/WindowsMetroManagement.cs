#define _UsePublisher_
using System.Collections.Generic;
using Valbezo;
using Valbezo.Debug;
using UnityEngine;

#if UNITY_WP8

public class WindowsMetroManagement : MonoBehaviour {

    private Camera              _cam;           // Camera that displays 3d items

    private Camera              _PauseCamera;
    private bool                _bDisplayPauseMenu = false;

	private List<Camera> _CamList;				// List of cameras

	[SerializeField]
	private Texture2D			_LogoText;
    [SerializeField]
    private GUIStyle            _PauseTextStyle;
}

#endif
