/// <summary>
/// A save object kept by SaveGameManager. ToString is declared here so the manager's call reaches
/// SaveGameBase's abstract ToString rather than object.ToString.
/// </summary>
public interface ISaveGame
{
    string ToString();

    void FromString(string _data);

    void Encode(ref string _data);

    void Decode(ref string _data);
}
