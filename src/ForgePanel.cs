/*
 * Fills the forge panel from ForgeManager. It shows either a finished view, or an in-progress view
 * with a countdown, a tips line and a state button, and it opens the reward screen after a
 * collect. OnEnable subscribes CountDownInvoke and refreshes; each countdown tick rewrites the
 * timer label and, once the countdown reaches zero, re-evaluates the button. ForgeStateBtnCtrl
 * reaches this panel through the static Instance.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class ForgePanel : MonoBehaviour
{
    public static ForgePanel Instance;
    
    [SerializeField] private ForgeStateBtnCtrl m_buttonState = default;

    [SerializeField] private Text t_countDown = default;
    [SerializeField] private Text t_Tips = default;

    [SerializeField] private GameObject m_countDownObj;
    [SerializeField] private GameObject m_forgeFinishObj;
    [SerializeField] private GameObject m_finishObj;
    [SerializeField] private GameObject m_incompleteObj;

    private string t_countDownText = "";
    
    [SerializeField] private ChestObtainedScreen showRewardPanel = default;

    private void Awake()
    {
        // Only the first panel to wake claims Instance; later ones leave it unchanged.
        if (Instance == null)
        {
            Instance = this;
        }
    }

    private void OnEnable()
    {
        ForgeManager.Instance.CountDownDelegate += CountDownInvoke;
        // OnRefresh runs before RefreshCountDown, so t_countDownText is set before the first tick
        // formats the label.
        OnRefresh();
        ForgeManager.Instance.RefreshCountDown();
    }

    private void OnDisable()
    {
        ForgeManager.Instance.CountDownDelegate -= CountDownInvoke;
    }

    public void OnRefresh()
    {
        if (ForgeManager.Instance.IsAllFinish())
        {
            if (!m_finishObj.activeSelf)
            {
                m_finishObj.SetActive(true);
            }

            if (m_incompleteObj.activeSelf)
            {
                m_incompleteObj.SetActive(false);
            }
        }
        else
        {
            if (m_finishObj.activeSelf)
            {
                m_finishObj.SetActive(false);
            }

            if (!m_incompleteObj.activeSelf)
            {
                m_incompleteObj.SetActive(true);
            }
            
            RefreshButtonState();

            // The prefix is stored rather than shown, because CountDownInvoke prepends it to every
            // tick.
            t_countDownText = GUIUtils.GetTermTranslation("Forge_Time");
            // The tips show the subtract time and half of it; for example, 60 gives 60 and 30.
            t_Tips.text = string.Format(GUIUtils.GetTermTranslation("Forge_Tips"), Yodo1OnlineManager.FinishEloModeSubtractTime, Yodo1OnlineManager.FinishEloModeSubtractTime * 0.5f);
        }
    }
    
   /// <summary>
   /// A completed forge shows Receive and the finished marker. Otherwise it shows Video with a
   /// formatted caption when ForgeManager allows it, or the inert Incompleted state, together with
   /// the countdown.
   /// </summary>
   private void RefreshButtonState()
    {
        if (ForgeManager.Instance.IsComplete)
        {
            m_buttonState.SetState(ForgeStateBtnCtrl.ForgeButtonState.Receive);
            if (m_countDownObj.activeSelf)
            {
                m_countDownObj.SetActive(false);
            }

            if (!m_forgeFinishObj.activeSelf)
            {
                m_forgeFinishObj.SetActive(true);
            }
        }
        else
        {
            if (ForgeManager.Instance.ShowVideoButton())
            {
                m_buttonState.SetState(ForgeStateBtnCtrl.ForgeButtonState.Video, string.Format(GUIUtils.GetTermTranslation("Forge_Button2"),
                    Yodo1OnlineManager.ForgeVideoSubtractTime));
            }
            else
            {
                m_buttonState.SetState(ForgeStateBtnCtrl.ForgeButtonState.Incompleted);
            }
            
            if (!m_countDownObj.activeSelf)
            {
                m_countDownObj.SetActive(true);
            }

            if (m_forgeFinishObj.activeSelf)
            {
                m_forgeFinishObj.SetActive(false);
            }
        }
    }

    private void CountDownInvoke(TimeSpan _countDown)
    {
        // TimeSpan.Hours drops whole days, so 1 day 2 h 3 min 4 s shows 02:03:04.
        t_countDown.text = $"{t_countDownText}{_countDown.Hours.ToString().PadLeft(2, '0')}:{_countDown.Minutes.ToString().PadLeft(2, '0')}:{_countDown.Seconds.ToString().PadLeft(2, '0')}";

        // At zero or below, the button state is recomputed from ForgeManager.
        if (_countDown.TotalSeconds <= 0)
        {
            RefreshButtonState();
        }
    }
    public void CloseRewardPanel()
    {
        showRewardPanel.gameObject.SetActive(false);
    }

    public void ShowRewardMode(string _itemName)
    {
        string tratitle = "";

        showRewardPanel.gameObject.SetActive(true);
        // isForge is set before InitPanel and Populate, so both calls see it; the second populate
        // entry is an empty title.
        showRewardPanel.isForge = true;
        showRewardPanel.InitPanel();
        showRewardPanel.Populate(new string[2] { _itemName, tratitle });
    }

}
