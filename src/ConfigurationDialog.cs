/*
 * A settings dialog that copies one source's settings into its controls when it is built, and
 * copies them back when OK passes its whole-number checks. Most settings map to a named control
 * one to one. The per-role colour buttons and outline checkboxes are instead tied to
 * SyleLinSettings properties by name, through _roleControls and reflection, in both directions.
 * The constructor must run InitializeComponent before LoadSettings, because InitializeComponent
 * creates every control and fills _roleControls. Colour buttons hold their Color in Tag, so
 * LoadSettings must have set every Tag before a click or SaveSettings casts it.
 */
namespace SyleLin {
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Linq;
    using System.Reflection;
    using System.Windows.Forms;

    /// <summary>
    /// Edits every setting of one source. The values are loaded when it opens and written back
    /// only on OK; Cancel writes nothing.
    /// </summary>
    public class ConfigurationDialog : Form {

        /// <summary>
        /// A settings object over the data passed to the constructor; SaveSettings writes into it
        /// through its setters.
        /// </summary>
        SyleLinSettings _settings;
        /// <summary>
        /// The chosen font, kept here and written to the settings only by SaveSettings. The font
        /// button shows it only as text.
        /// </summary>
        Font _font;
        // The colour buttons and outline checkboxes of the role rows, by the name of their
        // SyleLinSettings property.
        Dictionary<String, Control> _roleControls = new Dictionary<String, Control>();

        /// <summary>
        /// Cancel never calls SaveSettings, so the settings change only through okButton_Click.
        /// </summary>
        public ConfigurationDialog(CLROBS.XElement data) {
            InitializeComponent();
            _settings = new SyleLinSettings(data);
            LoadSettings();
        }

        private void LoadSettings() {
            this.ircServerTextBox.Text = _settings.IrcServer;
            this.ircServerPortTextBox.Text = _settings.IrcServerPort.ToString();
            // Selecting an item raises SelectedIndexChanged. With the Twitch preset this
            // overwrites the server and port loaded just above with fixed values and locks both
            // fields.
            this.loginPresetComboBox.SelectedItem = _settings.LoginPreset;
            this.nickNameTextBox.Text = _settings.IrcServerNickName;
            this.passwordTextBox.Text = _settings.IrcServerPassword;
            this.channelNameTextBox.Text = _settings.IrcServerChannelName;
            this.broadcasterNickNameTextBox.Text = _settings.BroadcasterNickName;
            this.showLogDialogCheckBox.Checked = _settings.ShowLogDialog;

            this.renderWidthTextBox.Text = _settings.RenderWidth.ToString();
            this.renderHeightTextBox.Text = _settings.RenderHeight.ToString();
            this.renderAlignmentComboBox.SelectedItem = _settings.RenderAlignment;
            SetFont(_settings.Font);
            SetColor(this.fontColorButton, _settings.FontColor);
            this.fontOutlineCheckBox.Checked = _settings.FontOutline;
            // Each NumericUpDown throws if given a value outside the Minimum and Maximum set in
            // InitializeComponent. The ranges are thickness 1 to 16, opacity 0 to 1, fade after 0
            // to 3600 and fade time 0.1 to 10.
            this.fontOutlineThicknessNumericUpDown.Value = _settings.FontOutlineThickness;
            SetColor(this.fontOutlineColorButton, _settings.FontOutlineColor);
            this.opacityNumericUpDown.Value = (decimal)_settings.Opacity;
            this.nickNameFormatTextBox.Text = _settings.NickNameFormat;
            this.messageFormatTextBox.Text = _settings.MessageFormat;
            this.messageSeparatorTextBox.Text = _settings.MessageSeparator;
            this.timeFormatTextBox.Text = _settings.TimeFormat;
            this.fadeOutAfterNumericUpDown.Value = (decimal)_settings.MessageFadeOutAfterInSeconds;
            this.fadeOutTimeNumericUpDown.Value = (decimal)_settings.MessageFadeOutTimeInSeconds;

            // Each key is a property name built in AddRoleRow. It must exist on SyleLinSettings,
            // with type bool for a checkbox and Color for a button, or the lookup or the cast
            // fails.
            foreach (KeyValuePair<String, Control> role in _roleControls) {
                // GetProperty returns null for a name SyleLinSettings lacks, so GetValue then
                // fails. Every role name must have all six matching properties.
                Object value = typeof(SyleLinSettings).GetProperty(role.Key).GetValue(_settings);
                if (role.Value is CheckBox) {
                    ((CheckBox)role.Value).Checked = (bool)value;
                } else {
                    SetColor((Button)role.Value, (Color)value);
                }
            }

            // One list entry per line of the box.
            this.moderatorListTextBox.Lines = _settings.ModeratorList.ToArray();
            this.friendListTextBox.Lines = _settings.FriendList.ToArray();
            this.foeListTextBox.Lines = _settings.FoeList.ToArray();
            this.ignoreListTextBox.Lines = _settings.IgnoreList.ToArray();
        }

        private void SaveSettings() {
            // okButton_Click has already checked the three free-text number fields, so the
            // int.Parse calls below have whole numbers to parse.
            _settings.LoginPreset = (LoginPreset)this.loginPresetComboBox.SelectedItem;
            _settings.IrcServer = this.ircServerTextBox.Text.Trim();
            // int.Parse accepts the leading and trailing white space that okButton_Click trimmed
            // before its check.
            _settings.IrcServerPort = int.Parse(this.ircServerPortTextBox.Text);
            _settings.IrcServerNickName = this.nickNameTextBox.Text.Trim();
            _settings.IrcServerPassword = this.passwordTextBox.Text;
            // For example, " #chan " is saved as "chan". TrimStart removes every leading '#', so
            // "##chan" also becomes "chan".
            _settings.IrcServerChannelName = this.channelNameTextBox.Text.Trim().TrimStart('#');
            _settings.BroadcasterNickName = this.broadcasterNickNameTextBox.Text.Trim();
            _settings.ShowLogDialog = this.showLogDialogCheckBox.Checked;

            _settings.RenderWidth = int.Parse(this.renderWidthTextBox.Text);
            _settings.RenderHeight = int.Parse(this.renderHeightTextBox.Text);
            _settings.RenderAlignment = (RenderAlignment)this.renderAlignmentComboBox.SelectedItem;
            _settings.Font = _font;
            // Tag holds the colour with its alpha. The button's BackColor is only an opaque copy.
            _settings.FontColor = (Color)this.fontColorButton.Tag;
            _settings.FontOutline = this.fontOutlineCheckBox.Checked;
            _settings.FontOutlineThickness = (int)this.fontOutlineThicknessNumericUpDown.Value;
            _settings.FontOutlineColor = (Color)this.fontOutlineColorButton.Tag;
            _settings.Opacity = (float)this.opacityNumericUpDown.Value;
            _settings.NickNameFormat = this.nickNameFormatTextBox.Text;
            _settings.MessageFormat = this.messageFormatTextBox.Text;
            _settings.MessageSeparator = this.messageSeparatorTextBox.Text;
            _settings.TimeFormat = this.timeFormatTextBox.Text;
            _settings.MessageFadeOutAfterInSeconds = (float)this.fadeOutAfterNumericUpDown.Value;
            _settings.MessageFadeOutTimeInSeconds = (float)this.fadeOutTimeNumericUpDown.Value;

            // The same name-to-property mapping as in LoadSettings, in reverse. A button's value
            // comes from its Tag, not its BackColor.
            foreach (KeyValuePair<String, Control> role in _roleControls) {
                PropertyInfo property = typeof(SyleLinSettings).GetProperty(role.Key);
                if (role.Value is CheckBox) {
                    property.SetValue(_settings, ((CheckBox)role.Value).Checked);
                } else {
                    property.SetValue(_settings, (Color)role.Value.Tag);
                }
            }

            _settings.ModeratorList = ReadList(this.moderatorListTextBox);
            _settings.FriendList = ReadList(this.friendListTextBox);
            _settings.FoeList = ReadList(this.foeListTextBox);
            _settings.IgnoreList = ReadList(this.ignoreListTextBox);
        }

        private static List<String> ReadList(TextBox textBox) {
            // For example, the lines " alice ", "" and "bob" give ["alice", "bob"]. Duplicates are
            // kept.
            return textBox.Lines.Select(l => l.Trim()).Where(l => l.Length > 0).ToList();
        }

        private void SetFont(Font font) {
            _font = font;
            // For example, a bold 12-point Arial font reads "Arial, 12pt, Bold".
            this.fontButton.Text = String.Format("{0}, {1}pt, {2}", font.FontFamily.Name, font.Size, font.Style);
        }

        /// <summary>
        /// The button keeps the colour with its alpha in Tag and shows it opaque.
        /// </summary>
        private static void SetColor(Button button, Color color) {
            button.Tag = color;
            // A red with alpha 128 shows as solid red, but Tag keeps the alpha 128, and that value
            // is what gets saved.
            button.BackColor = Color.FromArgb(255, color);
        }

        private void okButton_Click(object sender, EventArgs e) {
            // Only these three text boxes need this check; the NumericUpDown controls keep their
            // own ranges. At the first field that fails, a warning appears and the method returns,
            // so nothing is saved and the dialog stays open.
            foreach (Tuple<TextBox, String> field in new[] {
                Tuple.Create(this.ircServerPortTextBox, "Port"),
                Tuple.Create(this.renderWidthTextBox, "Render width"),
                Tuple.Create(this.renderHeightTextBox, "Render height") }) {
                if (!field.Item1.Text.Trim().IsInt()) {
                    MessageBox.Show(this, field.Item2 + " must be a whole number.", "DalraRa Irc", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }
            }
            SaveSettings();
            // Setting DialogResult closes the modal dialog with OK.
            base.DialogResult = DialogResult.OK;
        }

        private void loginPresetComboBox_SelectedIndexChanged(object sender, EventArgs e) {
            // Twitch fills in a fixed server and port and makes both read-only. Custom only
            // unlocks them and leaves whatever text they hold.
            bool twitch = (LoginPreset)this.loginPresetComboBox.SelectedItem == LoginPreset.Twitch;
            if (twitch) {
                this.ircServerTextBox.Text = "irc.twitch.tv";
                this.ircServerPortTextBox.Text = "6667";
            }
            this.ircServerTextBox.ReadOnly = twitch;
            this.ircServerPortTextBox.ReadOnly = twitch;
        }

        private void oAuthLinkLabel_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e) {
            using (OAuthInfoDialog dialog = new OAuthInfoDialog()) {
                dialog.ShowDialog(this);
            }
        }

        private void fontButton_Click(object sender, EventArgs e) {
            using (FontDialog dialog = new FontDialog()) {
                // The picker starts from the current choice. Cancelling it leaves _font and the
                // button text as they were.
                dialog.Font = _font;
                if (dialog.ShowDialog(this) == DialogResult.OK) {
                    SetFont(dialog.Font);
                }
            }
        }

        private void colorButton_Click(object sender, EventArgs e) {
            Button button = (Button)sender;
            using (ColorDialog dialog = new ColorDialog()) {
                // Reads the colour, alpha included, that SetColor stored, so the picker opens on
                // the current value.
                dialog.Color = (Color)button.Tag;
                if (dialog.ShowDialog(this) == DialogResult.OK) {
                    SetColor(button, dialog.Color);
                }
            }
        }

        /// <summary>
        /// Every colour button, including the role buttons, shares colorButton_Click, which works
        /// on the sender. A button gets its Tag only through SetColor.
        /// </summary>
        private Button NewColorButton() {
            Button button = new Button();
            button.Size = new Size(48, 23);
            button.Click += new EventHandler(this.colorButton_Click);
            return button;
        }

        /// <summary>
        /// Each call adds two controls, so in a two-column table the label and its control share
        /// one row. Call order is display order.
        /// </summary>
        private static void AddRow(TableLayoutPanel table, String text, Control control) {
            table.Controls.Add(new Label() { Text = text, AutoSize = true, Anchor = AnchorStyles.Left });
            control.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            if (control is TextBox && ((TextBox)control).Multiline) {
                control.Height = 72;
            }
            table.Controls.Add(control);
        }

        /// <summary>
        /// One row of the colours page: nickname colour, own nickname outline and its colour, then
        /// the same for the message.
        /// </summary>
        private void AddRoleRow(String role) {
            // Adds 1 + 2 × 3 = 7 controls, one row of the seven-column colours table under its
            // seven headers. For a role R the keys are RNicknameFontColor,
            // DifferentRNicknameOutline and RNicknameFontOutlineColor, then the same with Message.
            this.colorsTableLayoutPanel.Controls.Add(new Label() { Text = role, AutoSize = true, Anchor = AnchorStyles.Left });
            foreach (String part in new[] { "Nickname", "Message" }) {
                foreach (KeyValuePair<String, Control> control in new Dictionary<String, Control>() {
                    { role + part + "FontColor", NewColorButton() },
                    { "Different" + role + part + "Outline", new CheckBox() { Text = "Own", AutoSize = true } },
                    { role + part + "FontOutlineColor", NewColorButton() } }) {
                    // Dictionary.Add throws on a repeated key, so each role name may be added only
                    // once.
                    _roleControls.Add(control.Key, control.Value);
                    this.colorsTableLayoutPanel.Controls.Add(control.Value);
                }
            }
        }

        /// <summary>
        /// The table is docked to the top and sizes itself. The page scrolls when the table grows
        /// taller than the page.
        /// </summary>
        private static TableLayoutPanel NewPage(TabControl tabControl, String text, int columnCount) {
            TabPage page = new TabPage(text);
            TableLayoutPanel table = new TableLayoutPanel();
            table.ColumnCount = columnCount;
            table.Dock = DockStyle.Top;
            table.AutoSize = true;
            page.AutoScroll = true;
            page.Controls.Add(table);
            tabControl.TabPages.Add(page);
            return table;
        }

        protected override void Dispose(bool disposing) {
            if (disposing && components != null) {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the four tab pages in code. The preset handler is attached here, before
        /// LoadSettings selects a preset, so it also runs on load. The colour rows come from the
        /// names of IrcManagerMessageSource, so adding an enum member adds a row whose six
        /// properties must exist on SyleLinSettings.
        /// </summary>
        private void InitializeComponent() {
            this.tabControl = new System.Windows.Forms.TabControl();
            this.buttonsPanel = new System.Windows.Forms.FlowLayoutPanel();
            this.okButton = new System.Windows.Forms.Button();
            this.cancelButton = new System.Windows.Forms.Button();
            this.loginPresetComboBox = new System.Windows.Forms.ComboBox();
            this.ircServerTextBox = new System.Windows.Forms.TextBox();
            this.ircServerPortTextBox = new System.Windows.Forms.TextBox();
            this.nickNameTextBox = new System.Windows.Forms.TextBox();
            this.passwordTextBox = new System.Windows.Forms.TextBox();
            this.oAuthLinkLabel = new System.Windows.Forms.LinkLabel();
            this.channelNameTextBox = new System.Windows.Forms.TextBox();
            this.broadcasterNickNameTextBox = new System.Windows.Forms.TextBox();
            this.showLogDialogCheckBox = new System.Windows.Forms.CheckBox();
            this.renderWidthTextBox = new System.Windows.Forms.TextBox();
            this.renderHeightTextBox = new System.Windows.Forms.TextBox();
            this.renderAlignmentComboBox = new System.Windows.Forms.ComboBox();
            this.fontButton = new System.Windows.Forms.Button();
            this.fontColorButton = NewColorButton();
            this.fontOutlineCheckBox = new System.Windows.Forms.CheckBox();
            this.fontOutlineThicknessNumericUpDown = new System.Windows.Forms.NumericUpDown();
            this.fontOutlineColorButton = NewColorButton();
            this.opacityNumericUpDown = new System.Windows.Forms.NumericUpDown();
            this.nickNameFormatTextBox = new System.Windows.Forms.TextBox();
            this.messageFormatTextBox = new System.Windows.Forms.TextBox();
            this.messageSeparatorTextBox = new System.Windows.Forms.TextBox();
            this.timeFormatTextBox = new System.Windows.Forms.TextBox();
            this.fadeOutAfterNumericUpDown = new System.Windows.Forms.NumericUpDown();
            this.fadeOutTimeNumericUpDown = new System.Windows.Forms.NumericUpDown();
            this.moderatorListTextBox = new System.Windows.Forms.TextBox() { Multiline = true, ScrollBars = ScrollBars.Vertical };
            this.friendListTextBox = new System.Windows.Forms.TextBox() { Multiline = true, ScrollBars = ScrollBars.Vertical };
            this.foeListTextBox = new System.Windows.Forms.TextBox() { Multiline = true, ScrollBars = ScrollBars.Vertical };
            this.ignoreListTextBox = new System.Windows.Forms.TextBox() { Multiline = true, ScrollBars = ScrollBars.Vertical };
            this.tabControl.SuspendLayout();
            base.SuspendLayout();

            TableLayoutPanel login = NewPage(this.tabControl, "Login", 2);
            this.loginPresetComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.loginPresetComboBox.Items.AddRange(new object[] { LoginPreset.Custom, LoginPreset.Twitch });
            this.loginPresetComboBox.SelectedIndexChanged += new System.EventHandler(this.loginPresetComboBox_SelectedIndexChanged);
            AddRow(login, "Preset:", this.loginPresetComboBox);
            AddRow(login, "Server:", this.ircServerTextBox);
            AddRow(login, "Port:", this.ircServerPortTextBox);
            AddRow(login, "Nick name:", this.nickNameTextBox);
            this.passwordTextBox.UseSystemPasswordChar = true;
            AddRow(login, "Password:", this.passwordTextBox);
            this.oAuthLinkLabel.Text = "How do I get an OAuth token?";
            this.oAuthLinkLabel.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.oAuthLinkLabel_LinkClicked);
            AddRow(login, "", this.oAuthLinkLabel);
            AddRow(login, "Channel:", this.channelNameTextBox);
            AddRow(login, "Broadcaster:", this.broadcasterNickNameTextBox);
            this.showLogDialogCheckBox.Text = "Show IRC log";
            AddRow(login, "", this.showLogDialogCheckBox);

            TableLayoutPanel picture = NewPage(this.tabControl, "Picture", 2);
            AddRow(picture, "Render width:", this.renderWidthTextBox);
            AddRow(picture, "Render height:", this.renderHeightTextBox);
            this.renderAlignmentComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.renderAlignmentComboBox.Items.AddRange(new object[] { RenderAlignment.Horizontal, RenderAlignment.Vertical });
            AddRow(picture, "Alignment:", this.renderAlignmentComboBox);
            this.fontButton.Click += new System.EventHandler(this.fontButton_Click);
            AddRow(picture, "Font:", this.fontButton);
            AddRow(picture, "Font colour:", this.fontColorButton);
            this.fontOutlineCheckBox.Text = "Outline";
            AddRow(picture, "", this.fontOutlineCheckBox);
            this.fontOutlineThicknessNumericUpDown.Minimum = 1m;
            this.fontOutlineThicknessNumericUpDown.Maximum = 16m;
            AddRow(picture, "Outline thickness:", this.fontOutlineThicknessNumericUpDown);
            AddRow(picture, "Outline colour:", this.fontOutlineColorButton);
            this.opacityNumericUpDown.DecimalPlaces = 2;
            this.opacityNumericUpDown.Increment = 0.05m;
            this.opacityNumericUpDown.Maximum = 1m;
            AddRow(picture, "Opacity (0 to 1):", this.opacityNumericUpDown);
            AddRow(picture, "Nick name format:", this.nickNameFormatTextBox);
            AddRow(picture, "Message format:", this.messageFormatTextBox);
            AddRow(picture, "Separator:", this.messageSeparatorTextBox);
            AddRow(picture, "Time format:", this.timeFormatTextBox);
            this.fadeOutAfterNumericUpDown.DecimalPlaces = 1;
            this.fadeOutAfterNumericUpDown.Maximum = 3600m;
            AddRow(picture, "Fade out after (s, 0 = never):", this.fadeOutAfterNumericUpDown);
            this.fadeOutTimeNumericUpDown.DecimalPlaces = 1;
            this.fadeOutTimeNumericUpDown.Minimum = 0.1m;
            this.fadeOutTimeNumericUpDown.Maximum = 10m;
            AddRow(picture, "Fade out time (s):", this.fadeOutTimeNumericUpDown);

            this.colorsTableLayoutPanel = NewPage(this.tabControl, "Colours", 7);
            foreach (String header in new[] { "", "Nickname", "", "Outline", "Message", "", "Outline" }) {
                this.colorsTableLayoutPanel.Controls.Add(new Label() { Text = header, AutoSize = true });
            }
            foreach (String role in Enum.GetNames(typeof(IrcManagerMessageSource))) {
                AddRoleRow(role);
            }

            TableLayoutPanel lists = NewPage(this.tabControl, "Lists", 2);
            AddRow(lists, "Moderators:", this.moderatorListTextBox);
            AddRow(lists, "Friends:", this.friendListTextBox);
            AddRow(lists, "Foes:", this.foeListTextBox);
            AddRow(lists, "Ignored:", this.ignoreListTextBox);

            this.tabControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.okButton.Text = "OK";
            this.okButton.Click += new System.EventHandler(this.okButton_Click);
            this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelButton.Text = "Cancel";
            this.buttonsPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.buttonsPanel.FlowDirection = System.Windows.Forms.FlowDirection.RightToLeft;
            this.buttonsPanel.Height = 32;
            this.buttonsPanel.Controls.Add(this.cancelButton);
            this.buttonsPanel.Controls.Add(this.okButton);
            base.AcceptButton = this.okButton;
            base.CancelButton = this.cancelButton;
            base.AutoScaleDimensions = new System.Drawing.SizeF(6f, 13f);
            base.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            base.ClientSize = new System.Drawing.Size(440, 460);
            base.Controls.Add(this.tabControl);
            base.Controls.Add(this.buttonsPanel);
            base.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            base.MaximizeBox = false;
            base.MinimizeBox = false;
            base.Name = "ConfigurationDialog";
            base.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "DalraRa Irc";
            this.tabControl.ResumeLayout(false);
            base.ResumeLayout(false);
            base.PerformLayout();
        }

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.TabControl tabControl;
        /// <summary>
        /// Kept as a field because AddRoleRow adds its controls to this table after NewPage returns
        /// it.
        /// </summary>
        private System.Windows.Forms.TableLayoutPanel colorsTableLayoutPanel;
        private System.Windows.Forms.FlowLayoutPanel buttonsPanel;
        private System.Windows.Forms.Button okButton;
        private System.Windows.Forms.Button cancelButton;
        private System.Windows.Forms.ComboBox loginPresetComboBox;
        private System.Windows.Forms.TextBox ircServerTextBox;
        private System.Windows.Forms.TextBox ircServerPortTextBox;
        private System.Windows.Forms.TextBox nickNameTextBox;
        private System.Windows.Forms.TextBox passwordTextBox;
        private System.Windows.Forms.LinkLabel oAuthLinkLabel;
        private System.Windows.Forms.TextBox channelNameTextBox;
        private System.Windows.Forms.TextBox broadcasterNickNameTextBox;
        private System.Windows.Forms.CheckBox showLogDialogCheckBox;
        private System.Windows.Forms.TextBox renderWidthTextBox;
        private System.Windows.Forms.TextBox renderHeightTextBox;
        private System.Windows.Forms.ComboBox renderAlignmentComboBox;
        private System.Windows.Forms.Button fontButton;
        private System.Windows.Forms.Button fontColorButton;
        private System.Windows.Forms.CheckBox fontOutlineCheckBox;
        private System.Windows.Forms.NumericUpDown fontOutlineThicknessNumericUpDown;
        private System.Windows.Forms.Button fontOutlineColorButton;
        private System.Windows.Forms.NumericUpDown opacityNumericUpDown;
        private System.Windows.Forms.TextBox nickNameFormatTextBox;
        private System.Windows.Forms.TextBox messageFormatTextBox;
        private System.Windows.Forms.TextBox messageSeparatorTextBox;
        private System.Windows.Forms.TextBox timeFormatTextBox;
        private System.Windows.Forms.NumericUpDown fadeOutAfterNumericUpDown;
        private System.Windows.Forms.NumericUpDown fadeOutTimeNumericUpDown;
        private System.Windows.Forms.TextBox moderatorListTextBox;
        private System.Windows.Forms.TextBox friendListTextBox;
        private System.Windows.Forms.TextBox foeListTextBox;
        private System.Windows.Forms.TextBox ignoreListTextBox;
    }
}
