// Stand-in for the host program's managed plug-in API (namespace CLROBS). The host itself is not
// rebuilt: this holds only the members that the plug-in and the example host call, and draws
// sprites with System.Drawing into a bitmap instead of on a GPU.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.Runtime.InteropServices;

namespace CLROBS
{
  public abstract class AbstractPlugin
  {
    public string Name { get; set; }

    public string Description { get; set; }

    public abstract bool LoadPlugin();
  }

  /// <summary>
  /// Keeps the factories that plug-ins register, so that the host can offer them.
  /// </summary>
  public class API
  {
    private static readonly API _instance = new API();
    private readonly List<AbstractImageSourceFactory> _imageSourceFactories = new List<AbstractImageSourceFactory>();

    public static API Instance { get { return _instance; } }

    public IList<AbstractImageSourceFactory> ImageSourceFactories { get { return _imageSourceFactories; } }

    public void AddImageSourceFactory(AbstractImageSourceFactory factory)
    {
      _imageSourceFactories.Add(factory);
    }
  }

  public abstract class AbstractImageSourceFactory
  {
    public string ClassName { get; set; }

    public string DisplayName { get; set; }

    public abstract ImageSource Create(XElement data);

    public abstract bool ShowConfiguration(XElement data);
  }

  /// <summary>
  /// What the host calls on a source.
  /// </summary>
  public abstract class ImageSource
  {
    public virtual void UpdateSettings() { }

    public virtual void Tick(float seconds) { }

    public abstract void Render(float x, float y, float width, float height);
  }

  public class Vector2
  {
    public float X { get; set; }

    public float Y { get; set; }
  }

  public abstract class AbstractImageSource : ImageSource
  {
    private readonly Vector2 _size = new Vector2();

    public Vector2 Size { get { return _size; } }

    public GraphicsSystem GS { get { return GraphicsSystem.Instance; } }
  }

  /// <summary>
  /// Settings element of a source; values are kept as text, so any getter reads what any setter
  /// wrote.
  /// </summary>
  public class XElement
  {
    private readonly Dictionary<string, string> _values = new Dictionary<string, string>();

    public XElement(XElement parent)
    {
      Parent = parent;
    }

    public XElement Parent { get; private set; }

    public string GetString(string name, string defaultValue = "")
    {
      string value;
      return _values.TryGetValue(name, out value) ? value : defaultValue;
    }

    public int GetInt(string name, int defaultValue = 0)
    {
      int value;
      return int.TryParse(GetString(name, null), NumberStyles.Integer, CultureInfo.InvariantCulture, out value) ? value : defaultValue;
    }

    public float GetFloat(string name, float defaultValue = 0)
    {
      float value;
      return float.TryParse(GetString(name, null), NumberStyles.Float, CultureInfo.InvariantCulture, out value) ? value : defaultValue;
    }

    public int GetColor(string name, int defaultValue = 0)
    {
      return GetInt(name, defaultValue);
    }

    public void SetString(string name, string value)
    {
      _values[name] = value;
    }

    public void SetInt(string name, int value)
    {
      SetString(name, value.ToString(CultureInfo.InvariantCulture));
    }

    public void SetFloat(string name, float value)
    {
      SetString(name, value.ToString("R", CultureInfo.InvariantCulture));
    }

    public void SetColor(string name, int value)
    {
      SetInt(name, value);
    }
  }

  public enum GSColorFormat
  {
    BGRA
  }

  public enum GSImageFormat
  {
    BGRA
  }

  /// <summary>
  /// Keeps its pixels as 32-bit BGRA rows without padding.
  /// </summary>
  public class Texture
  {
    internal readonly int Width;
    internal readonly int Height;
    internal readonly byte[] Pixels;

    internal Texture(int width, int height)
    {
      Width = width;
      Height = height;
      Pixels = new byte[width * height * 4];
    }

    public void SetImage(IntPtr data, GSImageFormat format, uint pitch)
    {
      for (int row = 0; row < Height; row++)
      {
        Marshal.Copy(data + (int)(row * pitch), Pixels, row * Width * 4, Width * 4);
      }
    }
  }

  /// <summary>
  /// Draws into Target, the bitmap that the host shows.
  /// </summary>
  public class GraphicsSystem
  {
    private static readonly GraphicsSystem _instance = new GraphicsSystem();

    public static GraphicsSystem Instance { get { return _instance; } }

    public Bitmap Target { get; set; }

    public Texture CreateTexture(uint width, uint height, GSColorFormat format, IntPtr data, bool buildMipMaps, bool isStatic)
    {
      Texture texture = new Texture((int)width, (int)height);
      if (data != IntPtr.Zero)
      {
        texture.SetImage(data, GSImageFormat.BGRA, width * 4);
      }
      return texture;
    }

    /// <summary>
    /// Stretches the texture over x, y to x2, y2, its channels scaled by the ARGB colour.
    /// </summary>
    public void DrawSprite(Texture texture, uint color, float x, float y, float x2, float y2)
    {
      using (Bitmap bitmap = new Bitmap(texture.Width, texture.Height, PixelFormat.Format32bppArgb))
      using (Graphics graphics = Graphics.FromImage(Target))
      using (ImageAttributes attributes = new ImageAttributes())
      {
        BitmapData bits = bitmap.LockBits(new Rectangle(0, 0, texture.Width, texture.Height), ImageLockMode.WriteOnly, PixelFormat.Format32bppArgb);
        for (int row = 0; row < texture.Height; row++)
        {
          Marshal.Copy(texture.Pixels, row * texture.Width * 4, bits.Scan0 + row * bits.Stride, texture.Width * 4);
        }
        bitmap.UnlockBits(bits);

        ColorMatrix tint = new ColorMatrix();
        tint.Matrix00 = ((color >> 16) & 0xff) / 255f;
        tint.Matrix11 = ((color >> 8) & 0xff) / 255f;
        tint.Matrix22 = (color & 0xff) / 255f;
        tint.Matrix33 = (color >> 24) / 255f;
        attributes.SetColorMatrix(tint);
        graphics.DrawImage(bitmap, new Rectangle((int)x, (int)y, (int)(x2 - x), (int)(y2 - y)),
          0, 0, texture.Width, texture.Height, GraphicsUnit.Pixel, attributes);
      }
    }
  }
}
