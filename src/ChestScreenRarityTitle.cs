/*
 * Each rarity title object stores itself in the static field for its serialized chest type during
 * Awake and then hides itself, so other code can later reach and show the title for a given
 * rarity.
 */
using UnityEngine;

public class ChestScreenRarityTitle : MonoBehaviour
{
	[SerializeField] ChestTypes type;

	static public GameObject commonInstance;

	static public GameObject rareInstance;

	static public GameObject epicInstance;

	static public GameObject legendaryInstance;

	void Awake()
	{
		switch (type)
		{
			case ChestTypes.Common:
				commonInstance = gameObject;

				break;

			case ChestTypes.Rare:
				rareInstance = gameObject;

				break;

			case ChestTypes.Epic:
				epicInstance = gameObject;

				break;

			case ChestTypes.Legendary:
				legendaryInstance = gameObject;

				break;

			default:
				// Any chest type other than the four handled values stops setup with an exception,
				// so the object is never left unregistered without notice.
				throw new UnityException("Unhandled chest type in ChestScreenRarityTitle.cs!");
		}

		gameObject.SetActive(false);
	}
}
