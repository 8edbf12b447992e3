// Stand-in for Unity's TMPro, UnityEngine.Networking, UnityEngine.Assertions and UnityEngine.Serialization namespaces: src imports them without using anything in them, so one empty type each lets the usings resolve.
namespace TMPro
{
    public abstract class TMP_Text { }
}

namespace UnityEngine.Networking
{
    public class UnityWebRequest { }
}

namespace UnityEngine.Assertions
{
    public static class Assert { }
}

namespace UnityEngine.Serialization
{
    [System.AttributeUsage(System.AttributeTargets.Field, AllowMultiple = true)]
    public class FormerlySerializedAsAttribute : System.Attribute
    {
        public FormerlySerializedAsAttribute(string oldName) { }
    }
}
