using UnityEngine;
using UnityEngine.UI;

public class LANRIDORTextLocalizator : MonoBehaviour 
{
	/// <summary>
	/// Setting the key runs Refresh. Assigning the serialized field directly does not.
	/// </summary>
	public string TextKey
	{
		get
		{
			return textKey;
		}
		set
		{
			textKey = value;
			Refresh ();
		}
	}

	[SerializeField]
	private string textKey;

	private Text text;

	[System.Serializable]
	public class Row
	{
		public string key;
		public string text;
	}

	/// <summary>
	/// Shows the key's text from the Localization sheet of the saved language, EN by default. An
	/// unknown key leaves the text as it was.
	/// </summary>
	void Refresh ()
	{
		if (text == null)
			text = GetComponent<Text> ();

		Languages language = (Languages)PlayerPrefs.GetInt ("language", (int)Languages.EN);
		Row[] rows = LANRIDORCloud.ReadSheet<Row> ("Localization", language.ToString ());
		if (rows == null)
			return;

		foreach (Row row in rows)
		{
			if (row.key == textKey)
				text.text = row.text;
		}
	}
}
