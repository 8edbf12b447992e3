using I2.Loc;
using UnityEngine.UI;

/// <summary>
/// Localisation helpers over I2: terms are looked up in the current language.
/// </summary>
public static class GUIUtils
{
	/// <summary>
	/// With arguments, the translation is used as a format string, e.g. "x{0}" with 3 gives "x3".
	/// </summary>
	public static string GetTermTranslation(string _term, params object[] _args)
	{
		string translation = LocalizationManager.GetTranslation(_term);
		return _args.Length > 0 ? string.Format(translation, _args) : translation;
	}

	/// <summary>
	/// Shows the term's translation in the text. A Localize component on the text is pointed at
	/// the same term, so it does not put its old term back.
	/// </summary>
	public static void SetTerm(Text _text, string _term)
	{
		Localize localize = _text.GetComponent<Localize>();
		if (localize)
		{
			localize.SetTerm(_term);
		}
		_text.text = GetTermTranslation(_term);
	}
}
