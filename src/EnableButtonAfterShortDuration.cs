/*
 * Makes the attached button non-interactable every time the object is enabled. The EnableButton
 * coroutine makes it interactable again after waitDuration seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Button))]
public class EnableButtonAfterShortDuration : MonoBehaviour
{
    private Button button = null;
    [SerializeField] private float waitDuration;

    //cache this (rather than creating a new WaitForSeconds repeatedly) to save memory allocations
    private WaitForSeconds waitDelay = null;

    void OnEnable()
    {
        if (!button)
            button = GetComponent<Button>();

        button.interactable = false;
    }

    IEnumerator EnableButton()
    {
        // The wait is built only once, so changes to waitDuration after the first run have no
        // effect.
        if (waitDelay == null)
        {
            waitDelay = new WaitForSeconds(waitDuration);
        }
        yield return waitDelay;

        button.interactable = true;
    }
}
