/*
 * Holds Inspector-assigned references to an arrow's position and rotation transforms, its image
 * and two text labels, with no behaviour of its own.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIArrow : MonoBehaviour
{
	[Tooltip("The transform used to set the position of the arrow.")]
	public RectTransform posTransform;

	[Tooltip("The transform used to set the rotation of the arrow.")]
	public RectTransform rotTransform;

	public Image arrowImage;

	public Text levelText;

	public Text nameText;
}
