/*
 * On Awake, copies the last text passed to SetText into this object's Text component, so SetText
 * must run before the object wakes.
 */
using UnityEngine;

using UnityEngine.UI;

public class PopulateTextFromFile : MonoBehaviour
{
	[SerializeField] TextAsset textFile;
	
	void Awake()
	{
		Text text = GetComponent<Text>();
		if (text == null) throw new UnityException("Could not find Text component on '" + gameObject.name + "'");

		text.text = TitleDatatext;
	}

	static string TitleDatatext;
	/// <param name="_data"> 传入的新信息 </param>
	public static void SetText(string _data)
	{
		TitleDatatext = _data;
	}

}
