/*
 * Tests the settings dialog by opening it modally, as the factory does, and driving its private
 * controls through reflection from a Windows Forms timer that fires once the modal loop is
 * running. Enter fills every field under test by way of the Custom preset. OK must write these
 * values into the XElement so that a new SyleLinSettings reads them back. Cancel, or OK with a
 * port that is not a number, must leave the element with no ircServer entry.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using CLROBS;
using Xunit;

namespace SyleLin.Tests
{
  public class ConfigurationDialogTests
  {
    /// <summary>
    /// Reads a private instance field by its name. If a control is renamed, GetField returns null
    /// and the GetValue call then throws NullReferenceException.
    /// </summary>
    private static T Field<T>(ConfigurationDialog dialog, string name)
    {
      return (T)typeof(ConfigurationDialog).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(dialog);
    }

    /// <summary>
    /// Shows the dialog modally, as the factory does, and works on it once it is open; what the
    /// action throws fails the test.
    /// </summary>
    private static DialogResult Show(ConfigurationDialog dialog, Action action)
    {
      Exception error = null;
      // This Timer is the Windows Forms one, so Tick runs on the UI thread inside ShowDialog's
      // message loop. The 200 ms interval lets the dialog open first.
      Timer timer = new Timer() { Interval = 200 };
      timer.Tick += (s, e) =>
      {
        timer.Stop();
        try
        {
          action();
        }
        catch (Exception ex)
        {
          error = ex;
          // Closing the dialog on failure lets ShowDialog return, so the error is rethrown as the
          // test's failure rather than the dialog hanging open.
          dialog.Close();
        }
      };
      timer.Start();
      DialogResult result = dialog.ShowDialog();
      if (error != null)
        throw new InvalidOperationException("The dialog failed.", error);
      return result;
    }

    private static void Enter(ConfigurationDialog dialog, string port)
    {
      ComboBox preset = Field<ComboBox>(dialog, "loginPresetComboBox");
      TextBox server = Field<TextBox>(dialog, "ircServerTextBox");
      preset.SelectedItem = LoginPreset.Twitch;
      Assert.Equal("irc.twitch.tv", server.Text);
      Assert.True(server.ReadOnly);
      // Twitch must fill in its server and lock the field. Custom unlocks it, and it has to come
      // first, before the server text is written.
      preset.SelectedItem = LoginPreset.Custom;
      Assert.False(server.ReadOnly);
      server.Text = "127.0.0.1";
      Field<TextBox>(dialog, "ircServerPortTextBox").Text = port;
      Field<TextBox>(dialog, "channelNameTextBox").Text = "#mychannel";
      Field<TextBox>(dialog, "renderWidthTextBox").Text = "640";
      Field<ComboBox>(dialog, "renderAlignmentComboBox").SelectedItem = RenderAlignment.Vertical;
      ((CheckBox)Field<Dictionary<string, Control>>(dialog, "_roleControls")["DifferentFoeMessageOutline"]).Checked = true;
      Field<TextBox>(dialog, "moderatorListTextBox").Lines = new[] { "mod1", " ", "mod2 " };
    }

    [Fact]
    public void OkStoresTheEnteredValues()
    {
      XElement data = new XElement(new XElement(null));
      ConfigurationDialog dialog = new ConfigurationDialog(data);
      Assert.Equal(DialogResult.OK, Show(dialog, () => { Enter(dialog, "6697"); Field<Button>(dialog, "okButton").PerformClick(); }));

      SyleLinSettings settings = new SyleLinSettings(data);
      Assert.Equal(LoginPreset.Custom, settings.LoginPreset);
      Assert.Equal("127.0.0.1", settings.IrcServer);
      Assert.Equal(6697, settings.IrcServerPort);
      // "#mychannel" is entered and "mychannel" is stored, so the leading '#' is removed on
      // saving.
      Assert.Equal("mychannel", settings.IrcServerChannelName);
      Assert.Equal(640, settings.RenderWidth);
      Assert.Equal(RenderAlignment.Vertical, settings.RenderAlignment);
      Assert.True(settings.DifferentFoeMessageOutline);
      Assert.False(settings.DifferentFoeNicknameOutline);
      Assert.Equal(new[] { "mod1", "mod2" }, settings.ModeratorList);
      // The font size is never entered, so the stored value must be the default of 12.
      Assert.Equal(12f, settings.FontSize);
    }

    [Fact]
    public void CancelOrANumberFieldThatIsNoNumberStoresNothing()
    {
      XElement data = new XElement(new XElement(null));
      ConfigurationDialog dialog = new ConfigurationDialog(data);
      Assert.Equal(DialogResult.Cancel, Show(dialog, () => { Enter(dialog, "6697"); Field<Button>(dialog, "cancelButton").PerformClick(); }));
      Assert.Null(data.GetString("ircServer", null));

      // OK with a port that is no number shows a message and keeps the dialog open.
      dialog = new ConfigurationDialog(data);
      List<string> messages = new List<string>();
      // A second timer closes every other open form, the message box, and records its title.
      // PerformClick on OK blocks inside that modal box until this timer closes it.
      Timer closer = new Timer() { Interval = 500 };
      closer.Tick += (s, e) =>
      {
        foreach (Form box in Application.OpenForms.Cast<Form>().Where(f => f != dialog).ToList())
        {
          messages.Add(box.Text);
          box.Close();
        }
      };
      closer.Start();
      DialogResult result = Show(dialog, () =>
      {
        Enter(dialog, "66x7");
        Field<Button>(dialog, "okButton").PerformClick();
        Assert.True(dialog.Visible);
        Field<Button>(dialog, "cancelButton").PerformClick();
      });
      closer.Stop();
      Assert.Equal(DialogResult.Cancel, result);
      // Exactly one message box must have appeared, with this caption.
      Assert.Equal(new[] { "DalraRa Irc" }, messages);
      Assert.Null(data.GetString("ircServer", null));
    }
  }
}
