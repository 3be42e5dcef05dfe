/*
 * A resizable window that shows log lines in a read-only text box, each line prefixed with the
 * local short time, with an auto-scroll check box below. AddMessage accepts lines only between the
 * form's Load and FormClosing events, which _isOpen tracks.
 */
namespace SyleLin.IrcManagment {
    using System;
    using System.Windows.Forms;

    public class LogDialog : Form {

        SyleLinSettings _settings;
        /// <summary>
        /// This flag is false before Load and once closing begins, so lines sent at those times are
        /// dropped.
        /// </summary>
        Boolean _isOpen = false;

        public LogDialog(SyleLinSettings settings)
        {
            InitializeComponent();
            _settings = settings;
        }

        public void AddMessage(String messageText) {
            if (_isOpen) {
                // The whole Text is reassigned for each line. For example, "PING" at 14:05 adds
                // "14:05> PING" and a newline, with the time format set by the current culture.
                this.logTextBox.Text +=
                    String.Format("{0}> {1}{2}", DateTime.Now.ToShortTimeString(), messageText, Environment.NewLine);
                if (autoScrollCheckBox.Checked) {
                    // A zero-length selection at the end, followed by ScrollToCaret, brings the
                    // newest line into view.
                    this.logTextBox.Select(this.logTextBox.Text.Length, 0);
                    this.logTextBox.ScrollToCaret();
                }
            }
        }

        private void autoScrollCheckBox_CheckedChanged(object sender, EventArgs e) {
            // Scrolls to the end whether the box was checked or unchecked.
            this.logTextBox.Select(this.logTextBox.Text.Length, 0);
            this.logTextBox.ScrollToCaret();
        }

        private void LogDialog_Load(object sender, EventArgs e) {
            _isOpen = true;
        }

        private void LogDialog_FormClosing(object sender, FormClosingEventArgs e) {
            _isOpen = false;
        }

        private void LogDialog_ResizeEnd(object sender, EventArgs e) {
        }

        protected override void Dispose(bool disposing) {
            if (disposing && components != null) {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds a two-row table: the text box fills the stretching row and the check box sits in
        /// a fixed 24-pixel row, above a status strip. The form cannot shrink below 240 by 240.
        /// </summary>
        private void InitializeComponent() {
            this.logTextBox = new System.Windows.Forms.TextBox();
            this.statusStrip1 = new System.Windows.Forms.StatusStrip();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.autoScrollCheckBox = new System.Windows.Forms.CheckBox();
            this.tableLayoutPanel1.SuspendLayout();
            base.SuspendLayout();
            this.logTextBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.logTextBox.Location = new System.Drawing.Point(3, 3);
            this.logTextBox.Multiline = true;
            this.logTextBox.Name = "logTextBox";
            this.logTextBox.ReadOnly = true;
            this.logTextBox.ScrollBars = System.Windows.Forms.ScrollBars.Both;
            this.logTextBox.Size = new System.Drawing.Size(316, 264);
            this.logTextBox.TabIndex = 0;
            this.statusStrip1.Location = new System.Drawing.Point(0, 294);
            this.statusStrip1.Name = "statusStrip1";
            this.statusStrip1.Size = new System.Drawing.Size(322, 22);
            this.statusStrip1.TabIndex = 1;
            this.statusStrip1.Text = "statusStrip1";
            this.tableLayoutPanel1.ColumnCount = 1;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel1.Controls.Add(this.autoScrollCheckBox, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.logTextBox, 0, 0);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 2;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100f));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24f));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(322, 294);
            this.tableLayoutPanel1.TabIndex = 2;
            this.autoScrollCheckBox.AutoSize = true;
            this.autoScrollCheckBox.Location = new System.Drawing.Point(3, 273);
            this.autoScrollCheckBox.Name = "autoScrollCheckBox";
            this.autoScrollCheckBox.Size = new System.Drawing.Size(75, 17);
            this.autoScrollCheckBox.TabIndex = 0;
            this.autoScrollCheckBox.Text = "Auto scroll";
            this.autoScrollCheckBox.UseVisualStyleBackColor = true;
            this.autoScrollCheckBox.CheckedChanged += new System.EventHandler(this.autoScrollCheckBox_CheckedChanged);
            base.AutoScaleDimensions = new System.Drawing.SizeF(6f, 13f);
            base.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            base.ClientSize = new System.Drawing.Size(322, 316);
            base.Controls.Add(this.tableLayoutPanel1);
            base.Controls.Add(this.statusStrip1);
            this.MinimumSize = new System.Drawing.Size(240, 240);
            base.Name = "LogDialog";
            this.Text = "DalraRa Irc Log";
            base.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.LogDialog_FormClosing);
            base.Load += new System.EventHandler(this.LogDialog_Load);
            base.ResizeEnd += new System.EventHandler(this.LogDialog_ResizeEnd);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            base.ResumeLayout(false);
            base.PerformLayout();
        }

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.TextBox logTextBox;
        private System.Windows.Forms.StatusStrip statusStrip1;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.CheckBox autoScrollCheckBox;
    }
}
