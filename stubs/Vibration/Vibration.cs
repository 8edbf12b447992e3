// Stand-in for the Android vibration plugin: records each request's duration and vibrates nothing.
using System.Collections.Generic;

public static class Vibration
{
    public static readonly List<long> Requests = new List<long>();

    public static void Vibrate(long milliseconds) => Requests.Add(milliseconds);
}
