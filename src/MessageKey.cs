/*
 * Holds one-character string keys, one per message field. All of the values are distinct, so
 * fields in one message cannot collide.
 */
using UnityEngine;

public static class MessageKey
{
    public static string roomIdentifierID = "i";
    public static string type = "p";
    public static string userID = "u";
    public static string targetID = "t";
    public static string userName = "n";
    public static string avatar = "a";
    public static string equip = "e";
    public static string isHost = "h";
    public static string playersInfo = "s";
    public static string team = "m";
    public static string level = "l";
    public static string eloRating = "o";
    public static string expiredDate = "d";
    public static string roomName = "b";
    public static string userStatus = "c";
    public static string region = "f";
    public static string isLeaveRoom = "r";
    public static string newHostID = "g";
}
