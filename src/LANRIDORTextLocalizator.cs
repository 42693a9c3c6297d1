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

	void Refresh ()
	{
	}
}
