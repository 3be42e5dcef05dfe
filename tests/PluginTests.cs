using System;
using System.Linq;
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
        XElement data = new XElement(new XElement(null));
        data.SetString("ircServer", "127.0.0.1");
        data.SetString("ircServerNickName", "sourcebot");
        data.SetString("ircServerPassword", IrcTestClient.Password);
        data.SetString("ircServerChannelName", "source");
        data.SetInt("renderWidth", 8);
        data.SetInt("renderHeight", 120);

        AbstractImageSource source = (AbstractImageSource)LoadFactory().Create(data);
        Assert.Equal(16f, source.Size.X);
        Assert.Equal(120f, source.Size.Y);
        Assert.Equal(16, data.Parent.GetInt("cx"));
        Assert.Equal(120, data.Parent.GetInt("cy"));
        watcher.WaitFor(":sourcebot!", "JOIN", "#source");

        data.SetString("ircServerChannelName", "source2");
        watcher.Send("JOIN #source2");
        source.UpdateSettings();
        watcher.WaitFor(":sourcebot!", "QUIT");
        watcher.WaitFor(":sourcebot!", "JOIN", "#source2");

        ((IDisposable)source).Dispose();
        watcher.WaitFor(":sourcebot!", "QUIT");
      }
    }
  }
}
