/*
 * Records a town's timelapse for 3600 frames, then checks that the share screen shows one of its
 * three screenshots and that the saved GIF has one frame per screenshot. A loopback TCP listener
 * on a port chosen by the OS answers the game's upload, and its address reaches the game through
 * WWW_HOST. It reads one request and replies with a JSON image id, which the share screen's link
 * must then end with.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using Xunit;
using static Play;

// The town's timelapse is recorded on game time, shown on the share screen and uploaded to the image host.
public class TimelapseTests
{
    [Fact]
    public void TheShareScreenShowsTheRecordedTimelapseAndUploadsItsGif()
    {
        // Port 0 lets the OS pick a free port, read back from LocalEndpoint below.
        var web = new TcpListener(IPAddress.Loopback, 0);
        web.Start();
        Environment.SetEnvironmentVariable("WWW_HOST", "127.0.0.1:" + ((IPEndPoint)web.LocalEndpoint).Port);
        Task<string> upload = Task.Run(async () =>
        { // one post: its body back to the test, an image id to the game
            using TcpClient c = await web.AcceptTcpClientAsync();
            var r = new StreamReader(c.GetStream());
            int length = 0;
            // Headers end at the first empty line, or at end of stream since null?.Length > 0 is
            // false; only Content-Length is kept.
            for (string l; (l = await r.ReadLineAsync())?.Length > 0;)
                if (l.StartsWith("Content-Length:", StringComparison.OrdinalIgnoreCase)) length = int.Parse(l.Substring(15));
            char[] body = new char[length];
            // ReadAsync may return fewer characters than asked, so it loops until the whole body
            // is read.
            for (int n = 0; n < length;) n += await r.ReadAsync(body, n, length - n);
            // The 25 in Content-Length is the length of the JSON that follows.
            byte[] answer = System.Text.Encoding.ASCII.GetBytes("HTTP/1.1 200 OK\r\nContent-Length: 25\r\nConnection: close\r\n\r\n{\"data\":{\"id\":\"gif1234\"}}");
            await c.GetStream().WriteAsync(answer);
            return new string(body);
        });
        try
        {
            NewGame();
            Run("frames 3600", "call GameUI.ShowShare");
            var shots = World.inst.screenshotTextures;
            Assert.Equal(3, shots.Count);
            AnimatedTimeline share = UnityEngine.Object.FindObjectOfType<AnimatedTimeline>();
            Assert.Contains(share.image.texture, shots);
            using (var gif = SixLabors.ImageSharp.Image.Load(World.inst.gifMakerTimelapse.GifPath))
                Assert.Equal(shots.Count, gif.Frames.Count);
            Run("press AnimatedTimeline.submitButton");
            Assert.True(upload.Wait(10000));
            Assert.Contains("image=R0lGOD", upload.Result); // the GIF, base64
            Run("frames 30");
            Assert.EndsWith("id=gif1234", share.linkText.text);
        }
        finally
        {
            web.Stop();
            // Clearing the variable keeps later tests off this listener's address.
            Environment.SetEnvironmentVariable("WWW_HOST", null);
        }
    }
}
