/*
 * Receives callbacks that native code sends by object name to this singleton component:
 * push-notification payloads and A/B test results. HandleNotification turns a push payload into a
 * target panel held in the static jumpID. It opens that panel at once when the main menu is
 * showing, and otherwise leaves it pending. AbTestCallBackResult sets the static
 * isGameTotalTime_ABTest flag from the "battle-duration-key" entry. The single surviving instance
 * persists across scene loads.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Yodo1JSON;

public class TTSDK : MonoBehaviour
{
	/// <summary>
	/// Set by AbTestCallBackResult; stays false until a result containing the battle-duration key
	/// arrives.
	/// </summary>
	public static bool isGameTotalTime_ABTest = false;

	private string _sdkGameObjectName;

	/// <summary>
	/// Method names that native code targets with messages; they must match the public methods
	/// below.
	/// </summary>
	public const string ABTestMethodName = "AbTestCallBackResult";

	public const string PushMethodName = "HandlePushCallBackResult";

	private const string GameTime_FFA_Key = "battle-duration-key";

	private static TTSDK sharedInstance;

	/// <summary>
	/// Panel waiting to be opened from a push; PanelID.EOR means nothing is pending.
	/// </summary>
	public static PanelID jumpID = PanelID.EOR;

	public static TTSDK SharedInstance
	{
		get
		{
			if (!sharedInstance)
			{
				// Found lazily in the scene and cached; gives null while no TTSDK exists.
				sharedInstance = (TTSDK)UnityEngine.Object.FindObjectOfType(typeof(TTSDK));
			}
			return sharedInstance;
		}
	}

	public string sdkGameObjectName
	{
		get
		{
			_sdkGameObjectName = SharedInstance.gameObject.name;
			return _sdkGameObjectName;
		}
	}

	private void Awake()
	{
		// The first instance found becomes the shared one and survives scene loads; any later copy
		// destroys itself, so only one receiver exists.
		if (base.gameObject == SharedInstance.gameObject)
		{
			UnityEngine.Object.DontDestroyOnLoad(base.gameObject);
		}
		else
		{
			UnityEngine.Object.Destroy(base.gameObject);
		}
	}

	public void OnDestroy()
	{
		bool flag = base.gameObject == SharedInstance.gameObject;
	}

	public void HandlePushCallBackResult(string result)
	{
		if (!string.IsNullOrEmpty(result))
		{
			HandleNotification(result);
		}
	}

	public static void HandleNotification(string result)
	{
		Dictionary<string, object> dictionary = (Dictionary<string, object>)JSONObject.Deserialize(result);
		// The payload must be a JSON object holding "extra_str"; anything else only reaches the
		// log line below.
		if (dictionary != null && dictionary.ContainsKey("extra_str"))
		{
			if (dictionary["extra_str"] is Dictionary<string, object>)
			{
				Dictionary<string, object> extra = (Dictionary<string, object>)dictionary["extra_str"];
				if (extra != null)
				{
					HandleDicFromJson(extra);
				}
			}
			// Fallback when extra_str is not a JSON object (for example a string), so the
			// structured lookup did not set jumpID; the raw text is scanned instead.
			if (jumpID == PanelID.EOR)
			{
				AnalyticMsg(result);
			}
			// Opens the panel only if the main menu is up and then resets jumpID to EOR; otherwise
			// jumpID stays set for later use.
			if (jumpID != PanelID.EOR && MenuManager.instance && PanelManager.Instance.IsScreenEnabled(PanelID.MainMenu))
			{
				PanelManager.Instance.EnableScreen(jumpID);
				jumpID = PanelID.EOR;
			}
		}
		DebugConsole.LogWarning("jumpID:" + jumpID.ToString() + "   msg:" + result);
	}

	private static void HandleDicFromJson(Dictionary<string, object> extra)
	{
		// Keys are checked in this order, so a payload with both the timereward and mysterious
		// keys picks TimeReward. If none match, jumpID keeps its previous value.
		if (extra.ContainsKey("push_timereward_page"))
		{
			jumpID = PanelID.TimeReward;
		}
		else if (extra.ContainsKey("push_mysterious_page"))
		{
			jumpID = PanelID.MysteriousGiftPanel;
		}
		else if (extra.ContainsKey("push_dr_"))
		{
			jumpID = PanelID.DailyRward;
		}
	}

	private static void AnalyticMsg(string msg)
	{
		// Strips quotes, braces and backslashes, lowercases the text and splits it on commas; only
		// the first segment mentioning extra_str is split on colons and searched. E.g.
		// {"extra_str":"{\"push_dr_\":1}"} becomes extra_str:push_dr_:1, and its push_dr_ field
		// sets DailyRward. Unlike the dictionary path, later matches overwrite earlier ones.
		msg = msg.Replace("\"", "");
		msg = msg.Replace("{", "");
		msg = msg.Replace("\\", "");
		msg = msg.Replace("}", "");
		string[] segments = msg.ToLower().Split(',');
		for (int i = 0; i < segments.Length; i++)
		{
			if (segments[i].Contains("extra_str"))
			{
				string[] fields = segments[i].Split(':');
				for (int j = 0; j < fields.Length; j++)
				{
					if (fields[j].Contains("push_timereward_page"))
					{
						jumpID = PanelID.TimeReward;
					}
					else if (fields[j].Contains("push_mysterious_page"))
					{
						jumpID = PanelID.MysteriousGiftPanel;
					}
					else if (fields[j].Contains("push_dr_"))
					{
						jumpID = PanelID.DailyRward;
					}
				}
				break;
			}
		}
	}

	public void AbTestCallBackResult(string result)
	{
		Dictionary<string, object> dictionary = (Dictionary<string, object>)JSONObject.Deserialize(result);
		// Only the battle-duration key is read; other keys are ignored, and each new result
		// overwrites the flag.
		foreach (KeyValuePair<string, object> item in dictionary)
		{
			string key = item.Key;
			if (key == "battle-duration-key")
			{
				isGameTotalTime_ABTest = IsTest(item.Value);
			}
		}
	}

	private int ABTryParse(string value, int defaultVal)
	{
		int result = defaultVal;
		int.TryParse(value, out result);
		return result;
	}

	private bool IsTest(object val)
	{
		// Case-insensitive test for the letter b anywhere in the value's text: "B" or "groupb"
		// give true, "a" gives false.
		return val.ToString().ToLower().Contains("b");
	}
}
