/// <summary>
/// Room size bounds of one game mode, keyed by the mode in PhotonNetworkManager.
/// </summary>
public struct PlayersPerModeWithoutMode
{
    public byte minPlayersPerRoom;
    public byte maxPlayersPerRoom;

    public PlayersPerModeWithoutMode(byte a_minPlayersPerRoom, byte a_maxPlayersPerRoom)
    {
        minPlayersPerRoom = a_minPlayersPerRoom;
        maxPlayersPerRoom = a_maxPlayersPerRoom;
    }
}
