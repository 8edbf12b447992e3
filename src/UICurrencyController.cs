/*
 * Singleton controller for the currency bar. It disables its store buttons each time it is
 * enabled, and MoveObject shifts a set of objects sideways and back.
 */
using UnityEngine;
using UnityEngine.UI;

public class UICurrencyController : MonoBehaviour
{
    [SerializeField]
    Button[] goToStoreButtons;

    [SerializeField]
    GameObject[] moveObjects;
    /// <summary>
    /// Current shift state; calls with the same value change nothing.
    /// </summary>
    private bool isMove = false;
    /// <summary>
    /// Horizontal offset in local units.
    /// </summary>
    float moveValue = 192f;
    public static UICurrencyController instance;
    void Awake()
    {
        instance = this;
    }
    void OnEnable()
    {
        SetButtonsEnabled(false);
    }
    public void SetButtonsEnabled(bool a_enabled)
    {
        for (int i = 0; i < goToStoreButtons.Length; i++)
        {
            goToStoreButtons[i].enabled = a_enabled;
        }
    }

    public void MoveObject(bool _value)
    {

        // True adds moveValue to x and false subtracts it, so true then false returns objects
        // home, e.g. x 10 goes to 202 and back to 10.
        if (_value != isMove)
        {
            isMove = _value;
            if (_value)
            {
                for (int i = 0; i < moveObjects.Length; i++)
                {
                    moveObjects[i].transform.localPosition = new Vector3(moveObjects[i].transform.localPosition.x + moveValue, moveObjects[i].transform.localPosition.y, moveObjects[i].transform.localPosition.z);
                }
            }
            else
            {
                for (int i = 0; i < moveObjects.Length; i++)
                {
                    moveObjects[i].transform.localPosition = new Vector3(moveObjects[i].transform.localPosition.x - moveValue, moveObjects[i].transform.localPosition.y, moveObjects[i].transform.localPosition.z);
                }
            }
        }
    }
}
