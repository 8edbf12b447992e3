/*
 * Hides itself at Start unless KTPlay is enabled and Yodo1OnlineManager.KTPlaySwitch is on; its
 * handlers open KTPlay or just log an error.
 */
using UnityEngine;

public class ButtonKTPlay : MonoBehaviour 
{ 
    void Start()
    {
        gameObject.SetActive(KTPlay.IsEnabled() && Yodo1OnlineManager.KTPlaySwitch);
    }

    public void ShowKTPlay() 
    {
        KTPlay.Show();
    }

    public void KTSupport()
    {
        Debug.LogError("KT 已删除");
    }

}
