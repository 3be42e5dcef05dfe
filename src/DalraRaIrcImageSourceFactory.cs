/*
 * Describes the image source type by a class name and a display name, builds one new
 * DalraRaIrcImageSource for each element it is given, and opens the configuration dialog,
 * reporting whether the user confirmed it.
 */
using CLROBS;
using System.Windows;

namespace SyleLin
{  
  public class DalraRaIrcImageSourceFactory : AbstractImageSourceFactory
  {    
    public DalraRaIrcImageSourceFactory()
    {
      base.ClassName = "DalraRaIrcImageSource";
      base.DisplayName = "DalraRa Irc";      
    }

    public override ImageSource Create(XElement data)
    {      
      return new DalraRaIrcImageSource(data);    
    }

    public override bool ShowConfiguration(XElement data)
    {
      // The dialog is disposed as soon as it closes, and only a result of OK returns true.
      using (ConfigurationDialog cfg = new ConfigurationDialog(data))
        return (cfg.ShowDialog() == System.Windows.Forms.DialogResult.OK);     
    }
  }
}
