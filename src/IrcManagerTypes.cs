/*
 * Plain data types passed between the IRC connection and the image source: the connection
 * settings, event arguments for errors and received messages, the role of a message's sender, and
 * the message record that DalraRaIrcImageSource hands on to its renderer.
 */
using System;

namespace SyleLin
{
  #region Event Args

  public class IrcManagerErrorEventArgs : EventArgs
  {
    public string ErrorMessage { get; set; }

    public Exception Exception { get; set; }
  }

  public class IrcManagerMessageReceivedEventArgs : EventArgs
  {

    public IrcManagerMessageReceivedEventArgs()
    {
      // Stamps local time at creation; DalraRaIrcImageSource.MessageReceived does not copy this
      // value and takes its own DateTime.Now when it builds an IrcManagerMessage.
      ReceiveDate = DateTime.Now;
    }

    public IrcManagerMessageSource Source { get; set; }

    public string NickName { get; set; }

    public string Message { get; set; }

    public DateTime ReceiveDate { get; set; }
  }

  #endregion Event Args

  /// <summary>
  /// Filled by StartIrcManager from SyleLinSettings, which supplies one login name for user, nick
  /// and real name alike.
  /// </summary>
  public class IrcManagerSettings
  {
    public string HostName { get; set; }

    public int Port { get; set; }

    public string UserName { get; set; }

    public string NickName { get; set; }

    public string RealName { get; set; }

    public string Password { get; set; }

    public string BroadcasterNickName { get; set; }

    public string ChannelName { get; set; }
  }

  #region IrcManager Helper-Classes

  /// <summary>
  /// Source of a received message
  /// </summary>
  public enum IrcManagerMessageSource
  {
    /// <summary>
    /// Values are fixed at 0 to 4, so stored or compared integers keep their meaning even if
    /// members are reordered.
    /// </summary>
    Broadcaster = 0,
    Moderator = 1,
    Friend = 2,
    Foe = 3,
    User = 4
  }

  /// <summary>
  /// Helper class used in IrcManager
  /// </summary>
  public class IrcManagerMessage
  {
    public IrcManagerMessageSource Source { get; set; }

    public string NickName { get; set; }

    public string Message { get; set; }

    public DateTime ReceiveDate { get; set; }
  }
  #endregion IrcManager Helper-Classes
}
