using UnityEngine;
using System.Collections.Generic;
using System.IO;
using LitJson;

/// <summary>
/// Reads and writes the save files and the save directory (Constants.SAVEDIR, the slot keys such as
/// "save0Load" with their save strings) under persistentDataPath + Constants.PATH_SAVE_DATA_NEW.
/// </summary>
public class JsonFileController : MonoBehaviour {
	private string getPath(string aFileName) {
		string aFolder = Application.persistentDataPath + Constants.PATH_SAVE_DATA_NEW;
		Directory.CreateDirectory(aFolder);
		return aFolder + aFileName;
	}

	public void saveContent(string aFileName, string aContent) {
		File.WriteAllText(getPath(aFileName), aContent);
		CommonAPI.debug("saveContent: " + aFileName);
	}

	public string readContent(string aFileName) {
		string aPath = getPath(aFileName);
		if(!File.Exists(aPath)) {
			return string.Empty;
		}
		return File.ReadAllText(aPath);
	}

	public Dictionary<string, string> loadSaveFileDir(GameV3 aGame) {
		string aContent = readContent(Constants.SAVEDIR);
		if(aContent.Length == 0) {
			return new Dictionary<string, string>();
		}
		return JsonMapper.ToObject<Dictionary<string, string>>(aContent);
	}

	public void saveSaveFileDir(Dictionary<string, string> aSaveFileDir) {
		saveContent(Constants.SAVEDIR, JsonMapper.ToJson(aSaveFileDir));
	}
}
