using UnityEngine;

/// <summary>
/// Shows one of two objects to stand for the toggle state: the circle when off and the mark when
/// on.
/// </summary>
public class ToggleCustom : MonoBehaviour
{
    [SerializeField] GameObject circle;
    [SerializeField] GameObject mark;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// The two objects are always set to opposite states, so exactly one of them is visible. Both
    /// must be assigned in the inspector.
    /// </summary>
    public void OnToggle(bool on)
    {
        circle.SetActive(!on);
        mark.SetActive(on);
    }
}
