/*
 * Loads a key-to-text table for the saved language from a JSON file in streaming assets and
 * answers lookups from it. Awake stores a default language on first run and starts the load as a
 * coroutine, so the table fills in later and callers should check GetIsReady before reading.
 * Registered UI elements are refreshed together through LoadLocalizationUIs.
 */
#define ACTIVE_DEBUG

using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;

public class LocalizationManager : MonoBehaviour {

	public static LocalizationManager instance;

	private Dictionary<string, string> localizedText;
	
	private bool isReady = false;

	private string missingTextString = "Localized text not found";


	private List<ILocalizationUI> localizationUIs = new List<ILocalizationUI>();

	private void Awake()
	{
		if (instance == null)
			instance = this;
		else if (instance != this)
			Destroy(gameObject);
		
		DontDestroyOnLoad(gameObject);
		
		// A stored 0 means no language has been chosen; a Japanese system language is saved as
		// Japanese, and every other language is saved as Korean.
		if(SecurityPlayerPrefs.GetInt(SecurityPlayerPrefs.Keys.INT_LANGUAGE,0) == 0)
		{
			SystemLanguage language = Application.systemLanguage;
			if (language == SystemLanguage.Japanese)
				SecurityPlayerPrefs.SetInt(SecurityPlayerPrefs.Keys.INT_LANGUAGE,(int)SystemLanguage.Japanese);
			else
				SecurityPlayerPrefs.SetInt(SecurityPlayerPrefs.Keys.INT_LANGUAGE,(int)SystemLanguage.Korean);
			
		}

		LoadLocalizedFile();
	}

	public void LoadLocalizedFile()
	{
		isReady = false;
		// Only Japanese selects jp.json; any other stored value, including Korean, loads ko.json.
		if(SecurityPlayerPrefs.GetInt(SecurityPlayerPrefs.Keys.INT_LANGUAGE, 0) == (int)SystemLanguage.Japanese)
			StartCoroutine(LoadLocalizedText("jp.json"));
		else
			StartCoroutine(LoadLocalizedText("ko.json"));
	}

	IEnumerator LoadLocalizedText(string fileName)
	{
		localizedText = new Dictionary<string, string>();
		string filePath = System.IO.Path.Combine(Application.streamingAssetsPath, fileName);
		string dataAsJson;
		// Paths with a URL scheme, as on Android where streaming assets sit inside the package,
		// cannot be read with File and go through a web request.
		if ( filePath.Contains("://") )
		{
			UnityWebRequest www = UnityWebRequest.Get(filePath);  
			yield return www.SendWebRequest();
			dataAsJson = www.downloadHandler.text;
			www.Dispose();
		}
		else
		{
			dataAsJson = System.IO.File.ReadAllText(filePath);
		}

		LocalizationData loadedData = JsonUtility.FromJson<LocalizationData>(dataAsJson);

		// Add throws on a duplicate key; catching it keeps the first value and logs the repeat
		// instead of aborting the load.
		for(int i =0; i <loadedData.items.Length;i++)
		{
			try
			{
				localizedText.Add(loadedData.items[i].key, loadedData.items[i].value);
			}
			catch(System.ArgumentException)
			{		DebugX.Log("Same Key : "+ loadedData.items[i].key);
			}
		}

DebugX.Log("Data loaded, dictionary contains: " + localizedText.Count + " entries");

		isReady = true;
	}

	public void LoadLocalizationUIs()
	{
		for(int i=0;i<localizationUIs.Count;i++)
		{
			localizationUIs[i].InitLocalizedText();
		}
	}

	public string GetLocalizedValue(string key)
	{
		string result = missingTextString;
		if(localizedText.ContainsKey(key))
			result = localizedText[key];
		return result;
	}

	public bool GetIsReady()
	{
		return isReady;
	}

	public void addLocalizationUI(ILocalizationUI localizationUI)
	{
		localizationUIs.Add(localizationUI);
	}
}
