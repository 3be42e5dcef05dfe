/*
 * A fixed-size dialog, centered on its parent, that explains an OAuth token is needed for the IRC
 * server and offers two links. The generator link opens its page through the shell and then closes
 * the dialog. The source link opens its page and leaves the dialog open.
 */
namespace SyleLin {
    public class OAuthInfoDialog : System.Windows.Forms.Form {
        public OAuthInfoDialog() {
            this.InitializeComponent();
        }

        private void oAuthOnlinegeneratorLinkLabel_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e) {
            // Process.Start with a web address hands it to the system's default handler, usually
            // the browser.
            System.Diagnostics.Process.Start("http://twitchapps.com/tmi/");
            base.Close();
        }

        private void sourceLinkLabel_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e) {
            System.Diagnostics.Process.Start("http://help.twitch.tv/customer/portal/articles/1302780-twitch-irc");
        }

        protected override void Dispose(bool disposing) {
            if (disposing && components != null) {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent() {
            this.infoLabel = new System.Windows.Forms.Label();
            this.sourceLabel = new System.Windows.Forms.Label();
            this.oAuthOnlinegeneratorLinkLabel = new System.Windows.Forms.LinkLabel();
            this.sourceLinkLabel = new System.Windows.Forms.LinkLabel();
            base.SuspendLayout();
            this.infoLabel.Location = new System.Drawing.Point(12, 9);
            this.infoLabel.Name = "infoLabel";
            this.infoLabel.Size = new System.Drawing.Size(360, 44);
            this.infoLabel.TabIndex = 0;
            this.infoLabel.Text = "You need an OAuth token to connect to twitch's IRC server. There is an online OAut" +
                "h token generator at  twitchapps.com/tmi. I found it at help.twitch.tv so I gues" +
                "s it's safe to use it.";
            this.sourceLabel.AutoSize = true;
            this.sourceLabel.Location = new System.Drawing.Point(12, 89);
            this.sourceLabel.Name = "sourceLabel";
            this.sourceLabel.Size = new System.Drawing.Size(44, 13);
            this.sourceLabel.TabIndex = 3;
            this.sourceLabel.Text = "Source:";
            this.oAuthOnlinegeneratorLinkLabel.AutoSize = true;
            this.oAuthOnlinegeneratorLinkLabel.Location = new System.Drawing.Point(79, 63);
            this.oAuthOnlinegeneratorLinkLabel.Name = "oAuthOnlinegeneratorLinkLabel";
            this.oAuthOnlinegeneratorLinkLabel.Size = new System.Drawing.Size(225, 13);
            this.oAuthOnlinegeneratorLinkLabel.TabIndex = 4;
            this.oAuthOnlinegeneratorLinkLabel.TabStop = true;
            this.oAuthOnlinegeneratorLinkLabel.Text = "Online OAuth generator ( twitchapps.com/tmi )";
            this.oAuthOnlinegeneratorLinkLabel.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.oAuthOnlinegeneratorLinkLabel_LinkClicked);
            this.sourceLinkLabel.AutoSize = true;
            this.sourceLinkLabel.Location = new System.Drawing.Point(62, 89);
            this.sourceLinkLabel.Name = "sourceLinkLabel";
            this.sourceLinkLabel.Size = new System.Drawing.Size(310, 13);
            this.sourceLinkLabel.TabIndex = 5;
            this.sourceLinkLabel.TabStop = true;
            this.sourceLinkLabel.Text = "http://help.twitch.tv/customer/portal/articles/1302780-twitch-irc";
            this.sourceLinkLabel.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.sourceLinkLabel_LinkClicked);
            base.AutoScaleDimensions = new System.Drawing.SizeF(6f, 13f);
            base.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            base.ClientSize = new System.Drawing.Size(384, 117);
            base.Controls.Add(this.sourceLinkLabel);
            base.Controls.Add(this.oAuthOnlinegeneratorLinkLabel);
            base.Controls.Add(this.sourceLabel);
            base.Controls.Add(this.infoLabel);
            base.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            base.MaximizeBox = false;
            base.MinimizeBox = false;
            base.Name = "OAuthConfigurationDialog";
            base.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "OAuth";
            base.ResumeLayout(false);
            base.PerformLayout();
        }

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label infoLabel;
        private System.Windows.Forms.Label sourceLabel;
        private System.Windows.Forms.LinkLabel oAuthOnlinegeneratorLinkLabel;
        private System.Windows.Forms.LinkLabel sourceLinkLabel;
    }
}
