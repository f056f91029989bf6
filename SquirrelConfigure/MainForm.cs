/*
 * Shows the stash file named in the shared settings and lets the user replace it, either by
 * creating a new stash or by choosing an existing one, each through a modal dialog. When either
 * dialog returns OK, the new file name is written to the settings and the label is refreshed by
 * reading the settings back, so the label shows what was stored. The licence is loaded from the
 * configuration folder while the window is built.
 */
using Desaware.MachineLicense20;
using SquirrelStash.Code.Utility;
using System;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;

namespace SquirrelConfigure {
    /// <summary>
    /// The manager's main window: shows the chosen stash and creates or chooses another.
    /// </summary>
    public class MainForm : Form {
        private IContainer components;
        private GroupBox groupBox1;
        private Label stashFileLabel;
        private Button createStashButton;
        private Button chooseStashButton;
        private Button closeButton;
        private ClientLicense license;

        /// <summary>
        /// Constructor.
        /// </summary>
        public MainForm()
        {
            InitializeComponent();
            // Verified as the add-in does it; a failure leaves the manager unlicensed.
            this.license = new ClientLicense("SquirrelStash_V1");
            // GetConfigPath creates the folder when it is missing, so the licence path's folder
            // exists even on a first run.
            this.license.LicenseFilePath = Path.Combine(Settings.GetConfigPath(), "squirrelstash.lic");
            try {
                this.license.VerifyLicense(false);
            } catch (Exception) {
            }
            this.UpdateState();
        }
        /// <summary>
        /// The manager's licence.
        /// </summary>
        public ClientLicense License
        {
            get
            {
                return this.license;
            }
        }
        /// <summary>
        /// Shows the chosen stash.
        /// </summary>
        private void UpdateState()
        {
            String stashFileName = Settings.GetStashFileName();
            // An empty or absent setting reads back as null and shows the placeholder text; a long
            // path is cut short with an ellipsis by the label.
            this.stashFileLabel.Text = stashFileName == null ? "No stash has been chosen." : stashFileName;
        }
        /// <summary>
        /// Creates a new stash and makes it the chosen one.
        /// </summary>
        private void OnCreateStashButton(Object sender, EventArgs e)
        {
            // The using block disposes the dialog after ShowDialog, which a modal form needs
            // because closing it only hides it.
            using (CreateStashForm form = new CreateStashForm()) {
                if (form.ShowDialog(this) == DialogResult.OK) {
                    Settings.SetStashFileName(form.StashFileName);
                    this.UpdateState();
                }
            }
        }
        /// <summary>
        /// Makes an existing stash the chosen one.
        /// </summary>
        private void OnChooseStashButton(Object sender, EventArgs e)
        {
            using (ChooseStashForm form = new ChooseStashForm()) {
                if (form.ShowDialog(this) == DialogResult.OK) {
                    Settings.SetStashFileName(form.StashFileName);
                    this.UpdateState();
                }
            }
        }
        /// <summary>
        /// Dispose of components.
        /// </summary>
        protected override void Dispose(Boolean disposing)
        {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent() {
            this.groupBox1 = new global::System.Windows.Forms.GroupBox();
            this.stashFileLabel = new global::System.Windows.Forms.Label();
            this.createStashButton = new global::System.Windows.Forms.Button();
            this.chooseStashButton = new global::System.Windows.Forms.Button();
            this.closeButton = new global::System.Windows.Forms.Button();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.stashFileLabel);
            this.groupBox1.Location = new global::System.Drawing.Point(12, 3);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new global::System.Drawing.Size(365, 50);
            this.groupBox1.TabIndex = 0;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Chosen stash";
            // 
            // stashFileLabel
            // 
            this.stashFileLabel.AutoEllipsis = true;
            this.stashFileLabel.Location = new global::System.Drawing.Point(17, 20);
            this.stashFileLabel.Name = "stashFileLabel";
            this.stashFileLabel.Size = new global::System.Drawing.Size(330, 13);
            this.stashFileLabel.TabIndex = 0;
            // 
            // createStashButton
            // 
            this.createStashButton.Location = new global::System.Drawing.Point(12, 69);
            this.createStashButton.Name = "createStashButton";
            this.createStashButton.Size = new global::System.Drawing.Size(110, 23);
            this.createStashButton.TabIndex = 1;
            this.createStashButton.Text = "Create Stash...";
            this.createStashButton.UseVisualStyleBackColor = true;
            this.createStashButton.Click += new global::System.EventHandler(this.OnCreateStashButton);
            // 
            // chooseStashButton
            // 
            this.chooseStashButton.Location = new global::System.Drawing.Point(139, 69);
            this.chooseStashButton.Name = "chooseStashButton";
            this.chooseStashButton.Size = new global::System.Drawing.Size(110, 23);
            this.chooseStashButton.TabIndex = 2;
            this.chooseStashButton.Text = "Choose Stash...";
            this.chooseStashButton.UseVisualStyleBackColor = true;
            this.chooseStashButton.Click += new global::System.EventHandler(this.OnChooseStashButton);
            // 
            // closeButton
            // 
            this.closeButton.Location = new global::System.Drawing.Point(302, 69);
            this.closeButton.Name = "closeButton";
            this.closeButton.Size = new global::System.Drawing.Size(75, 23);
            this.closeButton.TabIndex = 3;
            this.closeButton.Text = "Close";
            this.closeButton.UseVisualStyleBackColor = true;
            this.closeButton.Click += delegate(Object sender, EventArgs e) { this.Close(); };
            // 
            // MainForm
            // 
            this.AutoScaleDimensions = new global::System.Drawing.SizeF(6f, 13f);
            this.AutoScaleMode = global::System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.closeButton;
            this.ClientSize = new global::System.Drawing.Size(391, 105);
            this.Controls.Add(this.createStashButton);
            this.Controls.Add(this.chooseStashButton);
            this.Controls.Add(this.closeButton);
            this.Controls.Add(this.groupBox1);
            this.FormBorderStyle = global::System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.Name = "MainForm";
            this.StartPosition = global::System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Squirrel Stash Manager";
            this.groupBox1.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
