// Stand-in for the KTPlay community SDK: login answers as a local user, the overlay opens and closes at once, rewards come only from a test's DispatchRewards call.
using System;
using System.Collections;

public static class KTPlay
{
    static Action viewDidAppear, viewDidDisappear;
    static Action<bool> activityStatusChanged;
    static Action<KTPlayRewards> didDispatchRewards;

    public static bool IsEnabled() => true;

    public static void Show()
    {
        viewDidAppear?.Invoke();
        viewDidDisappear?.Invoke();
    }

    public static void SetViewDidAppearDelegate(Action callback) => viewDidAppear = callback;
    public static void SetViewDidDisappearDelegate(Action callback) => viewDidDisappear = callback;
    /// <summary>
    /// In this stub the stored callback is never called, whereas the SDK calls it when the activity
    /// status changes.
    /// </summary>
    public static void SetActivityStatusChangedDelegate(Action<bool> callback) => activityStatusChanged = callback;
    public static void SetDidDispatchRewardsDelegate(Action<KTPlayRewards> callback) => didDispatchRewards = callback;

    public static void DispatchRewards(params KTPlayRewardsItem[] items) => didDispatchRewards?.Invoke(new KTPlayRewards { items = new ArrayList(items) });
}

public class KTPlayRewards
{
    public ArrayList items = new ArrayList();
}

public class KTPlayRewardsItem
{
    public string typeId;
    public long value;
}

public class KTUser
{
    public string userId;
}

public class KTError
{
}

public static class KTAccountManager
{
    public static void LoginWithGameUser(string gameUserId, Action<KTUser, KTError> callback) => callback?.Invoke(new KTUser { userId = gameUserId }, null);
}
