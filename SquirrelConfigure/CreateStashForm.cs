/*
 * Collects the settings for a new stash (file path, size, password with confirmation, drive letter
 * and quick-create option) and then builds it. On load it reads the owner's licence to limit the
 * size choices and fills the drive list. Each text or drive change re-runs UpdateState, so Create
 * is enabled only when all required fields are filled. Create runs Validate and passes the values
 * to CreateProgressForm to make the disk image, then asks whether to format. On OK the disk is
 * mounted, formatted and dismounted, and its file is marked read-only and optionally hidden. The
 * dialog closes with OK only when every step finished, and with Cancel when the user backed out at
 * any point.
 */
using SquirrelStash.Code.PrivateDisk;
using SquirrelStash.Code.Utility;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace SquirrelConfigure {
    /// <summary>
    /// Form that handles stash creation.
    /// </summary>
    public class CreateStashForm : Form {
        /// <summary>Max size of small stash.</summary>
        private const Int32 SMALL_STASH_SIZE = 3 * 1000;
        /// <summary>Max size of medium stash.</summary>
        private const Int32 MEDIUM_STASH_SIZE = 25 * 1000;
        /// <summary>Max size of large stash.</summary>
        private const Int32 LARGE_STASH_SIZE = 50 * 1000;

        private IContainer components;
        private GroupBox groupBox1;
        private TextBox stashFileText;
        private Label label1;
        private Button stashFileBrowseButton;
        private GroupBox groupBox2;
        private RadioButton largeStashSizeRadio;
        private RadioButton mediumStashSizeRadio;
        private RadioButton smallStashSizeRadio;
        private Label label2;
        private NumericUpDown customStashSize;
        private RadioButton customStashSizeRadio;
        private GroupBox groupBox3;
        private Label label3;
        private CheckBox quickCreateCheckBox;
        private ComboBox driveLetterComboBox;
        private Button cancelButton;
        private Button createButton;
        private GroupBox groupBox4;
        private TextBox confirmPasswordText;
        private Label label4;
        private TextBox stashPasswordText;
        private Label label5;
        private SaveFileDialog saveFileDialog1;
        private Label label6;

        /// <summary>
        /// Constructor.
        /// </summary>
        public CreateStashForm()
        {
            InitializeComponent();
            // Licence and drive setup waits for Load because OnFormLoad reads Owner, which is not
            // yet set while the constructor runs but is set before Load when the form is shown
            // with an owner.
            this.Load += delegate(Object sender, EventArgs e)
            {
                this.OnFormLoad();
            };
        }
        /// <summary>
        /// Returns the supplied stash file name (if any).
        /// </summary>
        public String StashFileName
        {
            get
            {
                // When the dialog closes with OK, the stash has been created and formatted at this
                // path.
                return this.stashFileText.Text;
            }
        }
        /// <summary>
        /// Form loading logic.
        /// </summary>
        private void OnFormLoad()
        {
            // The form must be shown with a MainForm as its Owner. Any other owner makes this cast
            // throw, and with no owner the variable is null, so the next line throws.
            MainForm owner = (MainForm)this.Owner;

            // Without a licence the three preset sizes are disabled, leaving only the custom size.
            this.mediumStashSizeRadio.Enabled = owner.License.Licensed;
            this.largeStashSizeRadio.Enabled = owner.License.Licensed;
            this.smallStashSizeRadio.Enabled = owner.License.Licensed;

            if (owner.License.Licensed == true) {
                // Licensed users may enter up to 9,000,000 MB; unlicensed ones up to 1000 MB,
                // which is about 1GB.
                this.customStashSize.Maximum = new Decimal(9.0E6D);
            } else {
                this.customStashSize.Maximum = new Decimal(1000);
                // Small is checked by default but disabled without a licence, so the selection
                // moves to custom, capped at 1000 MB. Selecting it does not check it on every
                // platform, so it is checked as well.
                this.customStashSizeRadio.Select();
                this.customStashSizeRadio.Checked = true;
            }
            // Clearing first drops the designer's placeholder item, so the list holds only the
            // letters reported as available.
            this.driveLetterComboBox.Items.Clear();
            List<String> availableLetters = Drives.GetAvailableDriveLetters();
            foreach (String letter in availableLetters)
            {
                this.driveLetterComboBox.Items.Add(letter);
            }
            // Prefers S: when it is free; when it is not, IndexOf returns -1 and nothing is
            // selected.
            this.driveLetterComboBox.SelectedIndex = this.driveLetterComboBox.Items.IndexOf("S:");
            if (this.driveLetterComboBox.SelectedIndex == -1)
            {
                // Falls back to the last item, which with Sorted set is the alphabetically last
                // free letter. With no free letters this is -1, so nothing is selected and Create
                // stays disabled.
                this.driveLetterComboBox.SelectedIndex = availableLetters.Count - 1;
            }
        }
        /// <summary>
        /// Returns stash size in MB (UI logic).
        /// </summary>
        private Int32 GetStashSize()
        {
            // The presets map to the size constants in MB; for example, small gives 3 * 1000 =
            // 3000 MB, which the radio label shows as 3GB.
            if (this.smallStashSizeRadio.Checked) {
                return SMALL_STASH_SIZE;
            } else if (this.mediumStashSizeRadio.Checked) {
                return MEDIUM_STASH_SIZE;
            } else if (this.largeStashSizeRadio.Checked) {
                return LARGE_STASH_SIZE;
            } else {
                // Any other case uses the custom value. The cast cannot overflow because the
                // field's Maximum is at most 9,000,000.
                return (Int32)this.customStashSize.Value;
            }
        }
        /// <summary>
        /// Handles any UI state changes.
        /// </summary>
        private void OnStateChange(Object sender, EventArgs e)
        {
            this.UpdateState();
        }
        /// <summary>
        /// UI state logic.
        /// </summary>
        private void UpdateState()
        {
            // Create is enabled only when the path and both password boxes are non-empty and a
            // drive is selected. Checking that the passwords match and that the file name is new
            // is left to Validate.
            this.createButton.Enabled = 
                this.stashFileText.Text != "" &&
                this.stashPasswordText.Text != "" &&
                this.confirmPasswordText.Text != "" &&
                this.driveLetterComboBox.SelectedIndex != -1;
        }
        /// <summary>
        /// Returns the drive number for the selected drive letter.
        /// </summary>
        private Int32 GetSelectedDriveNumber()
        {
            // Reads SelectedItem, so a drive must be selected; UpdateState keeps Create disabled
            // until one is.
            return Drives.DriveLetterToNumber((String) this.driveLetterComboBox.SelectedItem);
        }
        /// <summary>
        /// Validates the values supplied to the form.
        /// </summary>
        private Boolean Validate()
        {
            String errorMessage = null;
            if (this.stashFileText.Text == null || this.stashFileText.Text == "") {
                errorMessage = "A stash file must be selected.";
            } else if (File.Exists(this.stashFileText.Text)) {
                errorMessage = "File already exists. Choose a new file name.";
            }
            if (errorMessage != null) {
                MessageBox.Show(errorMessage, "Validation Error", MessageBoxButtons.OK);
                return false;
            }

            if (!this.smallStashSizeRadio.Checked &&
                !this.mediumStashSizeRadio.Checked &&
                !this.largeStashSizeRadio.Checked &&
                !this.customStashSizeRadio.Checked) {
                errorMessage = "You must select a stash size.";
            } else if (this.customStashSizeRadio.Checked && this.customStashSize.Text == "") {
                errorMessage = "You must enter a custom stash size.";
            }

            if (this.stashPasswordText.Text == null || this.stashPasswordText.Text == "") {
                errorMessage = "You must enter a password for your stash.";
            } else if (this.confirmPasswordText.Text == null || this.confirmPasswordText.Text == "") {
                errorMessage = "You must confirm your password.";
            } else if (!this.confirmPasswordText.Text.Equals(this.stashPasswordText.Text)) {
                errorMessage = "Passwords do not match.";
            }
            
            if (errorMessage != null) {
                MessageBox.Show(errorMessage, "Validation Error", MessageBoxButtons.OK);
                return false;
            }
            return true;
        }
        /// <summary>
        /// Lets the user pick the file of the new stash.
        /// </summary>
        private void OnStashFileBrowse(Object sender, EventArgs e)
        {
            if (this.saveFileDialog1.ShowDialog() == DialogResult.OK) {
                this.stashFileText.Text = this.saveFileDialog1.FileName;
            }
        }
        /// <summary>
        /// Enables the custom size field when a custom size is chosen.
        /// </summary>
        private void OnCustomStashSizeCheckedChanged(Object sender, EventArgs e)
        {
            // The number box is editable only while the custom size is chosen. When OnFormLoad
            // checks the custom radio, this handler fires and enables the box for unlicensed
            // users.
            this.customStashSize.Enabled = this.customStashSizeRadio.Checked;
        }
        /// <summary>
        /// Creates, formats and protects the new stash.
        /// </summary>
        private void OnCreateButton(Object sender, EventArgs e)
        {
            if (!this.Validate()) {
                return;
            }
            try {
                // CreateProgressForm receives the path, the password, the drive number, the size
                // in MB and the quick-create flag. Its label says it creates the disk image, and
                // it exposes the resulting disk through Disk.
                CreateProgressForm progressForm = new CreateProgressForm(
                    this.stashFileText.Text,
                    this.stashPasswordText.Text,
                    this.GetSelectedDriveNumber(),
                    this.GetStashSize(),
                    this.quickCreateCheckBox.Checked);
                progressForm.ProcessLabel = "Creating stash disk image...";
                // Cancelling the progress dialog skips formatting and closes this form with
                // Cancel.
                Boolean cancelled = progressForm.ShowDialog(this) == DialogResult.Cancel;
                // A dialog is not disposed when it closes; its created disk stays readable.
                progressForm.Dispose();
                if (!cancelled) {
                    PrivateDisk disk = progressForm.Disk;
                    if (MessageBox.Show("Stash succesfully created. Click OK to format.", "Format Stash", MessageBoxButtons.OKCancel) == DialogResult.Cancel) {
                        // Declining to format deletes the new image, using the same password it
                        // was created with.
                        disk.Delete(this.stashPasswordText.Text);
                        cancelled = true;
                    } else {
                        // Format runs on the mounted disk, which is dismounted again before the
                        // file attributes are changed.
                        disk.Mount(this.stashPasswordText.Text, 0);
                        try {
                            disk.Format(this, 1);
                            disk.Dismount();
                            // Attributes are first reset to Normal. They are then set to read-only
                            // plus Hidden when the settings ask to hide stash files, and otherwise
                            // to read-only alone.
                            if (Settings.GetHideStashFiles()) {
                                File.SetAttributes(disk.FileName, FileAttributes.Normal);
                                File.SetAttributes(disk.FileName, FileAttributes.ReadOnly | FileAttributes.Hidden);
                            } else {
                                File.SetAttributes(disk.FileName, FileAttributes.Normal);
                                File.SetAttributes(disk.FileName, FileAttributes.ReadOnly);
                            }
                        } catch (DriveFormatException formatException) {
                            // Cancelling during formatting, or closing before it starts, removes
                            // the half-made stash and counts as Cancel.
                            if (formatException.IsCancelledByUser || formatException.IsUserClosedBeforeFormat) {
                                disk.Dismount();
                                disk.Delete(this.stashPasswordText.Text);
                                cancelled = true;
                            } else {
                                // Any other format failure dismounts the disk and reaches the
                                // outer handler, which shows the message and keeps the dialog open
                                // with the image left in place.
                                disk.Dismount();
                                throw new ApplicationException("Failed to format drive.", formatException);
                            }
                        }
                    }
                }
                // Reached only when no exception escaped; Cancel reports that the user backed out
                // at the progress, format prompt or format stage.
                this.DialogResult = cancelled ? DialogResult.Cancel : DialogResult.OK;
                this.Close();
            } catch (Exception ex) {
                // Any exception, whether from creation, mounting, deletion or the rethrown format
                // failure, is shown, and the form stays open with its values.
                MessageBox.Show(ex.Message);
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
            global::System.ComponentModel.ComponentResourceManager resources = new global::System.ComponentModel.ComponentResourceManager(typeof(CreateStashForm));
            this.groupBox1 = new global::System.Windows.Forms.GroupBox();
            this.stashFileText = new global::System.Windows.Forms.TextBox();
            this.label1 = new global::System.Windows.Forms.Label();
            this.stashFileBrowseButton = new global::System.Windows.Forms.Button();
            this.groupBox2 = new global::System.Windows.Forms.GroupBox();
            this.label2 = new global::System.Windows.Forms.Label();
            this.customStashSize = new global::System.Windows.Forms.NumericUpDown();
            this.customStashSizeRadio = new global::System.Windows.Forms.RadioButton();
            this.largeStashSizeRadio = new global::System.Windows.Forms.RadioButton();
            this.mediumStashSizeRadio = new global::System.Windows.Forms.RadioButton();
            this.smallStashSizeRadio = new global::System.Windows.Forms.RadioButton();
            this.groupBox3 = new global::System.Windows.Forms.GroupBox();
            this.quickCreateCheckBox = new global::System.Windows.Forms.CheckBox();
            this.driveLetterComboBox = new global::System.Windows.Forms.ComboBox();
            this.label3 = new global::System.Windows.Forms.Label();
            this.cancelButton = new global::System.Windows.Forms.Button();
            this.createButton = new global::System.Windows.Forms.Button();
            this.groupBox4 = new global::System.Windows.Forms.GroupBox();
            this.label6 = new global::System.Windows.Forms.Label();
            this.confirmPasswordText = new global::System.Windows.Forms.TextBox();
            this.label4 = new global::System.Windows.Forms.Label();
            this.stashPasswordText = new global::System.Windows.Forms.TextBox();
            this.label5 = new global::System.Windows.Forms.Label();
            this.saveFileDialog1 = new global::System.Windows.Forms.SaveFileDialog();
            this.groupBox1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            ((global::System.ComponentModel.ISupportInitialize)(this.customStashSize)).BeginInit();
            this.groupBox3.SuspendLayout();
            this.groupBox4.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox1.Anchor = global::System.Windows.Forms.AnchorStyles.Top | global::System.Windows.Forms.AnchorStyles.Left | global::System.Windows.Forms.AnchorStyles.Right;
            this.groupBox1.Controls.Add(this.stashFileText);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Controls.Add(this.stashFileBrowseButton);
            this.groupBox1.Location = new global::System.Drawing.Point(12, 2);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new global::System.Drawing.Size(384, 50);
            this.groupBox1.TabIndex = 0;
            this.groupBox1.TabStop = false;
            // 
            // stashFileText
            // 
            this.stashFileText.Anchor = global::System.Windows.Forms.AnchorStyles.Left | global::System.Windows.Forms.AnchorStyles.Right;
            this.stashFileText.Location = new global::System.Drawing.Point(76, 17);
            this.stashFileText.Name = "stashFileText";
            this.stashFileText.Size = new global::System.Drawing.Size(191, 20);
            this.stashFileText.TabIndex = 0;
            this.stashFileText.TextChanged += new global::System.EventHandler(this.OnStateChange);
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
            this.stashFileBrowseButton.Anchor = global::System.Windows.Forms.AnchorStyles.Top | global::System.Windows.Forms.AnchorStyles.Right;
            this.stashFileBrowseButton.CausesValidation = false;
            this.stashFileBrowseButton.Location = new global::System.Drawing.Point(273, 15);
            this.stashFileBrowseButton.Name = "stashFileBrowseButton";
            this.stashFileBrowseButton.Size = new global::System.Drawing.Size(75, 23);
            this.stashFileBrowseButton.TabIndex = 1;
            this.stashFileBrowseButton.Text = "Browse...";
            this.stashFileBrowseButton.UseVisualStyleBackColor = true;
            this.stashFileBrowseButton.Click += new global::System.EventHandler(this.OnStashFileBrowse);
            // 
            // groupBox2
            // 
            this.groupBox2.Anchor = global::System.Windows.Forms.AnchorStyles.Left | global::System.Windows.Forms.AnchorStyles.Right;
            this.groupBox2.Controls.Add(this.label2);
            this.groupBox2.Controls.Add(this.customStashSize);
            this.groupBox2.Controls.Add(this.customStashSizeRadio);
            this.groupBox2.Controls.Add(this.largeStashSizeRadio);
            this.groupBox2.Controls.Add(this.mediumStashSizeRadio);
            this.groupBox2.Controls.Add(this.smallStashSizeRadio);
            this.groupBox2.Location = new global::System.Drawing.Point(13, 76);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new global::System.Drawing.Size(383, 122);
            this.groupBox2.TabIndex = 1;
            this.groupBox2.TabStop = false;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new global::System.Drawing.Point(253, 92);
            this.label2.Name = "label2";
            this.label2.Size = new global::System.Drawing.Size(105, 13);
            this.label2.TabIndex = 5;
            this.label2.Text = "MB (1000MB ≈ 1GB)";
            // 
            // customStashSize
            // 
            this.customStashSize.Enabled = false;
            this.customStashSize.Increment = new decimal(new int[] { 10, 0, 0, 0 });
            this.customStashSize.Location = new global::System.Drawing.Point(177, 89);
            this.customStashSize.Maximum = new decimal(new int[] { 9000000, 0, 0, 0 });
            this.customStashSize.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.customStashSize.Name = "customStashSize";
            this.customStashSize.Size = new global::System.Drawing.Size(72, 20);
            this.customStashSize.TabIndex = 4;
            this.customStashSize.Value = new decimal(new int[] { 1000, 0, 0, 0 });
            // 
            // customStashSizeRadio
            // 
            this.customStashSizeRadio.AutoSize = true;
            this.customStashSizeRadio.Location = new global::System.Drawing.Point(19, 89);
            this.customStashSizeRadio.Name = "customStashSizeRadio";
            this.customStashSizeRadio.Size = new global::System.Drawing.Size(151, 17);
            this.customStashSizeRadio.TabIndex = 3;
            this.customStashSizeRadio.Text = "Create custom sized stash:";
            this.customStashSizeRadio.UseVisualStyleBackColor = true;
            this.customStashSizeRadio.CheckedChanged += new global::System.EventHandler(this.OnCustomStashSizeCheckedChanged);
            // 
            // largeStashSizeRadio
            // 
            this.largeStashSizeRadio.AutoSize = true;
            this.largeStashSizeRadio.Location = new global::System.Drawing.Point(19, 66);
            this.largeStashSizeRadio.Name = "largeStashSizeRadio";
            this.largeStashSizeRadio.Size = new global::System.Drawing.Size(295, 17);
            this.largeStashSizeRadio.TabIndex = 2;
            this.largeStashSizeRadio.Text = "Create a large (50GB) stash. Suitable for 40 to 50 movies.";
            this.largeStashSizeRadio.UseVisualStyleBackColor = true;
            // 
            // mediumStashSizeRadio
            // 
            this.mediumStashSizeRadio.AutoSize = true;
            this.mediumStashSizeRadio.Location = new global::System.Drawing.Point(19, 43);
            this.mediumStashSizeRadio.Name = "mediumStashSizeRadio";
            this.mediumStashSizeRadio.Size = new global::System.Drawing.Size(335, 17);
            this.mediumStashSizeRadio.TabIndex = 1;
            this.mediumStashSizeRadio.Text = "Create a medium sized (25GB) stash. Suitable for 20 to 25 movies.";
            this.mediumStashSizeRadio.UseVisualStyleBackColor = true;
            // 
            // smallStashSizeRadio
            // 
            this.smallStashSizeRadio.AutoSize = true;
            this.smallStashSizeRadio.Checked = true;
            this.smallStashSizeRadio.Location = new global::System.Drawing.Point(19, 19);
            this.smallStashSizeRadio.Name = "smallStashSizeRadio";
            this.smallStashSizeRadio.Size = new global::System.Drawing.Size(293, 17);
            this.smallStashSizeRadio.TabIndex = 0;
            this.smallStashSizeRadio.TabStop = true;
            this.smallStashSizeRadio.Text = "Create a small (3GB) stash file. Suitable for 2 to 3 movies.";
            this.smallStashSizeRadio.UseVisualStyleBackColor = true;
            // 
            // groupBox3
            // 
            this.groupBox3.Anchor = global::System.Windows.Forms.AnchorStyles.Left | global::System.Windows.Forms.AnchorStyles.Right;
            this.groupBox3.Controls.Add(this.quickCreateCheckBox);
            this.groupBox3.Controls.Add(this.driveLetterComboBox);
            this.groupBox3.Controls.Add(this.label3);
            this.groupBox3.Location = new global::System.Drawing.Point(13, 302);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new global::System.Drawing.Size(384, 79);
            this.groupBox3.TabIndex = 3;
            this.groupBox3.TabStop = false;
            // 
            // quickCreateCheckBox
            // 
            this.quickCreateCheckBox.AutoSize = true;
            this.quickCreateCheckBox.Location = new global::System.Drawing.Point(23, 44);
            this.quickCreateCheckBox.Name = "quickCreateCheckBox";
            this.quickCreateCheckBox.Size = new global::System.Drawing.Size(288, 17);
            this.quickCreateCheckBox.TabIndex = 1;
            this.quickCreateCheckBox.Text = "Quick create (Do not fill up the stash with random data).";
            this.quickCreateCheckBox.UseVisualStyleBackColor = true;
            // 
            // driveLetterComboBox
            // 
            this.driveLetterComboBox.DropDownStyle = global::System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.driveLetterComboBox.FormattingEnabled = true;
            this.driveLetterComboBox.Items.AddRange(new object[] { "S" });
            this.driveLetterComboBox.Location = new global::System.Drawing.Point(83, 17);
            this.driveLetterComboBox.Name = "driveLetterComboBox";
            this.driveLetterComboBox.Size = new global::System.Drawing.Size(52, 21);
            this.driveLetterComboBox.Sorted = true;
            this.driveLetterComboBox.TabIndex = 0;
            this.driveLetterComboBox.SelectedIndexChanged += new global::System.EventHandler(this.OnStateChange);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new global::System.Drawing.Point(20, 20);
            this.label3.Name = "label3";
            this.label3.Size = new global::System.Drawing.Size(57, 13);
            this.label3.TabIndex = 0;
            this.label3.Text = "Disk letter:";
            // 
            // cancelButton
            // 
            this.cancelButton.Anchor = global::System.Windows.Forms.AnchorStyles.Bottom;
            this.cancelButton.CausesValidation = false;
            this.cancelButton.DialogResult = global::System.Windows.Forms.DialogResult.Cancel;
            this.cancelButton.Location = new global::System.Drawing.Point(219, 393);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new global::System.Drawing.Size(75, 23);
            this.cancelButton.TabIndex = 5;
            this.cancelButton.Text = "Cancel";
            this.cancelButton.UseVisualStyleBackColor = true;
            // 
            // createButton
            // 
            this.createButton.Anchor = global::System.Windows.Forms.AnchorStyles.Bottom;
            this.createButton.Enabled = false;
            this.createButton.Location = new global::System.Drawing.Point(111, 393);
            this.createButton.Name = "createButton";
            this.createButton.Size = new global::System.Drawing.Size(75, 23);
            this.createButton.TabIndex = 4;
            this.createButton.Text = "Create";
            this.createButton.UseVisualStyleBackColor = true;
            this.createButton.Click += new global::System.EventHandler(this.OnCreateButton);
            // 
            // groupBox4
            // 
            this.groupBox4.Anchor = global::System.Windows.Forms.AnchorStyles.Left | global::System.Windows.Forms.AnchorStyles.Right;
            this.groupBox4.Controls.Add(this.label6);
            this.groupBox4.Controls.Add(this.confirmPasswordText);
            this.groupBox4.Controls.Add(this.label4);
            this.groupBox4.Controls.Add(this.stashPasswordText);
            this.groupBox4.Controls.Add(this.label5);
            this.groupBox4.Location = new global::System.Drawing.Point(13, 204);
            this.groupBox4.Name = "groupBox4";
            this.groupBox4.Size = new global::System.Drawing.Size(382, 92);
            this.groupBox4.TabIndex = 2;
            this.groupBox4.TabStop = false;
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Font = new global::System.Drawing.Font("Microsoft Sans Serif", 8.25F, global::System.Drawing.FontStyle.Regular, global::System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label6.ForeColor = global::System.Drawing.Color.Red;
            this.label6.Location = new global::System.Drawing.Point(7, 68);
            this.label6.Name = "label6";
            this.label6.Size = new global::System.Drawing.Size(368, 13);
            this.label6.TabIndex = 6;
            this.label6.Text = "Do not forget this password. A stash cannot be opened without its password.";
            // 
            // confirmPasswordText
            // 
            this.confirmPasswordText.Anchor = global::System.Windows.Forms.AnchorStyles.Left | global::System.Windows.Forms.AnchorStyles.Right;
            this.confirmPasswordText.Location = new global::System.Drawing.Point(154, 41);
            this.confirmPasswordText.Name = "confirmPasswordText";
            this.confirmPasswordText.PasswordChar = '*';
            this.confirmPasswordText.Size = new global::System.Drawing.Size(148, 20);
            this.confirmPasswordText.TabIndex = 1;
            this.confirmPasswordText.TextChanged += new global::System.EventHandler(this.OnStateChange);
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new global::System.Drawing.Point(80, 44);
            this.label4.Name = "label4";
            this.label4.Size = new global::System.Drawing.Size(68, 13);
            this.label4.TabIndex = 4;
            this.label4.Text = "Confirmation:";
            // 
            // stashPasswordText
            // 
            this.stashPasswordText.Anchor = global::System.Windows.Forms.AnchorStyles.Left | global::System.Windows.Forms.AnchorStyles.Right;
            this.stashPasswordText.Location = new global::System.Drawing.Point(154, 15);
            this.stashPasswordText.Name = "stashPasswordText";
            this.stashPasswordText.PasswordChar = '*';
            this.stashPasswordText.Size = new global::System.Drawing.Size(148, 20);
            this.stashPasswordText.TabIndex = 0;
            this.stashPasswordText.TextChanged += new global::System.EventHandler(this.OnStateChange);
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new global::System.Drawing.Point(92, 18);
            this.label5.Name = "label5";
            this.label5.Size = new global::System.Drawing.Size(56, 13);
            this.label5.TabIndex = 2;
            this.label5.Text = "Password:";
            this.label5.TextAlign = global::System.Drawing.ContentAlignment.TopRight;
            // 
            // saveFileDialog1
            // 
            this.saveFileDialog1.DefaultExt = "ss";
            this.saveFileDialog1.FileName = "stash";
            this.saveFileDialog1.Filter = "Squirrel Stash files|*.ss|All files|*.*";
            this.saveFileDialog1.Title = "Choose Stash File";
            // 
            // CreateStashForm
            // 
            this.AutoScaleDimensions = new global::System.Drawing.SizeF(6f, 13f);
            this.AutoScaleMode = global::System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new global::System.Drawing.Size(407, 426);
            this.Controls.Add(this.groupBox4);
            this.Controls.Add(this.createButton);
            this.Controls.Add(this.cancelButton);
            this.Controls.Add(this.groupBox3);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.groupBox1);
            this.Icon = ((global::System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new global::System.Drawing.Size(423, 462);
            this.Name = "CreateStashForm";
            this.StartPosition = global::System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Create Stash";
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            ((global::System.ComponentModel.ISupportInitialize)(this.customStashSize)).EndInit();
            this.groupBox3.ResumeLayout(false);
            this.groupBox3.PerformLayout();
            this.groupBox4.ResumeLayout(false);
            this.groupBox4.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
