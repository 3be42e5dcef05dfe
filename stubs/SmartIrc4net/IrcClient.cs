// Small working replacement for the Meebey.SmartIrc4net IRC client library, which no registry here
// serves: only the members that SyleLin.IrcManager calls, doing the real IRC work over TCP.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace Meebey.SmartIrc4net
{
  public class ConnectionException : Exception
  {
    public ConnectionException(string message, Exception innerException) : base(message, innerException) { }
  }

  /// <summary>
  /// One received line: ":prefix COMMAND params :trailing".
  /// </summary>
  public class IrcMessageData
  {
    public string RawMessage { get; set; }

    public string Nick { get; set; }

    public string Command { get; set; }

    public List<string> Parameters { get; set; }

    /// <summary>
    /// The first parameter where it names a channel, else null.
    /// </summary>
    public string Channel { get; set; }

    /// <summary>
    /// The last parameter.
    /// </summary>
    public string Message { get; set; }
  }

  public class IrcEventArgs : EventArgs
  {
    public IrcEventArgs(IrcMessageData data)
    {
      Data = data;
    }

    public IrcMessageData Data { get; private set; }
  }

  public class JoinEventArgs : IrcEventArgs
  {
    public JoinEventArgs(IrcMessageData data) : base(data) { }
  }

  public class ErrorEventArgs : IrcEventArgs
  {
    public ErrorEventArgs(IrcMessageData data) : base(data) { }
  }

  public class ChannelUser
  {
    public bool IsOp { get; set; }
  }

  public class IrcClient
  {
    private TcpClient _tcpClient;
    private Stream _stream;
    private string _nick;
    private volatile bool _disconnecting;
    private readonly Queue<string> _sendQueue = new Queue<string>();
    private readonly Dictionary<string, Dictionary<string, ChannelUser>> _channels =
      new Dictionary<string, Dictionary<string, ChannelUser>>(StringComparer.OrdinalIgnoreCase);

    public event EventHandler OnConnected;
    public event EventHandler OnRegistered;
    public event EventHandler OnConnectionError;
    public event EventHandler<JoinEventArgs> OnJoin;
    public event EventHandler<IrcEventArgs> OnChannelMessage;
    public event EventHandler<IrcEventArgs> OnQueryMessage;
    public event EventHandler<IrcEventArgs> OnRawMessage;
    public event EventHandler<ErrorEventArgs> OnError;

    /// <summary>
    /// This stub sets only Encoding here, so SendDelay starts at 0 and queued lines go out back to
    /// back. The library's client starts with a 200 ms delay.
    /// </summary>
    public IrcClient()
    {
      Encoding = Encoding.UTF8;
    }

    public Encoding Encoding { get; set; }

    /// <summary>
    /// Least time between two outgoing lines, in milliseconds.
    /// </summary>
    public int SendDelay { get; set; }

    /// <summary>
    /// Keeps the users of each joined channel for GetChannelUser.
    /// </summary>
    public bool ActiveChannelSyncing { get; set; }

    public bool IsConnected { get; private set; }

    public bool IsRegistered { get; private set; }

    public void Connect(string host, int port)
    {
      try
      {
        _tcpClient = new TcpClient(host, port);
      }
      catch (SocketException e)
      {
        // A failed connect throws plain ConnectionException in this stub. The library throws its
        // subclass CouldNotConnectException, which code catching ConnectionException also catches.
        throw new ConnectionException("Could not connect to " + host + ":" + port + ".", e);
      }
      _stream = _tcpClient.GetStream();
      IsConnected = true;
      new Thread(SendThread) { IsBackground = true }.Start();
      Raise(OnConnected, EventArgs.Empty);
    }

    public void Login(string nick, string realname, int usermode, string username, string password)
    {
      _nick = nick;
      if (!string.IsNullOrEmpty(password))
      {
        Send("PASS " + password);
      }
      Send("NICK " + nick);
      Send("USER " + username + " " + usermode + " * :" + realname);
    }

    public void RfcJoin(string channel)
    {
      Send("JOIN " + channel);
    }

    /// <summary>
    /// Null when the nick is not in the channel or the channel is not joined.
    /// </summary>
    public ChannelUser GetChannelUser(string channel, string nick)
    {
      lock (_channels)
      {
        Dictionary<string, ChannelUser> users;
        ChannelUser user;
        if (_channels.TryGetValue(channel, out users) && users.TryGetValue(nick, out user))
        {
          return user;
        }
        return null;
      }
    }

    /// <summary>
    /// Reads lines until the connection ends.
    /// </summary>
    public void Listen()
    {
      try
      {
        using (StreamReader reader = new StreamReader(_stream, Encoding))
        {
          string line;
          while ((line = reader.ReadLine()) != null)
          {
            Handle(line);
          }
        }
      }
      catch (IOException) { }
      catch (ObjectDisposedException) { }

      if (!_disconnecting)
      {
        Close();
        Raise(OnConnectionError, EventArgs.Empty);
      }
    }

    public void Disconnect()
    {
      _disconnecting = true;
      Close();
    }

    private void Close()
    {
      IsConnected = false;
      IsRegistered = false;
      _tcpClient.Close();
      lock (_sendQueue)
      {
        Monitor.PulseAll(_sendQueue);
      }
    }

    private void Send(string line)
    {
      lock (_sendQueue)
      {
        _sendQueue.Enqueue(line);
        Monitor.PulseAll(_sendQueue);
      }
    }

    private void SendThread()
    {
      while (true)
      {
        string line;
        lock (_sendQueue)
        {
          while (IsConnected && _sendQueue.Count == 0)
          {
            Monitor.Wait(_sendQueue);
          }
          if (!IsConnected)
          {
            return;
          }
          line = _sendQueue.Dequeue();
        }
        byte[] bytes = Encoding.GetBytes(line + "\r\n");
        try
        {
          _stream.Write(bytes, 0, bytes.Length);
        }
        catch (IOException) { return; }
        catch (ObjectDisposedException) { return; }
        Thread.Sleep(SendDelay);
      }
    }

    private void Handle(string line)
    {
      IrcMessageData data = Parse(line);
      Raise(OnRawMessage, new IrcEventArgs(data));
      switch (data.Command)
      {
        case "PING":
          Send("PONG :" + data.Message);
          break;
        case "001":
          _nick = data.Parameters[0];
          IsRegistered = true;
          Raise(OnRegistered, EventArgs.Empty);
          break;
        case "JOIN":
          Sync(data.Channel, data.Nick, true, false);
          Raise(OnJoin, new JoinEventArgs(data));
          break;
        case "PRIVMSG":
          if (data.Channel != null)
            Raise(OnChannelMessage, new IrcEventArgs(data));
          else if (string.Equals(data.Parameters[0], _nick, StringComparison.OrdinalIgnoreCase))
            Raise(OnQueryMessage, new IrcEventArgs(data));
          break;
        case "ERROR":
          Raise(OnError, new ErrorEventArgs(data));
          break;
        case "353":
          // "<me> <type> <channel> :[@|+]nick ...", '@' marking an operator.
          foreach (string name in data.Message.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries))
          {
            Sync(data.Parameters[2], name.TrimStart('@', '+'), true, name.StartsWith("@"));
          }
          break;
        case "PART":
          Sync(data.Channel, data.Nick, false, false);
          break;
        case "QUIT":
          lock (_channels)
          {
            foreach (string channel in new List<string>(_channels.Keys))
              Sync(channel, data.Nick, false, false);
          }
          break;
        case "MODE":
          if (data.Channel != null)
            SyncModes(data);
          break;
      }
    }

    /// <summary>
    /// "MODE #channel +o-o nick nick": o and v take a nick each.
    /// </summary>
    private void SyncModes(IrcMessageData data)
    {
      bool adding = true;
      int next = 2;
      foreach (char mode in data.Parameters[1])
      {
        if (mode == '+' || mode == '-')
          adding = (mode == '+');
        else if ((mode == 'o' || mode == 'v') && next < data.Parameters.Count)
        {
          string nick = data.Parameters[next++];
          ChannelUser user = GetChannelUser(data.Channel, nick);
          if (mode == 'o' && user != null)
            user.IsOp = adding;
        }
      }
    }

    /// <summary>
    /// Adds or removes a channel's user; this client's own nick adds or removes the channel.
    /// </summary>
    private void Sync(string channel, string nick, bool present, bool isOp)
    {
      if (!ActiveChannelSyncing || channel == null)
        return;
      bool self = string.Equals(nick, _nick, StringComparison.OrdinalIgnoreCase);
      lock (_channels)
      {
        if (!_channels.ContainsKey(channel))
        {
          if (!(present && self))
            return;
          _channels[channel] = new Dictionary<string, ChannelUser>(StringComparer.OrdinalIgnoreCase);
        }
        if (!present && self)
          _channels.Remove(channel);
        else if (!present)
          _channels[channel].Remove(nick);
        else
          _channels[channel][nick] = new ChannelUser() { IsOp = isOp };
      }
    }

    private static IrcMessageData Parse(string line)
    {
      IrcMessageData data = new IrcMessageData() { RawMessage = line, Parameters = new List<string>() };
      string rest = line;
      if (rest.StartsWith(":"))
      {
        int space = rest.IndexOf(' ');
        string prefix = (space < 0) ? rest.Substring(1) : rest.Substring(1, space - 1);
        data.Nick = prefix.Split('!')[0];
        rest = (space < 0) ? "" : rest.Substring(space + 1);
      }
      int trailing = rest.IndexOf(" :");
      string middle = (trailing < 0) ? rest : rest.Substring(0, trailing);
      string[] words = middle.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
      data.Command = (words.Length > 0) ? words[0].ToUpperInvariant() : "";
      for (int i = 1; i < words.Length; i++)
        data.Parameters.Add(words[i]);
      if (trailing >= 0)
        data.Parameters.Add(rest.Substring(trailing + 2));
      if (data.Parameters.Count > 0)
      {
        data.Message = data.Parameters[data.Parameters.Count - 1];
        string first = data.Parameters[0];
        if (first.StartsWith("#") || first.StartsWith("&"))
          data.Channel = first;
      }
      return data;
    }

    private void Raise<T>(EventHandler<T> handler, T e) where T : EventArgs
    {
      if (handler != null)
        handler(this, e);
    }

    private void Raise(EventHandler handler, EventArgs e)
    {
      if (handler != null)
        handler(this, e);
    }
  }
}
