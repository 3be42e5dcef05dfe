using System;
using System.IO;
using System.Net.Sockets;
using System.Text;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace SyleLin.Tests
{
  /// <summary>
  /// A plain second IRC client on the local ngircd (stubs/ngircd.conf): it joins a channel, writes
  /// lines and waits for what the server relays.
  /// </summary>
  public class IrcTestClient : IDisposable
  {
    public const string Password = "oauth:localtest";

    private TcpClient _tcpClient;
    private StreamReader _reader;

    public IrcTestClient(string nick, string channel)
    {
      _tcpClient = new TcpClient("127.0.0.1", 6667) { ReceiveTimeout = 15000 };
      _reader = new StreamReader(_tcpClient.GetStream(), Encoding.UTF8);
      Send("PASS " + Password);
      Send("NICK " + nick);
      Send("USER " + nick + " 0 * :" + nick);
      WaitFor(" 001 ");
      Send("JOIN " + channel);
      WaitFor(" 366 ");
    }

    public static IrcManagerSettings Settings(string nick, string channelName)
    {
      return new IrcManagerSettings()
      {
        HostName = "127.0.0.1",
        Port = 6667,
        NickName = nick,
        UserName = nick,
        RealName = nick,
        Password = Password,
        ChannelName = channelName
      };
    }

    public void Send(string line)
    {
      byte[] bytes = Encoding.UTF8.GetBytes(line + "\r\n");
      _tcpClient.GetStream().Write(bytes, 0, bytes.Length);
    }

    /// <summary>
    /// Reads until a line holds all the texts and returns it; fails after 15 s without one.
    /// </summary>
    public string WaitFor(params string[] texts)
    {
      while (true)
      {
        string line = _reader.ReadLine();
        if (line == null)
          throw new IOException("The server closed the connection.");
        if (line.StartsWith("PING"))
          Send("PONG" + line.Substring(4));
        if (Array.TrueForAll(texts, t => line.Contains(t)))
          return line;
      }
    }

    public void Dispose()
    {
      _tcpClient.Close();
    }
  }
}
