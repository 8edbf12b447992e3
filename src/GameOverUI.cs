/*
 * Singleton that shows the game-over message; a second instance throws in Awake, and Show replaces
 * the main text.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameOverUI : MonoBehaviour
{

	public static GameOverUI instance;

	[SerializeField] private Text mainText;

	private void Awake()
	{
		if (instance != null)
		{
			throw new UnityException("Singleton instance already set, can't create multiple instances");
		}
		else
		{
			instance = this;
		}
	}

	public void Show(string a_text)
	{
		mainText.text = a_text;
	}
}
