// Stand-in for the CE.Utils helper library: UE.Throw raises an engine exception with the message.
namespace CE.Utils
{
    public static class UE
    {
        public static void Throw(string message) => throw new UnityEngine.UnityException(message);
    }
}
