/*
 * Plugin entry point: the constructor adds the DalraRaIrc folder to assembly probing, choosing a
 * shorter relative path when the process base directory is already the CLR host plugin folder, and
 * LoadPlugin then registers the image source factory.
 */
using System;
using CLROBS;
using System.Windows;

namespace SyleLin
{
  public class SyleLin : AbstractPlugin
  {
    private string _referencedDllFolderPath;

    public SyleLin()
    {
      if (AppDomain.CurrentDomain.BaseDirectory.DirectoryPathEndsWith("plugins\\CLRHostPlugin", true))
      {
        AppDomain.CurrentDomain.AppendPrivatePath("DalraRaIrc");
      }
      else
      {
        AppDomain.CurrentDomain.AppendPrivatePath("plugins\\CLRHostPlugin\\DalraRaIrc");
      }
      

      base.Name = "DalraRa Irc";
      base.Description = "Connects to an irc server and displays messages of one selected channel.";
    }

    public override bool LoadPlugin()
    {      
      API.Instance.AddImageSourceFactory(new DalraRaIrcImageSourceFactory());
      // Returning true reports the load as successful; this method has no failure path.
      return true;
    }
  }
}
