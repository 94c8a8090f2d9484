/*
 * Keeps a server-hosted data file cached locally by version. It stores the server URL, the save
 * and version file names, a local folder and the date of the next allowed download. It reports
 * through two caller-supplied callbacks: one takes the file's text and returns a bool, the other
 * takes nothing and returns a bool. Download results arrive as WWW objects, in separate callbacks
 * for the version file and the data file.
 */
using UnityEngine;
using System;

using Valbezo.Utils;

public class VersionedFileManager
{
	//************************
	//******constructor
	//***********************
	public VersionedFileManager(Func<string,bool> callbackIsOk,Func<bool> callbackDownloaded,string serverUrl,string fileNameIdentifier,string typeName){
	}

	string _serverUrl;//mandatory

	string _saveFileName;//mandatory
	string _versionFileName;//mandatory

	string _rootXmlResourcePath;//mandatory

	string _xmlDatas;//debug datas
	string _fileNameIdentifier;
	string _envValueName;
	string _localFolder;//mandatory
	DateTime _nextDownloadDate;
	GameObject _coroutineDownloaderGameObject;
	bool _isVersionNegative;

	Func<string,bool> _callbackIsOk;
	Func<bool> _callbackDownloaded;
	
	public void RefreshFileAndCheckForDownload(){
	}
	
	void DownloadVersionCallback(WWW downloadedVersion){
	}
	
	void DownloadFileCallback(WWW downloadedFile){
	}
	
	void DownloadVersion ()
	{
	}
	
	void WriteInFile(string dataToSave,string filePath){
	}
}
