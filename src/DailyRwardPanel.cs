/*
 * Builds the daily reward list. Start instantiates one DailyRewardBlock per rewardInfos entry
 * under parent and calls Init with its index. Awake publishes the instance statically so the
 * blocks can reach the shared popup, its text and its preview parent. closeClick hides the panel
 * and shows the menu's daily tips.
 */
using UnityEngine;
using UnityEngine.UI;
using dalratra;


/// <summary>
/// 每日免费奖励
/// </summary>
public class DailyRwardPanel : MonoBehaviour
{
    [SerializeField] GameObject DailyRwardBlock;
    [SerializeField] GameObject parent;
    int startPos = -460;
    [SerializeField] public GameObject DailyRward;
    [SerializeField] public GameObject showRward;
    [SerializeField] public Text showRwardTxt;
    [SerializeField] public Transform Blobparent;
    /// <summary>
    /// Set in Awake, which runs before Start, so the blocks created in Start can already use it.
    /// </summary>
    public static DailyRwardPanel instance;
    private void Awake()
    { 
        instance = this;
    }
    void Start()
    {

        int nb = 0;
        for (int i = 0; i < Singleton<DailyReward>.Instance.rewardInfos.Count; i++)
        {
            GameObject go = Instantiate(DailyRwardBlock);
            go.transform.SetParent(parent.transform);
            // SetParent keeps the world position by default, so local position and scale are reset
            // right after it.
            go.transform.localPosition = new Vector3(0, 0, 0);
            go.transform.localScale = new Vector3(1, 1, 1);
            go.GetComponent<DailyRewardBlock>().Init(i);
            startPos = nb;
        }



    }


    //关闭按钮
    public void closeClick()
    {
        PanelManager.Instance.DisableScreen(PanelID.DailyRward);
        MenuManager.instance.showDailyTips();

    }
}
