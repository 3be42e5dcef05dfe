/*
 * Checks the GDI+ renderer by drawing its texture through DrawSprite into a bitmap, then picking
 * out pixels whose RGB lies close to a given colour. Settings fixes a 600x200 area with no
 * outline, red nicknames and blue friend messages, and each test adjusts these before building a
 * renderer. The tests cover opacity and fade-out, which outline colour each role gets, and the
 * layout of nickname and message for both alignments.
 */
using System;
using System.Drawing;
using System.Linq;
using CLROBS;
using Xunit;

namespace SyleLin.Tests
{
  public class GdiPlusRendererTests
  {
    private static readonly Color Nick = Color.FromArgb(255, 255, 0, 0);
    private static readonly Color Text = Color.FromArgb(255, 0, 0, 255);

    private static SyleLinSettings Settings()
    {
      SyleLinSettings settings = new SyleLinSettings(new XElement(new XElement(null)));
      settings.RenderWidth = 600;
      settings.RenderHeight = 200;
      settings.FontOutline = false;
      settings.FontSize = 28;
      settings.FriendNicknameFontColor = Nick;
      settings.FriendMessageFontColor = Text;
      return settings;
    }

    /// <summary>
    /// Draws the renderer's texture as the source's Render does and returns the pixels near the
    /// colour, whatever their alpha, and the alpha most of them have.
    /// </summary>
    private static Point[] Pixels(GdiPlusRenderer renderer, Color color, out int alpha)
    {
      // Each call uses a new transparent target, so pixels from an earlier draw never mix in.
      GraphicsSystem.Instance.Target = new Bitmap(600, 200);
      renderer.Draw();
      // With 0xffffffff the stub's colour matrix scales every channel by 1, so the texture reaches
      // the target unchanged apart from blending.
      GraphicsSystem.Instance.DrawSprite(renderer.Texture, 0xffffffff, 0, 0, 600, 200);
      Bitmap target = GraphicsSystem.Instance.Target;
      // "Near" means the absolute R, G and B differences sum to less than 8. Anti-aliased edge
      // pixels that are mixed with another colour are left out, while any alpha above 0 counts.
      Point[] points = Enumerable.Range(0, 600 * 200).Select(i => new Point(i % 600, i / 600))
        .Where(p => { Color c = target.GetPixel(p.X, p.Y); return c.A > 0 && Math.Abs(c.R - color.R) + Math.Abs(c.G - color.G) + Math.Abs(c.B - color.B) < 8; })
        .ToArray();
      // The alpha shared by the most matching pixels. With no matches, FirstOrDefault gives 0.
      alpha = points.GroupBy(p => target.GetPixel(p.X, p.Y).A).OrderByDescending(g => g.Count()).Select(g => (int)g.Key).FirstOrDefault();
      return points;
    }

    [Fact]
    public void MessageIsDrawnInItsRoleColoursAndFadesOut()
    {
      SyleLinSettings settings = Settings();
      settings.Opacity = 0.5f;
      settings.MessageFadeOutAfterInSeconds = 60;
      settings.MessageFadeOutTimeInSeconds = 10;
      GdiPlusRenderer renderer = new GdiPlusRenderer(GraphicsSystem.Instance, settings);
      IrcManagerMessage message = new IrcManagerMessage() { Source = IrcManagerMessageSource.Friend, NickName = "pal", Message = "hello", ReceiveDate = DateTime.Now };
      renderer.AddMessage(message);
      int alpha;
      Assert.NotEmpty(Pixels(renderer, Nick, out alpha));
      // Opacity 0.5 of 255 is 127.5, hence the range 125 to 129.
      Assert.InRange(alpha, 125, 129);
      Assert.NotEmpty(Pixels(renderer, Text, out alpha));

      // Halfway through the fade, at half the opacity.
      message.ReceiveDate = DateTime.Now.AddSeconds(-65);
      // The fade starts after 60 s and lasts 10 s. At 65 s it is 5 of 10 seconds through, and half
      // of 127.5 is about 64. Update is called so the renderer looks at ReceiveDate again.
      renderer.Update(0.03f);
      Pixels(renderer, Nick, out alpha);
      Assert.InRange(alpha, 60, 67);

      message.ReceiveDate = DateTime.Now.AddSeconds(-71);
      renderer.Update(0.03f);
      // At 71 s the fade ended at 70 s, so neither colour may remain.
      Assert.Empty(Pixels(renderer, Nick, out alpha));
      Assert.Empty(Pixels(renderer, Text, out alpha));
    }

    [Fact]
    public void OutlineIsTheRolesOwnOnlyWhereItsFlagIsSet()
    {
      SyleLinSettings settings = Settings();
      settings.FontOutline = true;
      settings.FontOutlineColor = Color.Yellow;
      // Only the nickname has its own outline. The message must fall back to the general yellow,
      // and its own magenta must never appear.
      settings.DifferentFriendNicknameOutline = true;
      settings.FriendNicknameFontOutlineColor = Color.Lime;
      settings.FriendMessageFontOutlineColor = Color.Magenta;
      GdiPlusRenderer renderer = new GdiPlusRenderer(GraphicsSystem.Instance, settings);
      renderer.AddMessage(new IrcManagerMessage() { Source = IrcManagerMessageSource.Friend, NickName = "pal", Message = "hello", ReceiveDate = DateTime.Now });
      int alpha;
      Point[] nickOutline = Pixels(renderer, Color.Lime, out alpha);
      Point[] messageOutline = Pixels(renderer, Color.Yellow, out alpha);
      Assert.NotEmpty(nickOutline);
      // The yellow outline reaches further right than the lime one, which ties yellow to the
      // message drawn after the nickname.
      Assert.True(messageOutline.Max(p => p.X) > nickOutline.Max(p => p.X));
      Assert.Empty(Pixels(renderer, Color.Magenta, out alpha));
    }

    [Fact]
    public void MessageStandsBesideOrBelowTheNickname()
    {
      foreach (RenderAlignment alignment in new[] { RenderAlignment.Horizontal, RenderAlignment.Vertical })
      {
        SyleLinSettings settings = Settings();
        settings.RenderAlignment = alignment;
        GdiPlusRenderer renderer = new GdiPlusRenderer(GraphicsSystem.Instance, settings);
        renderer.AddMessage(new IrcManagerMessage() { Source = IrcManagerMessageSource.Friend, NickName = "pal", Message = "hello", ReceiveDate = DateTime.Now });
        int alpha;
        Point[] nick = Pixels(renderer, Nick, out alpha);
        Point[] text = Pixels(renderer, Text, out alpha);
        if (alignment == RenderAlignment.Horizontal)
          Assert.True(nick.Max(p => p.X) < text.Min(p => p.X) && nick.Max(p => p.Y) > text.Min(p => p.Y));
        else
          Assert.True(nick.Max(p => p.Y) < text.Min(p => p.Y));
        // The newest message stands at the bottom.
        Assert.InRange(text.Max(p => p.Y), 160, 199);
      }
    }
  }
}
