/*
 * Shows the death count as plain text. It starts at "0", and UpdateDeathCount replaces it.
 */
using UnityEngine;
using UnityEngine.UI;


[RequireComponent(typeof(Text))]
public class DeathCountUI : MonoBehaviour
{
    Text text;

    public static DeathCountUI instance;


    void Awake()
    {
        instance = this;
        text = GetComponent<Text>();
        text.text = "0";
    }

    public void UpdateDeathCount(int a_newDeaths)
    {
        text.text = a_newDeaths.ToString();
    }
}
