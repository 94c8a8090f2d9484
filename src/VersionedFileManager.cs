/*
 * Keeps a server-hosted data file cached locally by version. It stores the server URL, the save
 * and version file names, a local folder and the date of the next allowed download. It reports
 * through two caller-supplied callbacks: one takes the file's text and returns a bool, the other
 * takes nothing and returns a bool. Download results arrive as WWW objects, in separate callbacks
 * for the version file and the data file.
 */
using UnityEngine;
using System;
using System.IO;

using Valbezo.Utils;

public class VersionedFileManager
{
	//************************
	//******constructor
	//***********************
	public VersionedFileManager(Func<string,bool> callbackIsOk,Func<bool> callbackDownloaded,string serverUrl,string fileNameIdentifier,string typeName){
		_callbackIsOk = callbackIsOk;
		_callbackDownloaded = callbackDownloaded;
		_serverUrl = serverUrl;
		_fileNameIdentifier = fileNameIdentifier;
		_saveFileName = fileNameIdentifier + "." + typeName;
		_versionFileName = fileNameIdentifier + ".version";
		_rootXmlResourcePath = fileNameIdentifier;
		_localFolder = Application.persistentDataPath;
	}

	const double kHoursBetweenDownloads = 12;
	string _serverVersion;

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
	
	//a negative server version means: always download, never keep the file (test datas)
	public void RefreshFileAndCheckForDownload(){
		string localFile = Path.Combine(_localFolder, _saveFileName);
		if (_xmlDatas == null)
		{
			if (File.Exists(localFile))
			{
				_xmlDatas = File.ReadAllText(localFile);
			}
			else
			{
				TextAsset bundled = Resources.Load(_rootXmlResourcePath) as TextAsset;
				_xmlDatas = bundled != null ? bundled.text : null;
			}
		}
		if (_xmlDatas != null)
		{
			_callbackIsOk(_xmlDatas);
		}
		if (DateTime.Now >= _nextDownloadDate)
		{
			DownloadVersion();
		}
	}
	
	void DownloadVersionCallback(WWW downloadedVersion){
		int serverVersion;
		if (downloadedVersion.error != null || !int.TryParse(downloadedVersion.text.Trim(), out serverVersion))
		{
			Debug.LogWarning("VersionedFileManager: no version for " + _fileNameIdentifier + " " + downloadedVersion.error);
			return;
		}
		_isVersionNegative = serverVersion < 0;
		string localVersionFile = Path.Combine(_localFolder, _versionFileName);
		_serverVersion = serverVersion.ToString();
		if (_isVersionNegative || !File.Exists(localVersionFile) || File.ReadAllText(localVersionFile) != _serverVersion)
		{
			new DistantDownloader(DownloadFileCallback).Download(_serverUrl + _saveFileName);
		}
		else
		{
			_nextDownloadDate = DateTime.Now.AddHours(kHoursBetweenDownloads);
		}
	}
	
	void DownloadFileCallback(WWW downloadedFile){
		if (downloadedFile.error != null || !_callbackIsOk(downloadedFile.text))
		{
			Debug.LogWarning("VersionedFileManager: " + _saveFileName + " refused " + downloadedFile.error);
			return;
		}
		_xmlDatas = downloadedFile.text;
		if (!_isVersionNegative)
		{
			WriteInFile(_xmlDatas, Path.Combine(_localFolder, _saveFileName));
			WriteInFile(_serverVersion, Path.Combine(_localFolder, _versionFileName));
			_nextDownloadDate = DateTime.Now.AddHours(kHoursBetweenDownloads);
		}
		_callbackDownloaded();
	}
	
	void DownloadVersion ()
	{
		new DistantDownloader(DownloadVersionCallback).Download(_serverUrl + _versionFileName);
	}
	
	void WriteInFile(string dataToSave,string filePath){
		File.WriteAllText(filePath, dataToSave);
	}
}
