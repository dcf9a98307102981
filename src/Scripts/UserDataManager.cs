/*
 * Stores one byte file named by itsFileName in Application.persistentDataPath. Reading returns the
 * whole file, and writing creates the folder first and replaces any earlier content.
 */
using UnityEngine;
using System.IO;

public class UserDataManager : MonoBehaviour
{
	public string itsFileName;

	string FilePath()
	{
		return Path.Combine(Application.persistentDataPath, itsFileName);
	}

	//ファイルが無ければ null
	public byte[] ReadBytes()
	{
		if (!File.Exists(FilePath()))
			return null;
		return File.ReadAllBytes(FilePath());
	}

	public void WriteBytes(byte[] theData)
	{
		Directory.CreateDirectory(Application.persistentDataPath);
		File.WriteAllBytes(FilePath(), theData);
	}
}
