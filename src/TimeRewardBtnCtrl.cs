/*
 * Drives the time-reward button on the menu. Init runs on Start and whenever network time arrives.
 * It hands TimeRewardDataManager two callbacks. One formats the remaining seconds into an hh:mm:ss
 * label. The other refreshes the icon, title and notification badge from the pending reward count.
 * Both also push their results to TimeRewardPanel when that panel exists. Pressing the button runs
 * the panel notifier's transition.
 */
using UnityEngine;
using UnityEngine.UI;
using dalratra;

public class TimeRewardBtnCtrl : MonoBehaviour
{
    enum RewardState
    {
        Empty,
        Half,
        Full,
    }

    [SerializeField]private Sprite icnState_empty;
    [SerializeField] private Sprite icnState_half;
    [SerializeField] private Sprite icnState_full;

    [SerializeField] private PanelNotifier panelNotifier;
    [SerializeField]private Text title;
    [SerializeField]private Text timeSpan;
    [SerializeField]private Image icn;
    [SerializeField]private GameObject notificationObj;

    private RewardState rewardState;

    private int _hours;
    private int _minutes;
    private int _seconds;
    private bool rewardIsFull;

    private string showCountDown;


    private void Awake()
    {
        Global.getNetTimeComplete += Init;
    }

    private void Start()
    {
        Init();
    }

    private void OnDestroy()
    {
        Global.getNetTimeComplete -= Init;
    }

    private void Init()
    {
        TimeRewardDataManager.Instance.Init(ResetTimeText, ResetIcnState);
    }

    private void ResetTimeText(int t_second)
    {
        // Once rewards are full, countdown ticks are ignored so the cleared label stays empty.
        if (rewardIsFull == true)
            return;

        // Example: 3725 seconds gives 62 minutes, then 1 hour, then 2 minutes and 5 seconds, shown
        // as 01:02:05.
        _minutes = t_second / 60;
        _hours = _minutes / 60;

        _minutes %= 60;
        _seconds = t_second % 60;

        showCountDown = string.Format("{0:00}:{1:00}:{2:00}", _hours, _minutes, _seconds);

        timeSpan.text = showCountDown;
        if(TimeRewardPanel.Instance != null)
        {
            TimeRewardPanel.Instance.SetNextTimeCountDown(showCountDown);
        }
    }

    private void ResetIcnState(bool _refreshButton = true)
    {
        int receiveCount = TimeRewardDataManager.Instance.GetReceiveRewardCount();
        int maxCount = TimeRewardDataManager.Instance.MaxRewardCount();
        // Runs first so rewardIsFull and the title are current before the icon and badge update.
        CheckRewardIsFull(_refreshButton);

        // The state is Empty at zero or below, Half when some rewards but fewer than the maximum
        // are pending, and Full at or above the maximum. With a maximum of 5, counts of 0, 3 and 5
        // give Empty, Half and Full.
        if (receiveCount <= 0)
        {
            rewardState = RewardState.Empty;
        }
        else if (receiveCount > 0 && receiveCount < maxCount)
        {
            rewardState = RewardState.Half;
        }
        else
        {
            rewardState = RewardState.Full;
        }
        CheckIcnState();

        if(TimeRewardPanel.Instance != null)
        {
            TimeRewardPanel.Instance.ResetShowCount();
            if (_refreshButton == true)
            {
                TimeRewardPanel.Instance.SetButtonState();
            }
        }

        // The badge shows for any count other than zero.
        notificationObj.SetActive(receiveCount == 0 ? false : true);
    }

    private void CheckRewardIsFull(bool _refreshButton = true)
    {
        if (_refreshButton == true)
        {
            if (TimeRewardPanel.Instance != null)
            {
                TimeRewardPanel.Instance.SetShowLayout(TimeRewardDataManager.Instance.CheckRewardIsFull());
            }
        }
        // Both branches set the term through this Localize component, so the title object must
        // carry one.
        I2.Loc.Localize titleLocalize = title.GetComponent<I2.Loc.Localize>();

        if (TimeRewardDataManager.Instance.CheckRewardIsFull() == true)
        {
            // Clears the countdown label, and ResetTimeText keeps it blank while rewardIsFull
            // holds.
            timeSpan.text = "";
            titleLocalize.SetTerm("RewardFull");
            rewardIsFull = true;
        }
        else
        {
            rewardIsFull = false;
            titleLocalize.SetTerm("TIME_REWARD");
        }
    }

    public void OnTimeRewardBtnDelegate()
    {
        if(CheckCanReceive() == true)
        {
            panelNotifier.TransitionAll();
        }
        else
        {
            Debug.Log("时间未到！");
        }
    }

    private bool CheckCanReceive()
    {
        return true;
    }

    private void CheckIcnState()
    {
        switch (rewardState)
        {
            case RewardState.Empty:
                icn.sprite = icnState_empty;
                break;

            case RewardState.Half:
                icn.sprite = icnState_half;
                break;

            case RewardState.Full:
                icn.sprite = icnState_full;
                break;

            default:
                return;
        }
    }
}
