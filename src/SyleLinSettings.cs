/*
 * Wraps one source's CLROBS.XElement as typed properties: most getters read a keyed value with a
 * default on every call and most setters write straight back, so nothing is cached and two
 * instances over the same element see each other's changes. Numeric values are clamped on both
 * read and write, so an out-of-range stored value still comes back in range. Nickname lists are
 * stored as one string joined by a shared separator. DalraRaIrcImageSource reads the render size,
 * IRC login and the four nickname lists from here whenever it rebuilds its renderer and IRC
 * connection.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq; // metoden ToList()


namespace SyleLin
{
  /// <summary>
  /// Stored as an integer: Custom is 0 and the next member follows as 1.
  /// </summary>
  public enum LoginPreset
  {
    Custom = 0,
    Twitch
  };

  public enum RenderAlignment
  {
    Horizontal = 0,
    Vertical
  };

  public class SyleLinSettings
  {
    /// <summary>
    /// The source's own settings element; every instance property except ObsDefinedWidth and
    /// ObsDefinedHeight reads and writes this element directly.
    /// </summary>
    private CLROBS.XElement _config;

    // *! string constants !* //
    static private string _stringListSeparator = "}!# SLS *!{"; // ("nickname1,nickname2,nickname3)    

    /// <summary>
    /// The field is static, so changing it affects every list property of every instance, and a
    /// list stored with the old separator would then read back as one single entry.
    /// </summary>
    static public string StringListSeparator
    {
      get { return _stringListSeparator; }
      set { _stringListSeparator = value; }
    }

    public LoginPreset LoginPreset
    {
      get
      {
        // Defaults to the second preset when nothing is stored; the integer is cast directly, so
        // an unknown stored number yields an enum value with no name.
        return (LoginPreset)_config.GetInt("loginPreset", (int)LoginPreset.Twitch);
      }
      set
      {
        _config.SetFloat("loginPreset", (int)value);
      }
    }

    public string IrcServer
    {
      get
      {
        // Defaults to a public chat host; StartIrcManager copies the value into
        // IrcManagerSettings.HostName.
        return _config.GetString("ircServer", "irc.twitch.tv");
      }
      set
      {
        _config.SetString("ircServer", value);       
      }
    }

    public int IrcServerPort
    {
      get
      {
        // Defaults to 6667 and is not clamped, so any stored integer is passed on as the port.
        return _config.GetInt("ircServerPort", 6667);
      }
      set
      {
        _config.SetInt("ircServerPort", value);        
      }
    }

    public string IrcServerChannelName
    {
      get
      {
        // Empty when unset and handed unchanged to IrcManagerSettings.ChannelName.
        return _config.GetString("ircServerChannelName", "");
      }
      set
      {
        _config.SetString("ircServerChannelName", value);
      }
    }

    public string BroadcasterNickName
    {
      get
      {
        // Empty when unset; StartIrcManager passes it as IrcManagerSettings.BroadcasterNickName.
        return _config.GetString("broadcasterNickName", "");
      }
      set
      {
        _config.SetString("broadcasterNickName", value);
      }
    }

    /// <summary>
    /// Server login
    /// </summary>
    public string IrcServerNickName
    {
      get
      {
        // StartIrcManager uses this one value for the IRC user name, nickname and real name.
        return _config.GetString("ircServerNickName", string.Empty);
      }
      set 
      {
        _config.SetString("ircServerNickName", value);        
      }
    }    

    /// <summary>
    /// Server password
    /// </summary>
    public string IrcServerPassword
    {
      get
      {
        // Returned as stored, empty when unset, and copied into IrcManagerSettings.Password.
        return _config.GetString("ircServerPassword", string.Empty);
      }
      set
      {
        _config.SetString("ircServerPassword", value);      
      }
    }

    /// <summary>
    /// Reads and writes cx on the parent element, not on this source's own element, and has no
    /// default; DalraRaIrcImageSource.UpdateSettings sets it to RenderWidth so the two stay equal.
    /// </summary>
    public int ObsDefinedWidth
    {
      get { return _config.Parent.GetInt("cx"); }
      set { _config.Parent.SetInt("cx", value); }
    }

    /// <summary>
    /// Same as ObsDefinedWidth, using cy on the parent element, kept equal to RenderHeight.
    /// </summary>
    public int ObsDefinedHeight
    {
      get { return _config.Parent.GetInt("cy"); }
      set { _config.Parent.SetInt("cy", value); }
    }

    /// <summary>
    /// Use clamp to texture resolution
    /// </summary>
    public int RenderWidth
    {
      get
      {
        // With 32 when unset, a stored 5000 reads as 4096 and a stored 8 as 16, because the clamp
        // runs on read as well as write.
        return Math.Max(16, Math.Min(_config.GetInt("renderWidth", 32), 4096));
      }
      set
      {
        _config.SetInt("renderWidth", Math.Max(16, Math.Min(value, 4096)));
      }
    }
    
    /// <summary>
    /// Use clamp to texture resolution
    /// </summary>
    public int RenderHeight
    {
      get
      {
        // Same bounds and default as RenderWidth, applied independently of it.
        return Math.Max(16, Math.Min(_config.GetInt("renderHeight", 32), 4096));
      }
      set
      {
        _config.SetInt("renderHeight", Math.Max(16, Math.Min(value, 4096)));
      }
    }

    public RenderAlignment RenderAlignment
    {
      get
      {
        // Only a stored 0 maps to Horizontal; any other number, for example 1 or 7, reads as
        // Vertical, so the result is always one of the two named values.
        int value = _config.GetInt("renderAlignment", (int)RenderAlignment.Horizontal);

        if (value == (int)RenderAlignment.Horizontal)
          return RenderAlignment.Horizontal;
        else
          return RenderAlignment.Vertical;
      }
      set
      {
        _config.SetInt("renderAlignment", (int)value);
      }
    }

    /// <summary>
    /// Font
    /// </summary>
    public Font Font
    {
      get 
      {
        // Builds a new Font from the three stored parts on every call; Font is disposable, so each
        // returned object belongs to the caller.
        return new Font(FontFamily, FontSize, FontStyle); 
      }
      set 
      {
        // The font is split into family name, style and size, each stored through its own
        // property, so the size passes the 6..200 clamp: a 300-point font is saved as 200.
        FontFamily = value.FontFamily;
        FontStyle = value.Style;
        FontSize = value.Size;
      }
    }

    public FontFamily FontFamily
    {
      get
      {
        // Creates a FontFamily from the stored name, Arial by default; System.Drawing throws if no
        // installed family has that name.
        return new FontFamily(_config.GetString("fontFamily", "Arial"));
      }
      set 
      {
        // Only the family name is stored, not the family object.
        _config.SetString("fontFamily", value.Name);
      }
    }

    public FontStyle FontStyle
    {
      get
      {
        // Stored as the integer flag value, so combined styles such as bold plus italic survive
        // the round trip.
        return (FontStyle)_config.GetInt("fontStyle", (int)FontStyle.Regular);      
      }
      set 
      {
        _config.SetInt("fontStyle", (int)value);
      }
    }

    public float FontSize
    {
      get
      {
        // Clamped to 6..200 points with 12 as default; a stored 2 reads as 6.
        return Math.Max(6f, Math.Min(_config.GetFloat("fontSize", 12), 200));
      }
      set
      {
        _config.SetFloat("fontSize", Math.Max(6f, Math.Min(value, 200)));
      }
    }

    public Color FontColor
    {
      get
      {
        // Colors are stored as 32-bit ARGB integers through ToArgb and rebuilt with FromArgb, so
        // alpha is kept; white is the default.
        return Color.FromArgb(_config.GetColor("fontColor", Color.White.ToArgb()));        
      }
      set
      {
        _config.SetColor("fontColor", value.ToArgb());
      }
    }

    // font outline is a separate render pass
    public bool FontOutline
    {
      get
      {
        // Any non-zero stored value counts as true, and it is on by default.
        return (_config.GetInt("fontOutline", 1) != 0);
      }
      set 
      {
        _config.SetInt("fontOutline", value ? 1 : 0);
      }
    }

    public int FontOutlineThickness
    {
      get
      {
        // Clamped to 1..16 with 2 as default, so a stored 0 reads as 1.
        return Math.Max(1, Math.Min(_config.GetInt("fontOutlineThickness", 2), 16));        
      }
      set
      {
        _config.SetInt("fontOutlineThickness", Math.Max(1, Math.Min(value, 16)));        
      }
    }

    public Color FontOutlineColor
    {
      get
      {
        // Black by default, stored as ARGB like the other colors.
        return Color.FromArgb(_config.GetColor("fontOutlineColor", Color.Black.ToArgb()));        
      }
      set 
      {
        _config.SetColor("fontOutlineColor", value.ToArgb());
      }
    }

    // ---
    // BROADCASTER
    // - nickname
    public Color BroadcasterNicknameFontColor
    {
      // Each of the five roles in IrcManagerMessageSource has the same six settings under its own
      // keys: nickname and message color, white by default; an override flag for each, off by
      // default; and an outline color for each, black by default.
      get
      {
        return Color.FromArgb(_config.GetColor("broadcasterNicknameFontColor", Color.White.ToArgb()));
      }
      set
      {
        _config.SetColor("broadcasterNicknameFontColor", value.ToArgb());
      }
    }

    public bool DifferentBroadcasterNicknameOutline
    {
      get
      {
        // Off unless a non-zero value is stored; the setter writes only 0 or 1.
        return (_config.GetInt("differentBroadcasterNicknameOutline", 0) != 0);
      }
      set
      {
        _config.SetInt("differentBroadcasterNicknameOutline", value ? 1 : 0);
      }
    }

    public Color BroadcasterNicknameFontOutlineColor
    {
      get 
      {
        return Color.FromArgb(_config.GetColor("broadcasterNicknameFontOutlineColor", Color.Black.ToArgb())); 
      }
      set
      {
        _config.SetColor("broadcasterNicknameFontOutlineColor", value.ToArgb());        
      }
    }

    // - message
    public Color BroadcasterMessageFontColor
    {
      get
      {
        // The message color is kept apart from the nickname color, so the two parts of one line
        // can differ.
        return Color.FromArgb(_config.GetColor("broadcasterMessageFontColor", Color.White.ToArgb()));        
      }
      set
      {
        _config.SetColor("broadcasterMessageFontColor", value.ToArgb());
      }
    }

    public bool DifferentBroadcasterMessageOutline
    {
      get
      {
        return (_config.GetInt("differentBroadcasterMessageOutline", 0) != 0); 
      }
      set
      {
        _config.SetInt("differentBroadcasterMessageOutline", value ? 1 : 0);
      }
    }

    public Color BroadcasterMessageFontOutlineColor
    {
      get
      {
        return Color.FromArgb(_config.GetColor("broadcasterMessageFontOutlineColor", Color.Black.ToArgb())); 
      }
      set
      {
        _config.SetColor("broadcasterMessageFontOutlineColor", value.ToArgb());        
      }
    }

    // ..
    // MODERATOR
    // - nickname
    public Color ModeratorNicknameFontColor
    {
      get
      {
        // Moderator settings follow the broadcaster pattern with their own keys.
        return Color.FromArgb(_config.GetColor("moderatorNicknameFontColor", Color.White.ToArgb()));
      }
      set
      {
        _config.SetColor("moderatorNicknameFontColor", value.ToArgb());
      }
    }

    public bool DifferentModeratorNicknameOutline
    {
      get
      {
        return (_config.GetInt("differentModeratorNicknameOutline", 0) != 0);
      }
      set
      {
        _config.SetInt("differentModeratorNicknameOutline", value ? 1 : 0);
      }
    }

    public Color ModeratorNicknameFontOutlineColor
    {
      get
      {
        return Color.FromArgb(_config.GetColor("moderatorNicknameFontOutlineColor", Color.Black.ToArgb()));  
      }
      set
      {
        _config.SetColor("moderatorNicknameFontOutlineColor", value.ToArgb());        
      }
    }

    // - message
    public Color ModeratorMessageFontColor
    {
      get
      {
        return Color.FromArgb(_config.GetColor("moderatorMessageFontColor", Color.White.ToArgb()));        
      }
      set
      {
        _config.SetColor("moderatorMessageFontColor", value.ToArgb());
      }
    }

    public bool DifferentModeratorMessageOutline
    {
      get
      {
        return (_config.GetInt("differentModeratorMessageOutline", 0) != 0); 
      }
      set
      {
        _config.SetInt("differentModeratorMessageOutline", value ? 1 : 0);
      }
    }

    public Color ModeratorMessageFontOutlineColor
    {
      get
      {
        return Color.FromArgb(_config.GetColor("moderatorMessageFontOutlineColor", Color.Black.ToArgb())); 
      }
      set
      {
        _config.SetColor("moderatorMessageFontOutlineColor", value.ToArgb());        
      }
    }

    // ..
    // FRIEND
    // - nickname
    public Color FriendNicknameFontColor
    {
      get
      {
        // Friend settings follow the same pattern with their own keys.
        return Color.FromArgb(_config.GetColor("friendNicknameFontColor", Color.White.ToArgb()));
      }
      set
      {
        _config.SetColor("friendNicknameFontColor", value.ToArgb());
      }
    }

    public bool DifferentFriendNicknameOutline
    {
      get
      {
        return (_config.GetInt("differentFriendNicknameOutline", 0) != 0);
      }
      set
      {
        _config.SetInt("differentFriendNicknameOutline", value ? 1 : 0);
      }
    }

    public Color FriendNicknameFontOutlineColor
    {
      get
      {
        return Color.FromArgb(_config.GetColor("friendNicknameFontOutlineColor", Color.Black.ToArgb()));
      }
      set
      {
        _config.SetColor("friendNicknameFontOutlineColor", value.ToArgb());
      }
    }

    // - message
    public Color FriendMessageFontColor
    {
      get
      {
        return Color.FromArgb(_config.GetColor("friendMessageFontColor", Color.White.ToArgb()));        
      }
      set
      {
        _config.SetColor("friendMessageFontColor", value.ToArgb());
      }
    }

    public bool DifferentFriendMessageOutline
    {
      get
      {
        return (_config.GetInt("differentFriendMessageOutline", 0) != 0); 
      }
      set
      {
        _config.SetInt("differentFriendMessageOutline", value ? 1 : 0);
      }
    }

    public Color FriendMessageFontOutlineColor
    {
      get
      {
        return Color.FromArgb(_config.GetColor("friendMessageFontOutlineColor", Color.Black.ToArgb())); 
      }
      set
      {
        _config.SetColor("friendMessageFontOutlineColor", value.ToArgb());        
      }
    }

    // FOE
    // - nickname
    public Color FoeNicknameFontColor
    {
      get
      {
        // Foe settings follow the same pattern with their own keys.
        return Color.FromArgb(_config.GetColor("foeNicknameFontColor", Color.White.ToArgb()));
      }
      set
      {
        _config.SetColor("foeNicknameFontColor", value.ToArgb());
      }
    }

    public bool DifferentFoeNicknameOutline
    {
      get
      {
        return (_config.GetInt("differentFoeNicknameOutline", 0) != 0);
      }
      set
      {
        _config.SetInt("differentFoeNicknameOutline", value ? 1 : 0);
      }
    }

    public Color FoeNicknameFontOutlineColor
    {
      get
      {
        return Color.FromArgb(_config.GetColor("foeNicknameFontOutlineColor", Color.Black.ToArgb()));
      }
      set
      {
        _config.SetColor("foeNicknameFontOutlineColor", value.ToArgb());
      }
    }

    // - message
    public Color FoeMessageFontColor
    {
      get
      {
        return Color.FromArgb(_config.GetColor("foeMessageFontColor", Color.White.ToArgb()));        
      }
      set
      {
        _config.SetColor("foeMessageFontColor", value.ToArgb());
      }
    }

    public bool DifferentFoeMessageOutline
    {
      get
      {
        return (_config.GetInt("differentFoeMessageOutline", 0) != 0); 
      }
      set
      {
        _config.SetInt("differentFoeMessageOutline", value ? 1 : 0);
      }
    }

    public Color FoeMessageFontOutlineColor
    {
      get
      {
        return Color.FromArgb(_config.GetColor("foeMessageFontOutlineColor", Color.Black.ToArgb())); 
      }
      set
      {
        _config.SetColor("foeMessageFontOutlineColor", value.ToArgb());        
      }
    }

    // ---


    // USER
    // - nickname
    public Color UserNicknameFontColor
    {
      get
      {
        // User settings follow the same pattern with their own keys.
        return Color.FromArgb(_config.GetColor("userNicknameFontColor", Color.White.ToArgb()));
      }
      set
      {
        _config.SetColor("userNicknameFontColor", value.ToArgb());
      }
    }

    public bool DifferentUserNicknameOutline
    {
      get
      {
        return (_config.GetInt("differentUserNicknameOutline", 0) != 0);
      }
      set
      {
        _config.SetInt("differentUserNicknameOutline", value ? 1 : 0);
      }
    }

    public Color UserNicknameFontOutlineColor
    {
      get
      {
        return Color.FromArgb(_config.GetColor("userNicknameFontOutlineColor", Color.Black.ToArgb()));
      }
      set
      {
        _config.SetColor("userNicknameFontOutlineColor", value.ToArgb());
      }
    }

    // - message
    public Color UserMessageFontColor
    {
      get
      {
        return Color.FromArgb(_config.GetColor("userMessageFontColor", Color.White.ToArgb()));
      }
      set
      {
        _config.SetColor("userMessageFontColor", value.ToArgb());
      }
    }

    public bool DifferentUserMessageOutline
    {
      get
      {
        return (_config.GetInt("differentUserMessageOutline", 0) != 0);
      }
      set
      {
        _config.SetInt("differentUserMessageOutline", value ? 1 : 0);
      }
    }

    public Color UserMessageFontOutlineColor
    {
      get
      {
        return Color.FromArgb(_config.GetColor("userMessageFontOutlineColor", Color.Black.ToArgb()));
      }
      set
      {
        _config.SetColor("userMessageFontOutlineColor", value.ToArgb());
      }
    }
    // ---

    public string NickNameFormat
    {
      get
      {
        // Returns the stored pattern, or one made of {time}, {nick} and a trailing colon when
        // unset; the text is not checked here.
        return _config.GetString("nickNameFormat", "{time}{nick}:");
      }
      set
      {
        _config.SetString("nickNameFormat", value);
      }
    }

    public string MessageFormat
    {
      get
      {
        // Same as NickNameFormat, with {time} and {msg} as default.
        return _config.GetString("messageFormat", "{time}{msg}");
      }
      set
      {
        _config.SetString("messageFormat", value);
      }
    }

    public string MessageSeparator
    {
      get
      {      
        // The default puts spaces around a » sign, and leading and trailing spaces are returned
        // unchanged.
        return _config.GetString("messageSeparator", "  » ");      
      }
      set
      {
        _config.SetString("messageSeparator", value);        
      }
    }

    public string TimeFormat
    {
      get
      {
        // Returned as stored, with H:mm| as default; it is not validated here.
        return _config.GetString("timeFormat", "H:mm|");        
      }
      set
      {
        _config.SetString("timeFormat", value);
      }
    }

    /// <summary>
    ///  in seconds (0 = no fade out)
    /// </summary>
    public float MessageFadeOutAfterInSeconds
    {
      get
      {
        // Clamped to 0..3600 seconds with a default of 150, so the wait is never negative and at
        // most an hour.
        return Math.Max(0, Math.Min(_config.GetFloat("messageFadeOutAfterInSeconds", 150f), 3600f));        
      }
      set
      {
        _config.SetFloat("messageFadeOutAfterInSeconds", Math.Max(0, Math.Min(value, 3600)));
      }
    }

    /// <summary>
    /// in seconds
    /// </summary>
    public float MessageFadeOutTimeInSeconds
    {
      get
      {
        // Clamped to 0.1..10 seconds with a default of 2.5, so the duration stays above zero even
        // if 0 is stored.
        return Math.Max(0.1f, Math.Min(_config.GetFloat("messageFadeOutTimeInSeconds", 2.5f), 10f));
      }
      set
      {
        _config.SetFloat("messageFadeOutTimeInSeconds", Math.Max(0.1f, Math.Min(value, 10f)));
      }
    }

    /// <summary>
    /// StartIrcManager copies this list and the friend, foe and ignore lists into the IrcManager
    /// each time it starts one.
    /// </summary>
    public List<string> ModeratorList
    {
      get
      {
        // Read without a default; null, empty and whitespace-only text all give an empty list.
        string value = _config.GetString("moderatorList");

        // Convert string to list
        if (!string.IsNullOrWhiteSpace(value))
        {
          // Change comma string to list           
          var stringArray = value.Split(new string[] { _stringListSeparator }, StringSplitOptions.RemoveEmptyEntries);
          // The split uses RemoveEmptyEntries, so two separators in a row or one at either end add
          // no blank entry; a, separator, b becomes [a, b]. Entries are not trimmed.
          if (stringArray != null && stringArray.Length > 0)
          {
            // A new list is returned each time, so adding to it changes nothing stored until it is
            // assigned back through the setter.
            return stringArray.ToList<string>();
          }
        }

        return new List<string>();
      }
      set
      {
        // A null list is stored as an empty string; otherwise the entries are joined with the
        // separator, so a name that itself contains the separator would read back as two entries.
        _config.SetString("moderatorList", (value == null) ? "" : string.Join(_stringListSeparator, value));
      }
    }

    /// <summary>
    /// Same storage and parsing as ModeratorList, under its own key.
    /// </summary>
    public List<string> FriendList
    {
      get
      {
        string value = _config.GetString("friendList");

        // Convert string to list
        if (!string.IsNullOrWhiteSpace(value))
        {
          // Change comma string to list
          var stringArray = value.Split(new string[] { _stringListSeparator }, StringSplitOptions.RemoveEmptyEntries);
          if (stringArray != null && stringArray.Length > 0)
          {
            return stringArray.ToList<string>();
          }
        }

        return new List<string>();
      }
      set
      {
        _config.SetString("friendList", (value == null) ? "" : string.Join(_stringListSeparator, value));
      }
    }

    // Foe
    public List<string> FoeList
    {
      // Same storage and parsing as ModeratorList, under its own key.
      get
      {
        string value = _config.GetString("foeList");

        // Convert string to list
        if (!string.IsNullOrWhiteSpace(value))
        {
          // Change comma string to list
          var stringArray = value.Split(new string[] { _stringListSeparator }, StringSplitOptions.RemoveEmptyEntries);
          if (stringArray != null && stringArray.Length > 0)
          {
            return stringArray.ToList<string>();
          }
        }

        return new List<string>();
      }
      set
      {
        _config.SetString("foeList", (value == null) ? "" : string.Join(_stringListSeparator, value));
      }
    }
    // Foe

    // Ignore
    public List<string> IgnoreList
    {
      // Same storage and parsing as ModeratorList, under its own key.
      get
      {
        string value = _config.GetString("ignoreList");

        // Convert string to list
        if (!string.IsNullOrWhiteSpace(value))
        {
          // Change comma string to list
          var stringArray = value.Split(new string[] { _stringListSeparator }, StringSplitOptions.RemoveEmptyEntries);
          if (stringArray != null && stringArray.Length > 0)
          {
            return stringArray.ToList<string>();
          }
        }

        return new List<string>();
      }
      set
      {
        _config.SetString("ignoreList", (value == null) ? "" : string.Join(_stringListSeparator, value));
      }
    }
    // Ignore

    // Opacity
    public float Opacity
    {
      get
      {
        // Clamped to 0..1 with 1 as default; a stored 1.5 reads as 1.
        return Math.Max(0, Math.Min(_config.GetFloat("opacity", 1), 1));
      }
      set
      {
        _config.SetFloat("opacity", Math.Max(0, Math.Min(value, 1)));        
      }
    }    

    // Show Irc Log dialog
    public bool ShowLogDialog
    {
      get
      {
        // Only a stored value of exactly 1 reads as true, while the outline flags accept any
        // non-zero value; StartIrcManager opens the log dialog when this is set.
        return (_config.GetInt("showLogDialog", 0) == 1);
      }
      set
      {
        _config.SetInt("showLogDialog", value ? 1 : 0);
      }
    }

    public SyleLinSettings(CLROBS.XElement config)
    {
      // Keeps the element as given without reading it, so every property reflects later changes
      // made to it.
      _config = config;
    }
  }
}
