using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using Xunit;
using static Play;

// Streamer mode, viewers vote in chat on 127.0.0.1 and the winning effect changes the game.
public class StreamerTests
{
    // A chat server and a web host on 127.0.0.1 for one test, each taking one client at a time; both stop by
    // themselves after 60 s. The chat one keeps the lines the game sent; the web one answers the channel lookup.
    sealed class Listeners : IDisposable
    {
        readonly TcpListener chat = new TcpListener(IPAddress.Loopback, 0), web = new TcpListener(IPAddress.Loopback, 0);
        readonly CancellationTokenSource stop = new CancellationTokenSource(TimeSpan.FromSeconds(60));
        readonly List<string> Got = new List<string>();
        StreamWriter toGame;

        public Listeners()
        {
            chat.Start(); web.Start();
            Environment.SetEnvironmentVariable("TWITCHIRC_HOST", "127.0.0.1");
            Environment.SetEnvironmentVariable("TWITCHIRC_PORT", ((IPEndPoint)chat.LocalEndpoint).Port.ToString());
            Environment.SetEnvironmentVariable("WWW_HOST", "127.0.0.1:" + ((IPEndPoint)web.LocalEndpoint).Port);
            stop.Token.Register(() => { chat.Stop(); web.Stop(); });
            Task.Run(async () =>
            {
                TcpClient c = await chat.AcceptTcpClientAsync(stop.Token);
                stop.Token.Register(c.Close);
                toGame = new StreamWriter(c.GetStream()) { NewLine = "\r\n", AutoFlush = true };
                var r = new StreamReader(c.GetStream());
                for (string l; (l = await r.ReadLineAsync(stop.Token)) != null;) lock (Got) Got.Add(l);
            });
            Task.Run(async () =>
            {
                while (!stop.IsCancellationRequested)
                    using (TcpClient c = await web.AcceptTcpClientAsync(stop.Token))
                    {
                        var r = new StreamReader(c.GetStream());
                        string req = await r.ReadLineAsync(stop.Token);
                        while ((await r.ReadLineAsync(stop.Token))?.Length > 0) { }
                        string body = req.Contains("/channels/teststreamer?") ? "{\"_id\":1,\"name\":\"teststreamer\",\"display_name\":\"TestStreamer\"}"
                            : "{\"error\":\"Not Found\",\"status\":404}";
                        byte[] b = System.Text.Encoding.UTF8.GetBytes($"HTTP/1.1 {(body.Contains("error") ? "404 Not Found" : "200 OK")}\r\nContent-Type: application/json\r\nContent-Length: {body.Length}\r\nConnection: close\r\n\r\n{body}");
                        await c.GetStream().WriteAsync(b, stop.Token);
                    }
            });
        }

        public bool Sent(string start) { lock (Got) return Got.Any(l => l.StartsWith(start)); }
        public void Say(string viewer, string text) => toGame.WriteLine($":{viewer}!{viewer}@{viewer} PRIVMSG #teststreamer :{text}");

        public void Dispose()
        {
            stop.Cancel();
            foreach (string v in new[] { "TWITCHIRC_HOST", "TWITCHIRC_PORT", "WWW_HOST" }) Environment.SetEnvironmentVariable(v, null);
        }
    }

    // A new game with its keep built, in streamer mode, only the given effects votable; on the voting panel the
    // interval 30 s, two options a vote and the channel TestStreamer set, and that channel joined.
    static Building StreamerGame(Listeners net, params Type[] effects)
    {
        TwitchBonus.VotablesOnly.Clear(); // as in a fresh process: every scene built in this one added the layout again
        NewGame();
        Building keep = Place("Town", "keep");
        RunUntil(keep.IsBuilt);
        Run("call SettingsMenuUI.StreamerModeChecked true");
        foreach (Votable v in TwitchBonus.VotablesOnly) v.playerEnabled = effects.Contains(v.Implementation);
        Run("set StreamerUI.intervalDropdown 00:30", "set StreamerUI.voteCountDropdown 2", "set StreamerUI.twitchHandleInputField TestStreamer");
        Assert.Equal(30f, StreamerUI.inst.voteTimer.Duration);
        RunUntil(() => net.Sent("JOIN #teststreamer"), 20);
        Assert.True(net.Sent("NICK "));
        return keep;
    }

    [Fact]
    public void ChatVotesForTheWoodGiftAndTheWoodArrives()
    {
        using var net = new Listeners();
        Building keep = StreamerGame(net, typeof(Assets.StreamerEffect_ResourceGiftWood));
        ActiveVoteUI option = Assert.Single(StreamerUI.inst.activelyVotableUI);
        net.Say("ann", option.GetIndex().ToString());
        net.Say("bob", "#" + option.GetIndex() + " please");
        RunUntil(() => option.Votes.Count == 2, 10);
        int wood = Player.inst.CountResources(keep.LandMass()).Get(FreeResourceType.Tree);
        RunUntil(() => EffectBanner.inst.Showing(), 40);
        Assert.Contains("EffectBanner.bannerVoterName: Chosen by", string.Join("\n", Program.Screen()));
        Run("call EffectBanner.DismissBanner", "frames 5");
        Assert.True(Player.inst.CountResources(keep.LandMass()).Get(FreeResourceType.Tree) > wood);
    }

    // Each viewer counts once, for the last option named; a number no option has takes the vote back; a line not
    // starting with a number is no vote.
    [Fact]
    public void EachViewerCountsOnceForTheirLastVote()
    {
        using var net = new Listeners();
        StreamerGame(net, typeof(Assets.StreamerEffect_ResourceGiftWood), typeof(Assets.StreamerEffect_ResourceGiftStone), typeof(Assets.StreamerEffect_ResourceGiftIron));
        Assert.Equal(2, StreamerUI.inst.activelyVotableUI.Count); // of the three, as many as the vote count set
        ActiveVoteUI a = StreamerUI.inst.activelyVotableUI[0], b = StreamerUI.inst.activelyVotableUI[1];
        foreach (var (viewer, text) in new[] { ("ann", "A"), ("ann", "A"), ("bob", "B"), ("cal", "A"), ("cal", "B"), ("dan", "A"), ("dan", "0"), ("eve", "vote A"), ("zed", "B") })
            net.Say(viewer, text.Replace("A", a.GetIndex().ToString()).Replace("B", b.GetIndex().ToString()));
        RunUntil(() => b.Votes.Contains("zed"), 10);
        Assert.Equal(new[] { "ann" }, a.Votes);
        Assert.Equal(new[] { "bob", "cal", "zed" }, b.Votes);
    }
}
