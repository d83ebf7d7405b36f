using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;
using System.Threading;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Chat client for the streamer votes: plain IRC over TCP, joins the streamer's channel and
/// raises each chat line. The server comes from the settings TWITCHIRC_HOST and TWITCHIRC_PORT
/// (default 127.0.0.1:6667); it logs in anonymously, read only.
/// </summary>
public class TwitchIRC : MonoBehaviour
{
    [Serializable]
    public class MsgEvent : UnityEvent<TwitchChatMessage> { }

    public MsgEvent messageRecievedEvent = new MsgEvent();

    private TcpClient client;
    private StreamWriter writer;
    private string channel;
    // Filled by the reader thread, raised on the main thread in Update.
    private readonly Queue<TwitchChatMessage> received = new Queue<TwitchChatMessage>();

    /// <summary>
    /// Leaves the current channel and joins the given one, connecting first if needed.
    /// </summary>
    public void SwitchUsername(string username)
    {
        if (client == null)
        {
            string host = Environment.GetEnvironmentVariable("TWITCHIRC_HOST");
            string port = Environment.GetEnvironmentVariable("TWITCHIRC_PORT");
            try
            {
                client = new TcpClient(string.IsNullOrEmpty(host) ? "127.0.0.1" : host, string.IsNullOrEmpty(port) ? 6667 : int.Parse(port));
            }
            catch (SocketException e)
            {
                Debug.Log("TwitchIRC: " + e.Message);
                client = null;
                return;
            }
            writer = new StreamWriter(client.GetStream()) { NewLine = "\r\n", AutoFlush = true };
            var reader = new StreamReader(client.GetStream());
            new Thread(() => Read(reader)) { IsBackground = true }.Start();
            Send("NICK justinfan" + UnityEngine.Random.Range(10000, 99999));
        }
        if (channel != null)
            Send("PART #" + channel);
        channel = username.ToLowerInvariant();
        Send("JOIN #" + channel);
    }

    private void Send(string line)
    {
        lock (writer)
            writer.WriteLine(line);
    }

    private void Read(StreamReader reader)
    {
        try
        {
            string line;
            while ((line = reader.ReadLine()) != null)
            {
                if (line.StartsWith("PING"))
                {
                    Send("PONG" + line.Substring(4));
                    continue;
                }
                // ":nick!user@host PRIVMSG #channel :text"
                int cmd = line.IndexOf(" PRIVMSG #");
                if (!line.StartsWith(":") || cmd < 0)
                    continue;
                int bang = line.IndexOf('!');
                int text = line.IndexOf(" :", cmd);
                var msg = new TwitchChatMessage
                {
                    username = line.Substring(1, (bang > 0 && bang < cmd ? bang : cmd) - 1),
                    message = text < 0 ? string.Empty : line.Substring(text + 2)
                };
                lock (received)
                    received.Enqueue(msg);
            }
        }
        catch (IOException) { }
        catch (ObjectDisposedException) { }
    }

    private void Update()
    {
        lock (received)
            while (received.Count > 0)
                messageRecievedEvent.Invoke(received.Dequeue());
    }

    private void OnDestroy()
    {
        if (client != null)
            client.Close();
        client = null;
    }
}
