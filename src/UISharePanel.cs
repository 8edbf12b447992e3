/*
 * On enable, clones the image prefab showing the current screenshot at native size under m_parent;
 * the clone is destroyed on disable.
 */
using UnityEngine;
using UnityEngine.UI;

public class UISharePanel : MonoBehaviour
{
    public Image imagePrefab;
    public GameObject m_parent;
    GameObject tempObj;
    // Use this for initialization
    void OnEnable()
    {
        imagePrefab.sprite = Screenshot.Instance.getSprite();
        imagePrefab.SetNativeSize();
        tempObj = Instantiate(imagePrefab.gameObject);
        tempObj.transform.SetParent(m_parent.transform, false);
    }
    void OnDisable()
    {
        Destroy(tempObj);
    }

}
