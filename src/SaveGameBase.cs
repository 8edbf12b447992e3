/*
 * Base for saveable data objects. It keeps one instance per type, created on first read of
 * Instance. It implements ISaveGame encoding with DES under the subclass's EncodeKey, and
 * subclasses supply the conversion to and from a string.
 */
using UnityEngine;

public abstract class SaveGameBase<T> : ISaveGame where T : new()
{
    private static T s_Instance;
    public static T Instance
    {
        get
        {
            if (s_Instance == null)
                s_Instance = new T();
            return s_Instance;
        }
    }

    public abstract string ToString();

    public abstract void FromString(string _data);

    /// <summary>
    /// Must be at least eight characters long, since DesEncode and DesDecode use its first eight.
    /// </summary>
    public abstract string EncodeKey { get; }

    //ISaveGame 成员
    void ISaveGame.Encode(ref string _data)//加密
    {
        _data = EncodeUtil.DesEncode(_data, EncodeKey);
    }

    void ISaveGame.Decode(ref string _data)//解密
    {
        _data = EncodeUtil.DesDecode(_data, EncodeKey);
    }
}
