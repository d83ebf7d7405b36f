/*
 * Holds one chat message as a plain username and message text pair.
 */
using Ionic.Zlib;
using SimpleJSON;
using System.Net.Sockets;
using UnityEngine;
using UnityEngine.Networking;
using static UnitSystem;
using Assets;
using UnityEngine.Profiling;

public class TwitchChatMessage
{
    public string username;
    public string message;
}
