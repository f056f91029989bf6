/*
 * Shows a dialog that asks for the path of an existing stash file and hands it to the caller
 * through StashFileName. The path is typed in or picked with an open-file dialog. Each text change
 * re-runs UpdateState, so Choose is enabled only while the box is non-empty. Choose runs Validate,
 * which checks that the file exists, and only then closes the dialog with OK. Cancel and Escape
 * close it with Cancel.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace SquirrelConfigure {
    /// <summary>
    /// Used to select a stash from dialog UI.
    /// </summary>
    public class ChooseStashForm : Form {
        private IContainer components;
        private GroupBox groupBox1;
        private TextBox stashFileTextBox;
        private Label label1;
        private Button stashFileBrowseButton;
        private Button okButton;
        private Button cancelButton;
        private OpenFileDialog openFileDialog1;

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
            global::System.ComponentModel.ComponentResourceManager resources = new global::System.ComponentModel.ComponentResourceManager(typeof(ChooseStashForm));
            this.groupBox1 = new global::System.Windows.Forms.GroupBox();
            this.stashFileTextBox = new global::System.Windows.Forms.TextBox();
            this.label1 = new global::System.Windows.Forms.Label();
            this.stashFileBrowseButton = new global::System.Windows.Forms.Button();
            this.okButton = new global::System.Windows.Forms.Button();
            this.cancelButton = new global::System.Windows.Forms.Button();
            this.openFileDialog1 = new global::System.Windows.Forms.OpenFileDialog();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.stashFileTextBox);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Controls.Add(this.stashFileBrowseButton);
            this.groupBox1.Location = new global::System.Drawing.Point(12, 3);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new global::System.Drawing.Size(365, 50);
            this.groupBox1.TabIndex = 0;
            this.groupBox1.TabStop = false;
            // 
            // stashFileTextBox
            // 
            this.stashFileTextBox.Location = new global::System.Drawing.Point(76, 17);
            this.stashFileTextBox.Name = "stashFileTextBox";
            this.stashFileTextBox.Size = new global::System.Drawing.Size(185, 20);
            this.stashFileTextBox.TabIndex = 0;
            this.stashFileTextBox.TextChanged += new global::System.EventHandler(this.OnFieldsChanged);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new global::System.Drawing.Point(17, 20);
            this.label1.Name = "label1";
            this.label1.Size = new global::System.Drawing.Size(53, 13);
            this.label1.TabIndex = 1;
            this.label1.Text = "Stash file:";
            // 
            // stashFileBrowseButton
            // 
            this.stashFileBrowseButton.Location = new global::System.Drawing.Point(267, 15);
            this.stashFileBrowseButton.Name = "stashFileBrowseButton";
            this.stashFileBrowseButton.Size = new global::System.Drawing.Size(75, 23);
            this.stashFileBrowseButton.TabIndex = 1;
            this.stashFileBrowseButton.Text = "Browse...";
            this.stashFileBrowseButton.UseVisualStyleBackColor = true;
            this.stashFileBrowseButton.Click += new global::System.EventHandler(this.OnStashFileBrowse);
            // 
            // okButton
            // 
            this.okButton.Enabled = false;
            this.okButton.Location = new global::System.Drawing.Point(104, 69);
            this.okButton.Name = "okButton";
            this.okButton.Size = new global::System.Drawing.Size(75, 23);
            this.okButton.TabIndex = 1;
            this.okButton.Text = "Choose";
            this.okButton.UseVisualStyleBackColor = true;
            this.okButton.Click += new global::System.EventHandler(this.OnChooseButton);
            // 
            // cancelButton
            // 
            this.cancelButton.DialogResult = global::System.Windows.Forms.DialogResult.Cancel;
            this.cancelButton.Location = new global::System.Drawing.Point(211, 70);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new global::System.Drawing.Size(75, 23);
            this.cancelButton.TabIndex = 2;
            this.cancelButton.Text = "Cancel";
            this.cancelButton.UseVisualStyleBackColor = true;
            // 
            // openFileDialog1
            // 
            this.openFileDialog1.DefaultExt = "ss";
            this.openFileDialog1.FileName = "stash";
            this.openFileDialog1.Filter = "Squirrel Stash files|*.ss|All files|*.*";
            this.openFileDialog1.Title = "Choose Stash";
            // 
            // ChooseStashForm
            // 
            this.AcceptButton = this.okButton;
            this.AutoScaleDimensions = new global::System.Drawing.SizeF(6f, 13f);
            this.AutoScaleMode = global::System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.cancelButton;
            this.ClientSize = new global::System.Drawing.Size(391, 105);
            this.Controls.Add(this.okButton);
            this.Controls.Add(this.cancelButton);
            this.Controls.Add(this.groupBox1);
            this.Icon = ((global::System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MaximumSize = new global::System.Drawing.Size(407, 141);
            this.MinimizeBox = false;
            this.MinimumSize = new global::System.Drawing.Size(407, 141);
            this.Name = "ChooseStashForm";
            this.StartPosition = global::System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Choose Stash";
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        public ChooseStashForm()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Returns the supplied stash file name.
        /// </summary>
        public String StashFileName
        {
            get
            {
                // Returns the box text as it stands; it has been checked to exist only when the
                // dialog closed with OK through Choose.
                return this.stashFileTextBox.Text;
            }
        }
        /// <summary>
        /// Handles any field changes.
        /// </summary>
        private void OnFieldsChanged(Object sender, EventArgs e)
        {
            this.UpdateState();
        }
        /// <summary>
        /// Lets the user pick an existing stash file.
        /// </summary>
        private void OnStashFileBrowse(Object sender, EventArgs e)
        {
            // Cancelling the file dialog leaves the typed path unchanged.
            if (this.openFileDialog1.ShowDialog() == DialogResult.OK) {
                this.stashFileTextBox.Text = this.openFileDialog1.FileName;
            }
        }
        /// <summary>
        /// Closes the dialog when the chosen file is valid.
        /// </summary>
        private void OnChooseButton(Object sender, EventArgs e)
        {
            // Inside this class, this.Validate() binds to the private method below and not to the
            // base ContainerControl.Validate. When validation fails, the dialog stays open so the
            // path can be corrected.
            if (this.Validate()) {
                this.DialogResult = DialogResult.OK;
                this.Close();
            }
        }
        /// <summary>
        /// Implements UI state functionality.
        /// </summary>
        private void UpdateState()
        {
            // Only emptiness is checked here, so a path made of spaces enables Choose; Validate
            // then rejects it because no such file exists.
            this.okButton.Enabled = this.stashFileTextBox.Text != "";
        }
        /// <summary>
        /// Validates the supplied fields.
        /// </summary>
        private Boolean Validate()
        {
            String errorMessage = null;
            if (this.stashFileTextBox.Text == null || this.stashFileTextBox.Text == "") {
                errorMessage = "A stash file must be selected.";
            } 
            else if (!File.Exists(this.stashFileTextBox.Text))
            {
                errorMessage = "File cannot be found. Choose an existing stash file name.";
            }
            if (errorMessage != null) {
                MessageBox.Show(errorMessage, "Validation Error", MessageBoxButtons.OK);
                return false;
            }

            return true;
        }
    }
}
