// The host's part and no more: loads the plug-in, configures and creates one "DalraRa Irc"
// source, and shows what it renders, as the streaming program would.
using System;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using CLROBS;

namespace Example
{
  public static class Program
  {
    [STAThread]
    public static void Main()
    {
      new SyleLin.SyleLin().LoadPlugin();
      AbstractImageSourceFactory factory = API.Instance.ImageSourceFactories.Single(f => f.ClassName == "DalraRaIrcImageSource");

      XElement data = new XElement(new XElement(null));
      if (!factory.ShowConfiguration(data))
        return;
      ImageSource source = factory.Create(data);

      Form window = new Form() { Text = factory.DisplayName, ClientSize = new Size(640, 480) };
      PictureBox picture = new PictureBox() { Dock = DockStyle.Fill, BackColor = Color.DimGray, SizeMode = PictureBoxSizeMode.Zoom };
      Button properties = new Button() { Text = "Properties", Dock = DockStyle.Bottom };
      properties.Click += (s, e) =>
      {
        if (factory.ShowConfiguration(data))
          source.UpdateSettings();
      };
      window.Controls.Add(picture);
      window.Controls.Add(properties);

      // About 30 frames a second; the source draws its sprite into the bitmap that the window shows.
      Stopwatch clock = Stopwatch.StartNew();
      Timer timer = new Timer() { Interval = 33 };
      timer.Tick += (s, e) =>
      {
        int cx = data.Parent.GetInt("cx");
        int cy = data.Parent.GetInt("cy");
        Bitmap frame = new Bitmap(cx, cy);
        GraphicsSystem.Instance.Target = frame;
        source.Tick((float)clock.Elapsed.TotalSeconds);
        clock.Restart();
        source.Render(0, 0, cx, cy);
        Image shown = picture.Image;
        picture.Image = frame;
        if (shown != null)
          shown.Dispose();
      };
      window.FormClosed += (s, e) =>
      {
        timer.Stop();
        ((IDisposable)source).Dispose();
      };
      timer.Start();
      Application.Run(window);
    }
  }
}
