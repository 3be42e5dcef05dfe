/*
 * Each test loads the plugin, takes the last image source factory registered with the API, and
 * checks that factory or a source it creates. One test drives a source against the local IRC
 * server and uses a second client to watch the bot join, then quit and rejoin when the channel
 * setting changes, then quit on dispose. The other runs a bare listener that welcomes each login
 * only on cue, to show that Tick returns while UpdateSettings still waits. Tests run one at a time
 * because the assembly disables parallel tests.
 */
using System;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using CLROBS;
using Xunit;

namespace SyleLin.Tests
{
  public class PluginTests
  {
    private static AbstractImageSourceFactory LoadFactory()
    {
      new SyleLin().LoadPlugin();
      return API.Instance.ImageSourceFactories.Last();
    }

    [Fact]
    public void LoadPluginRegistersTheFactory()
    {
      AbstractImageSourceFactory factory = LoadFactory();
      Assert.Equal("DalraRaIrcImageSource", factory.ClassName);
      Assert.Equal("DalraRa Irc", factory.DisplayName);
    }

    [Fact]
    public void SourceTakesItsSizeConnectsReconnectsAndStops()
    {
      using (IrcTestClient watcher = new IrcTestClient("watcher", "#source"))
      {
        // The element gets a parent so that the size the source writes to cx and cy can be read
        // back from data.Parent.
        XElement data = new XElement(new XElement(null));
        data.SetString("ircServer", "127.0.0.1");
        data.SetString("ircServerNickName", "sourcebot");
        data.SetString("ircServerPassword", IrcTestClient.Password);
        data.SetString("ircServerChannelName", "source");
        data.SetInt("renderWidth", 8);
        data.SetInt("renderHeight", 120);

        AbstractImageSource source = (AbstractImageSource)LoadFactory().Create(data);
        // The requested width of 8 comes back as 16, while the height of 120 is kept.
        Assert.Equal(16f, source.Size.X);
        Assert.Equal(120f, source.Size.Y);
        Assert.Equal(16, data.Parent.GetInt("cx"));
        Assert.Equal(120, data.Parent.GetInt("cy"));
        watcher.WaitFor(":sourcebot!", "JOIN", "#source");

        data.SetString("ircServerChannelName", "source2");
        // The watcher joins the new channel first so it can see the bot rejoin there; it sees the
        // QUIT because both share #source.
        watcher.Send("JOIN #source2");
        source.UpdateSettings();
        watcher.WaitFor(":sourcebot!", "QUIT");
        watcher.WaitFor(":sourcebot!", "JOIN", "#source2");

        ((IDisposable)source).Dispose();
        watcher.WaitFor(":sourcebot!", "QUIT");
      }
    }

    [Fact]
    public void TickGoesOnWhileSettingsReconnect()
    {
      // A server of the test's own, which answers each login only when the test says so.
      TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
      listener.Start();
      XElement data = new XElement(new XElement(null));
      data.SetString("ircServer", "127.0.0.1");
      // Port 0 lets the system pick a free port, which is read back here.
      data.SetInt("ircServerPort", ((IPEndPoint)listener.LocalEndpoint).Port);
      data.SetString("ircServerNickName", "slowbot");
      data.SetString("ircServerChannelName", "slow");

      AbstractImageSource source = null;
      // Create runs on its own thread so this thread stays free to accept and welcome the login.
      Thread create = new Thread(() => source = (AbstractImageSource)LoadFactory().Create(data));
      create.Start();
      using (TcpClient first = listener.AcceptTcpClient())
      {
        Welcome(first);
        create.Join();
        Thread update = new Thread(source.UpdateSettings);
        update.Start();
        using (TcpClient second = listener.AcceptTcpClient())
        {
          Thread tick = new Thread(() => source.Tick(0.1f));
          tick.Start();
          // Tick gets three seconds while the second login still has no welcome; the welcome then
          // lets the update finish before the assert.
          bool ticked = tick.Join(3000);
          Welcome(second);
          update.Join();
          Assert.True(ticked, "Tick waited for the new connection");
        }
        ((IDisposable)source).Dispose();
      }
      listener.Stop();
    }

    private static void Welcome(TcpClient client)
    {
      // Reply 001 is the same reply that IrcTestClient waits for on login.
      byte[] line = Encoding.ASCII.GetBytes(":irc.test 001 slowbot :Welcome\r\n");
      client.GetStream().Write(line, 0, line.Length);
    }
  }
}
