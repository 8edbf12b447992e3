/*
 * Runs a timed reward that accrues one batch per fixed interval over a window ending at a stored
 * time, and reports the countdown and reward state through two callbacks. Init rebuilds the state
 * from persisted values and Global.LoginTime, splits the remaining seconds into the current
 * countdown plus whole intervals still queued, and starts a one-second InvokeTime loop that rolls
 * from one interval to the next. Accrued totals are saved in PlayfabPrefs; the claimable amount is
 * that total minus the count already claimed.
 */
using UnityEngine;

public class TimeRewardDataManager : MonoBehaviour {
    public static TimeRewardDataManager Instance;
    //倒數結束的時間
    public const string StartTimeRewardTimeKey = "StartTimeRewardTime";
    //領取獎勵的個數
    public const string ReceiveRewardCountKey = "ReceiveRewardCount";
    //之前已經領取過的個數
    public const string AlreadyReceiveCoundKey = "AlreadyReceiveCound";
    //首次領取
    public const string FirstReceiveRewardKey = "FirstReceiveReward";

    private int surplusTime = 0;
    private int surplusCurrentTime = 0;
    private int alreadyReceiveTimes = 0;
    private System.Action<int> resetTimeDelegate;
    private System.Action<bool> resetIcnDelegate;

    private int ReceiveRewardCount {
        // The stored value is the total accrued; the getter subtracts what was already claimed, so
        // CheckRewardIsFull adds it back to compare the full total.
        get { return PlayfabPrefs.GetInt (ReceiveRewardCountKey, 0) - AlreadyReceiveCound; }
        set { PlayfabPrefs.SetInt (ReceiveRewardCountKey, value, true); }
    }
    private string StartTimeRewardTime {
        get { return PlayfabPrefs.GetString (StartTimeRewardTimeKey, ""); }
        set { PlayfabPrefs.SetString (StartTimeRewardTimeKey, value, true); }
    }
    public int AlreadyReceiveCound {
        get { return PlayfabPrefs.GetInt (AlreadyReceiveCoundKey, 0); }
        set { PlayfabPrefs.SetInt (AlreadyReceiveCoundKey, value, true); }
    }
    public int FirstReceiveReward {
        get { return PlayfabPrefs.GetInt (FirstReceiveRewardKey, 0); }
        set { PlayfabPrefs.SetInt (FirstReceiveRewardKey, value, true); }
    }

    void Awake () {
        // The first instance is kept; later instances do not replace it.
        if (Instance == null) {
            Instance = this;
        }
    }

    public int GetReceiveRewardCount () {
        return ReceiveRewardCount;
    }

    public void ResetData () {
        AlreadyReceiveCound = 0;
        ReceiveRewardCount = 0;
        StartTimeRewardTime = "";
    }

    public void Init (System.Action<int> _callback = null, System.Action<bool> _icnCallback = null, bool _refreshButton = true) {
        if (_callback != null) {
            // Passing null keeps the earlier callback, so the Init call from OnApplicationFocus
            // keeps the existing UI hooks.
            resetTimeDelegate = _callback;
        }
        if (_icnCallback != null) {
            resetIcnDelegate = _icnCallback;
        }
        if (FirstReceiveReward == 0) {
            surplusTime = 0;
            surplusCurrentTime = 0;
            AlreadyReceiveCound = 0;
            // Before the first claim the whole window counts as elapsed, so every interval's
            // reward is available and no countdown runs.
            alreadyReceiveTimes = Yodo1OnlineManager.TimeRewardMaxTime / Yodo1OnlineManager.TimeRewardReceiveIntervalTime;
        } else {
            long lastTicks = 0;
            if (!string.IsNullOrEmpty (StartTimeRewardTime)) {
                lastTicks = long.Parse (StartTimeRewardTime);
            } else {
                System.DateTime lastDateTime = Global.LoginTime;
                // No stored end time: a new window ends TimeRewardMaxTime seconds after login, and
                // the accrued total is reset to zero.
                lastDateTime = lastDateTime.AddSeconds ((double)Yodo1OnlineManager.TimeRewardMaxTime);
                lastTicks = lastDateTime.Ticks;
                StartTimeRewardTime = lastTicks.ToString ();
                ReceiveRewardCount = 0;
            }
            System.DateTime endTime = new System.DateTime (lastTicks);
            surplusTime = Mathf.Max (0, (int)(endTime - Global.LoginTime).TotalSeconds);
            // Example: a 3600 s window with a 600 s interval and 1500 s left gives 2100 s elapsed
            // and 3 intervals accrued. The split below then sets a 300 s countdown with 1200 s
            // queued.
            int alreadyTime = Mathf.Clamp (Yodo1OnlineManager.TimeRewardMaxTime - surplusTime, 0, Yodo1OnlineManager.TimeRewardMaxTime);
            alreadyReceiveTimes = alreadyTime / Yodo1OnlineManager.TimeRewardReceiveIntervalTime;
            if (surplusTime <= Yodo1OnlineManager.TimeRewardReceiveIntervalTime) {
                surplusCurrentTime = surplusTime;
                surplusTime = 0;
            } else {
                surplusCurrentTime = surplusTime % Yodo1OnlineManager.TimeRewardReceiveIntervalTime;
                // An exact multiple gives 0, so a full interval is counted down instead. This
                // keeps surplusTime a whole multiple of the interval.
                if (surplusCurrentTime <= 0) {
                    surplusCurrentTime = Yodo1OnlineManager.TimeRewardReceiveIntervalTime;
                }
                surplusTime -= surplusCurrentTime;
            }
        }
        // Stops any running loop first, so repeated Init calls never leave two timers ticking.
        CancelInvoke ("InvokeTime");
        ReloadRewardCount (_refreshButton);
        resetIcnDelegate ?.Invoke (false);
        resetTimeDelegate ?.Invoke (surplusCurrentTime);
        if (surplusCurrentTime > 0) {
            InvokeRepeating ("InvokeTime", 1f, 1f);
        }
    }
    private void InvokeTime () {
        surplusCurrentTime--;
        // Reaching 0 accrues one more interval. The next tick, at -1, loads the following interval
        // or stops when none is queued.
        if (surplusCurrentTime == 0) {
            alreadyReceiveTimes++;
            ReloadRewardCount ();
        }
        if (surplusCurrentTime < 0) {
            // Continuing the example: after the 300 s countdown, two 600 s intervals follow,
            // ending at 6 accrued, which is 3600 / 600.
            if (surplusTime <= 0) {
                surplusTime = 0; surplusCurrentTime = 0;
                ReloadRewardCount ();
                CancelInvoke ("InvokeTime");
            } else {
                if (surplusTime <= Yodo1OnlineManager.TimeRewardReceiveIntervalTime) {
                    surplusCurrentTime = surplusTime;
                    surplusTime = 0;
                } else {
                    surplusCurrentTime = Yodo1OnlineManager.TimeRewardReceiveIntervalTime;
                    surplusTime -= Yodo1OnlineManager.TimeRewardReceiveIntervalTime;
                }
            }
        }
        resetTimeDelegate ?.Invoke (surplusCurrentTime);
    }

    public void ReloadRewardCount (bool _refreshButton = true) {
        // Recomputes the total from completed intervals instead of adding to it, so repeated calls
        // never double count.
        ReceiveRewardCount = alreadyReceiveTimes * Yodo1OnlineManager.TimeRewardSingleRewardCount;
        resetIcnDelegate ?.Invoke (_refreshButton);
    }

    //最大可領取數量
    public int MaxRewardCount () {
        // Integer division drops a partial last interval.
        return (Yodo1OnlineManager.TimeRewardMaxTime / Yodo1OnlineManager.TimeRewardReceiveIntervalTime) *
            Yodo1OnlineManager.TimeRewardSingleRewardCount;
    }

    //判斷領取的是否滿了
    public bool CheckRewardIsFull () {
        return (ReceiveRewardCount + AlreadyReceiveCound) >= MaxRewardCount ();
    }

    private void OnApplicationFocus (bool focusStatus) {
        if (focusStatus) {
            Init (null, null, true);
        } else {
            // Time is not ticked while unfocused. Regaining focus calls Init, which recomputes the
            // countdown from the stored end time.
            CancelInvoke ("InvokeTime");
        }
    }

}
