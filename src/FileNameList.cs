/*
 * A ScriptableObject asset that holds a serialized list of file names and has no behaviour of its
 * own.
 */
using UnityEngine;
using System.Collections.Generic;

public class FileNameList : ScriptableObject
{
	public List<string> fileNameList;
}
