using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using CLROBS;

namespace SyleLin
{
  /// <summary>
  /// Paints the chat lines with GDI+ on a transparent canvas and uploads it into Texture. The
  /// newest message stands at the bottom; the caller holds the lock around every call.
  /// </summary>
  public class GdiPlusRenderer : IDisposable
  {
    /// <summary>
    /// A piece of text in one fill and one outline colour.
    /// </summary>
    private class Run
    {
      public string Text;
      public Color Fill;
      public Color Outline;
    }

    private SyleLinSettings _settings;
    private Bitmap _canvas;
    private Texture _texture;
    private List<IrcManagerMessage> _messages = new List<IrcManagerMessage>();
    private bool _changed = true;
    // Width of one space in the font of the current Draw; Measure leaves trailing spaces out.
    private float _spaceWidth;

    public GdiPlusRenderer(GraphicsSystem gs, SyleLinSettings settings)
    {
      _settings = settings;
      _canvas = new Bitmap(settings.RenderWidth, settings.RenderHeight, PixelFormat.Format32bppArgb);
      _texture = gs.CreateTexture((uint)_canvas.Width, (uint)_canvas.Height, GSColorFormat.BGRA, IntPtr.Zero, false, false);
    }

    public Texture Texture
    {
      get { return _texture; }
    }

    public void AddMessage(IrcManagerMessage message)
    {
      _messages.Add(message);
      _changed = true;
    }

    /// <summary>
    /// Removes the messages that have faded out and repaints while others fade.
    /// </summary>
    public void Update(float seconds)
    {
      if (_settings.MessageFadeOutAfterInSeconds <= 0)
        return;

      int count = _messages.Count;
      _messages.RemoveAll(m => FadeAlpha(m) <= 0);
      if (count != _messages.Count || _messages.Exists(m => FadeAlpha(m) < 1))
        _changed = true;
    }

    public void Draw()
    {
      if (!_changed)
        return;
      _changed = false;

      using (Graphics graphics = Graphics.FromImage(_canvas))
      using (Font font = _settings.Font)
      {
        graphics.Clear(Color.Transparent);
        graphics.SmoothingMode = SmoothingMode.AntiAlias;
        float lineHeight = font.GetHeight(graphics);
        _spaceWidth = "x x".Measure(font).Width - "xx".Measure(font).Width;
        float y = _canvas.Height;
        List<KeyValuePair<float, List<Run>>> placed = new List<KeyValuePair<float, List<Run>>>();

        // From the newest message upwards; the first one that no longer fits is dropped with all
        // older ones.
        for (int i = _messages.Count - 1; i >= 0; i--)
        {
          List<List<Run>> lines = Layout(_messages[i], font);
          if (y - lines.Count * lineHeight < 0)
          {
            _messages.RemoveRange(0, i + 1);
            break;
          }
          y -= lines.Count * lineHeight;
          for (int line = 0; line < lines.Count; line++)
            placed.Add(new KeyValuePair<float, List<Run>>(y + line * lineHeight, lines[line]));
        }

        // The outline is a pass of its own, drawn first under all the text.
        if (_settings.FontOutline)
          placed.ForEach(line => DrawLine(graphics, line.Value, font, line.Key, true));
        placed.ForEach(line => DrawLine(graphics, line.Value, font, line.Key, false));
      }

      BitmapData bits = _canvas.LockBits(new Rectangle(0, 0, _canvas.Width, _canvas.Height), ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb);
      _texture.SetImage(bits.Scan0, GSImageFormat.BGRA, (uint)bits.Stride);
      _canvas.UnlockBits(bits);
    }

    /// <summary>
    /// 1 while a message is not fading, then down to 0 over the fade time.
    /// </summary>
    private float FadeAlpha(IrcManagerMessage message)
    {
      float after = _settings.MessageFadeOutAfterInSeconds;
      if (after <= 0)
        return 1;
      double age = (DateTime.Now - message.ReceiveDate).TotalSeconds;
      return (float)Math.Max(0, Math.Min(1, 1 - (age - after) / _settings.MessageFadeOutTimeInSeconds));
    }

    /// <summary>
    /// Splits a message into lines: horizontally the nickname part, separator and message part
    /// flow on together; vertically the message part starts below the nickname part.
    /// </summary>
    private List<List<Run>> Layout(IrcManagerMessage message, Font font)
    {
      Color nickColor, nickOutline, messageColor, messageOutline;
      RoleColors(message.Source, "Nickname", out nickColor, out nickOutline);
      RoleColors(message.Source, "Message", out messageColor, out messageOutline);
      float alpha = _settings.Opacity * FadeAlpha(message);
      string time = message.ReceiveDate.ToString(_settings.TimeFormat);

      Run nick = new Run() { Text = _settings.NickNameFormat.Replace("{time}", time).Replace("{nick}", message.NickName), Fill = nickColor, Outline = nickOutline };
      Run text = new Run() { Text = _settings.MessageFormat.Replace("{time}", time).Replace("{msg}", message.Message), Fill = messageColor, Outline = messageOutline };
      Run separator = new Run() { Text = _settings.MessageSeparator, Fill = _settings.FontColor, Outline = _settings.FontOutlineColor };
      foreach (Run run in new[] { nick, text, separator })
      {
        run.Fill = Color.FromArgb((int)(run.Fill.A * alpha), run.Fill);
        run.Outline = Color.FromArgb((int)(run.Outline.A * alpha), run.Outline);
      }

      if (_settings.RenderAlignment == RenderAlignment.Horizontal)
        return Wrap(new[] { nick, separator, text }, font);

      List<List<Run>> lines = Wrap(new[] { nick }, font);
      lines.AddRange(Wrap(new[] { text }, font));
      return lines;
    }

    /// <summary>
    /// Breaks the runs after their spaces into lines no wider than the canvas; a word wider than
    /// the canvas stands on a line of its own. The words of one run on one line stay one run.
    /// </summary>
    private List<List<Run>> Wrap(IEnumerable<Run> runs, Font font)
    {
      List<List<Run>> lines = new List<List<Run>>() { new List<Run>() };
      float x = 0;
      foreach (Run run in runs)
      {
        Run piece = null;
        foreach (string word in SplitAfterSpaces(run.Text))
        {
          if (x > 0 && x + Width(word.TrimEnd(), font) > _canvas.Width)
          {
            lines.Add(new List<Run>());
            x = 0;
            piece = null;
          }
          if (piece == null)
          {
            piece = new Run() { Text = "", Fill = run.Fill, Outline = run.Outline };
            lines[lines.Count - 1].Add(piece);
          }
          piece.Text += word;
          x += Width(word, font);
        }
      }
      return lines;
    }

    /// <summary>
    /// Measure leaves out trailing spaces, so they are added at the width of a space.
    /// </summary>
    private float Width(string text, Font font)
    {
      string visible = text.TrimEnd(' ');
      return visible.Measure(font).Width + (text.Length - visible.Length) * _spaceWidth;
    }

    private static IEnumerable<string> SplitAfterSpaces(string text)
    {
      int start = 0;
      for (int i = 1; i <= text.Length; i++)
      {
        if (i == text.Length || (text[i - 1] == ' ' && text[i] != ' '))
        {
          yield return text.Substring(start, i - start);
          start = i;
        }
      }
    }

    /// <summary>
    /// Draws either the outline or the fill of a line's runs.
    /// </summary>
    private void DrawLine(Graphics graphics, List<Run> line, Font font, float y, bool outline)
    {
      float emSize = font.SizeInPoints * graphics.DpiY / 72f;
      float x = 0;
      foreach (Run run in line)
      {
        using (GraphicsPath path = new GraphicsPath())
        {
          path.AddString(run.Text, font.FontFamily, (int)font.Style, emSize, new PointF(x, y), StringFormat.GenericTypographic);
          if (outline)
          {
            using (Pen pen = new Pen(run.Outline, _settings.FontOutlineThickness * 2) { LineJoin = LineJoin.Round })
              graphics.DrawPath(pen, path);
          }
          else
          {
            using (Brush brush = new SolidBrush(run.Fill))
              graphics.FillPath(brush, path);
          }
        }
        x += Width(run.Text, font);
      }
    }

    /// <summary>
    /// A role's colours for its nickname or message part, read by the names of its
    /// SyleLinSettings properties; the outline is its own only where its Different...Outline flag
    /// is set.
    /// </summary>
    private void RoleColors(IrcManagerMessageSource source, string part, out Color fill, out Color outline)
    {
      string role = source.ToString();
      fill = (Color)Setting(role + part + "FontColor");
      outline = (bool)Setting("Different" + role + part + "Outline") ? (Color)Setting(role + part + "FontOutlineColor") : _settings.FontOutlineColor;
    }

    private object Setting(string name)
    {
      return typeof(SyleLinSettings).GetProperty(name).GetValue(_settings);
    }

    public void Dispose()
    {
      _canvas.Dispose();
    }
  }
}
