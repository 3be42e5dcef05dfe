/*
 * Runs IrcManager against a real IRC server through IrcTestClient. One test instead scripts its
 * own server on a loopback TcpListener. Outcome reads its variable right after Start and Stop
 * return, so one of the two connection events must have been raised by then. Received messages go
 * into BlockingCollections, filled from whichever thread raises MessageReceived. They are taken
 * with a 15 s timeout each, so a missing line fails the test instead of hanging it.
 */
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace SyleLin.Tests
{
  public class IrcManagerTests
  {
    private static string Outcome(IrcManagerSettings settings)
    {
      string outcome = null;
      IrcManager manager = new IrcManager(settings);
      // Each handler records the last event raised. No event leaves the outcome null.
      manager.ConnectionEstablished += (s, e) => outcome = "established";
      manager.ConnectionFailed += (s, e) => outcome = "failed";
      manager.Start();
      manager.Stop();
      return outcome;
    }

    [Fact]
    public void StartReportsEstablishedOrFailed()
    {
      Assert.Equal("established", Outcome(IrcTestClient.Settings("connector", "connect")));

      IrcManagerSettings refused = IrcTestClient.Settings("refused", "connect");
      // A port where the test expects no server, so the connection is refused.
      refused.Port = 6668;
      Assert.Equal("failed", Outcome(refused));

      // ngircd closes the link on a wrong password, so no registration comes within 10 s.
      IrcManagerSettings unregistered = IrcTestClient.Settings("wrongpass", "connect");
      unregistered.Password = "oauth:wrong";
      Assert.Equal("failed", Outcome(unregistered));
    }

    [Fact]
    public void ChannelLinesAreSortedByWhoWroteThem()
    {
      using (IrcTestClient writer = new IrcTestClient("op1", "#roles"))
      {
        IrcManagerSettings settings = IrcTestClient.Settings("sorter", "roles");
        settings.BroadcasterNickName = "caster";
        IrcManager manager = new IrcManager(settings)
        {
          ModeratorList = { "moddy" },
          FriendList = { "pal" },
          FoeList = { "enemy" },
          IgnoreList = { "troll" }
        };
        BlockingCollection<IrcManagerMessageReceivedEventArgs> received = new BlockingCollection<IrcManagerMessageReceivedEventArgs>();
        manager.MessageReceived += (s, e) => received.Add(e);
        manager.Start();
        // Waits until the writer sees the bot's own JOIN, so the lines below reach a bot that is
        // in the channel.
        writer.WaitFor(":sorter!", "JOIN");

        // op1 joined first, so it is the channel's operator until it gives that up.
        writer.Send("PRIVMSG #roles :as operator");
        writer.Send("MODE #roles -o op1");
        writer.Send("PRIVMSG #roles :as user");
        // The writer changes its own nick before each line, so one connection speaks as every
        // role. "CASTER" against BroadcasterNickName "caster" expects a case-insensitive match.
        foreach (string nick in new[] { "CASTER", "moddy", "pal", "enemy", "troll", "last" })
        {
          writer.Send("NICK " + nick);
          writer.Send("PRIVMSG #roles :as " + nick);
        }

        // Each entry is nick, message and Source. A channel operator counts as Moderator. "troll"
        // is missing because ignored lines must raise nothing, so the next line taken is "last".
        string[] expected = { "op1 as operator Moderator", "op1 as user User", "CASTER as CASTER Broadcaster",
          "moddy as moddy Moderator", "pal as pal Friend", "enemy as enemy Foe", "last as last User" };
        foreach (string line in expected)
        {
          IrcManagerMessageReceivedEventArgs e;
          Assert.True(received.TryTake(out e, 15000), "missing: " + line);
          Assert.Equal(line, e.NickName + " " + e.Message + " " + e.Source);
        }
        manager.Stop();
      }
    }

    [Fact]
    public void LinesOfAnotherChannelRaiseNothing()
    {
      // A scripted server of the test's own: the bot can be in one channel only on ngircd.
      TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
      listener.Start();
      Thread server = new Thread(() =>
      {
        try
        {
          ServeOneClient(listener);
        }
        catch (Exception) { } // a bot that went away; the assertions below tell.
      });
      server.Start();


      IrcManagerSettings settings = IrcTestClient.Settings("other", "mine");
      // The bot's channel setting is "mine" without '#', yet the script waits for "JOIN #mine", so
      // the manager must add the '#' itself.
      settings.Port = ((IPEndPoint)listener.LocalEndpoint).Port;
      IrcManager manager = new IrcManager(settings);
      BlockingCollection<IrcManagerMessageReceivedEventArgs> received = new BlockingCollection<IrcManagerMessageReceivedEventArgs>();
      manager.MessageReceived += (s, e) => received.Add(e);
      manager.Start();

      IrcManagerMessageReceivedEventArgs first;
      Assert.True(received.TryTake(out first, 15000));
      // The first message must be "here". The #elsewhere line must raise nothing, and "#MINE" must
      // match "#mine" regardless of case.
      Assert.Equal("here", first.Message);
      manager.Stop();
      listener.Stop();
    }

    private static void ServeOneClient(TcpListener listener)
    {
      using (TcpClient client = listener.AcceptTcpClient())
      using (StreamReader reader = new StreamReader(client.GetStream()))
      using (StreamWriter writer = new StreamWriter(client.GetStream()) { AutoFlush = true, NewLine = "\r\n" })
      {
        // Skips PASS and NICK up to USER, then sends 001, which registers the bot. If the bot
        // closes early, ReadLine gives null and StartsWith throws, which the thread's catch
        // swallows.
        while (!reader.ReadLine().StartsWith("USER")) { }
        writer.WriteLine(":irc.test 001 other :Welcome");
        while (!reader.ReadLine().StartsWith("JOIN #mine")) { }
        writer.WriteLine(":stranger!s@test PRIVMSG #elsewhere :not here");
        writer.WriteLine(":friend!f@test PRIVMSG #MINE :here");
        // Holds the connection until the bot sends one more line or closes it, so the bot can read
        // both PRIVMSG lines first.
        reader.ReadLine();
      }
    }

    [Fact]
    public void LogDialogListsReceivedLines()
    {
      using (IrcTestClient writer = new IrcTestClient("logwriter", "#log"))
      {
        IrcManager manager = new IrcManager(IrcTestClient.Settings("logger", "log"));
        // The log dialog is opened before Start, so it can list lines from the very first one.
        manager.ShowLogDialog(new SyleLinSettings(new CLROBS.XElement(new CLROBS.XElement(null))));
        manager.Start();
        writer.WaitFor(":logger!", "JOIN");
        writer.Send("PRIVMSG #log :into the log");

        Form dialog = Application.OpenForms.OfType<IrcManagment.LogDialog>().Single();
        Control log = dialog.Controls.Find("logTextBox", true).Single();
        DateTime end = DateTime.Now.AddSeconds(15);
        // Pumps this thread's message queue, polling every 50 ms for up to 15 s, so the dialog's
        // text box can take the received lines.
        while (!log.Text.Contains("PRIVMSG #log :into the log") && DateTime.Now < end)
        {
          Application.DoEvents();
          Thread.Sleep(50);
        }
        Assert.Contains(":logwriter!", log.Text);
        Assert.Contains("PRIVMSG #log :into the log", log.Text);

        // Dispose must also close the log dialog.
        manager.Dispose();
        Assert.Empty(Application.OpenForms.OfType<IrcManagment.LogDialog>());
      }
    }
  }
}
