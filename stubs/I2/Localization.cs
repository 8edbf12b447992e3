// Stand-in for I2 Localization: there are no translation tables, so a term is shown as its key.
using UnityEngine;
using UnityEngine.UI;

namespace I2.Loc
{
    public class Localize : MonoBehaviour
    {
        public string Term { get; private set; }

        public void SetTerm(string primary)
        {
            Term = primary;
            Text text = GetComponent<Text>();
            if (text != null) text.text = primary;
        }
    }

    public static class LocalizationManager
    {
        public static string CurrentLanguage { get; set; } = "English";
        public static string GetTranslation(string term) => term;
    }
}
