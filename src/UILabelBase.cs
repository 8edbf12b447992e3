/*
 * Finds the Text component on the same object in Awake and throws if there is none. Subclasses
 * that override Awake must call this version first.
 */
using UnityEngine;
using UnityEngine.UI;

public class UILabelBase : MonoBehaviour
{
    protected Text labelText;

    protected virtual void Awake()
    {
        labelText = GetComponent<Text>();

        if (labelText == null)
        {
            throw new UnityException("Could not find Text component attached to '" + gameObject.name + "'");
        }
    }
}
