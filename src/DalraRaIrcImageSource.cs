using System;
using CLROBS;
using System.Windows.Forms;

namespace SyleLin
{
  /// <summary>
  /// Host image source that owns one renderer and one IRC connection; _lock guards both because IRC
  /// events, Tick and Render can arrive on different threads.
  /// </summary>
  public class DalraRaIrcImageSource : AbstractImageSource, IDisposable
  {
    private GdiPlusRenderer _renderer;
    private IrcManager  _ircManager;
    private XElement _config;
    private SyleLinSettings _settings;

    private object _lock = new object();

    public DalraRaIrcImageSource(XElement data)
    {
      _config = data;
      _settings = new SyleLinSettings(data);

      UpdateSettings();
    }


    public override void UpdateSettings()
    {
      // RenderWidth and RenderHeight are already clamped to 16..4096.
      int width = _settings.RenderWidth;
      int height = _settings.RenderHeight;

      Size.X = width;
      Size.Y = height;

      // Update the OBS defined width and height as well.
      _settings.ObsDefinedWidth = width;
      _settings.ObsDefinedHeight = height;

      lock (_lock)
      {
        // The old renderer is disposed before a new one replaces it, so that its GDI resources are
        // freed at once.
        if (_renderer != null)
          _renderer.Dispose();
        _renderer = new GdiPlusRenderer(GS, _settings);
      }

      // Every settings change drops the IRC connection and reconnects with the new settings.
      RestartIrcListener();
    }

    private void MessageReceived(object sender, IrcManagerMessageReceivedEventArgs e)
    {
      // Uses the current time rather than e.ReceiveDate, so fade timing counts from when the line
      // is queued here.
      IrcManagerMessage msg = new IrcManagerMessage() 
      { 
        Source = e.Source, 
        NickName = e.NickName, 
        Message = e.Message, 
        ReceiveDate = DateTime.Now 
      };

      lock (_lock)
      {
        if (_renderer != null)          
          _renderer.AddMessage(msg);
      }
    } 

    public override void Tick(float fSeconds)
    {
      base.Tick(fSeconds);              

      lock (_lock)
      {
        if (_renderer != null)
          _renderer.Update(fSeconds);
      }
    }

    public override void Render(float x, float y, float width, float height)
    {
      lock (_lock) 
      {
        if (_renderer != null)
        {          
          _renderer.Draw();
          // The texture is stretched over the rectangle the host passes, with 0xffffffff as an
          // opaque white tint.
          GS.DrawSprite(_renderer.Texture, 0xffffffff, x, y, x + width, y + height);
        }        
      }
    } 

    private void RestartIrcListener()
    {
      // remove existing irc manager. Employ new one with updated settings      
      StopIrcManager();
      StartIrcManager();
    }
    
    private void IrcConnectionFailed(object sender, EventArgs e)
    {           
      // A modal box; the thread that raised the event is held until the user closes it.
      MessageBox.Show("IRC connection failed.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
    }

    private void IrcConnectionEstablished(object sender, EventArgs e)
    {      
      // irc connection established       
    }  

    private void StartIrcManager()
    {
      IrcManagerSettings ircSettings = new IrcManagerSettings()
      {
        HostName = _settings.IrcServer,
        Port = _settings.IrcServerPort,
        UserName = _settings.IrcServerNickName,
        NickName = _settings.IrcServerNickName,
        RealName = _settings.IrcServerNickName,
        Password = _settings.IrcServerPassword,
        ChannelName = _settings.IrcServerChannelName,
        BroadcasterNickName = _settings.BroadcasterNickName
      };

      IrcManager ircManager;
      lock (_lock)
      {
        // Built under the lock so MessageReceived cannot see a half-set-up manager; the lists are
        // copied before Start so the first messages are already sorted into roles.
        ircManager = _ircManager = new IrcManager(ircSettings);
        
        // Open log diag            
        if (_settings.ShowLogDialog)
          _ircManager.ShowLogDialog(_settings);

        _ircManager.MessageReceived += MessageReceived;
        _ircManager.ConnectionEstablished += IrcConnectionEstablished;
        _ircManager.ConnectionFailed += IrcConnectionFailed;

        // Send mod list to IrcManager
        _ircManager.ModeratorList = _settings.ModeratorList;

        // Send friend list to IrcManager
        _ircManager.FriendList = _settings.FriendList;

        // Foe
        _ircManager.FoeList = _settings.FoeList;

        // Ignore
        _ircManager.IgnoreList = _settings.IgnoreList;
      }

      // Outside the lock: Start can wait up to 10 seconds for the server, or for the user to close
      // the error box, and Tick and Render go on meanwhile.
      ircManager.Start();
    }

    private void StopIrcManager()
    {      
      // Clean up existing ircmanager
      lock (_lock)
      {
        if (_ircManager != null)
        {
          // Handlers are removed before Stop so no late events reach this source after it is
          // stopped.
          _ircManager.MessageReceived -= MessageReceived;
          _ircManager.ConnectionEstablished -= IrcConnectionEstablished;
          _ircManager.ConnectionFailed -= IrcConnectionFailed;

          _ircManager.Stop();
          _ircManager.Dispose();
          _ircManager = null; 
        }
      }                  
    }

    public void Dispose()
    {
      StopIrcManager();  

      // GdiPlusRenderer      
      if (_renderer != null)
      {
        _renderer.Dispose();
        _renderer = null;
      }
    }
  }
}
