/*
 * Runs PrivateDisk.Create on a BackgroundWorker so the dialog stays responsive. The driver's
 * percentages feed the progress bar, and the Cancel button becomes a stop request that the
 * driver's progress callback polls. The worker starts from the Shown event, and its completion
 * handler sets DialogResult and closes the form; with no control box, that is the only way the
 * form closes. Callers read Disk after ShowDialog, and it returns the disk only when the result is
 * OK.
 */
using SquirrelStash.Code.PrivateDisk;
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace SquirrelConfigure {
    /// <summary>
    /// Creates a stash's disk image in the background, showing its progress.
    /// </summary>
    public class CreateProgressForm : Form {
        private IContainer components;
        private Label processLabel;
        private ProgressBar progressBar;
        private Button cancelButton;
        private BackgroundWorker worker;
        /// <summary>
        /// Made in the constructor from the file name, but no image exists until the worker runs;
        /// it is handed out through Disk only after success.
        /// </summary>
        private PrivateDisk disk;
        private String password;
        private Int32 driveNumber;
        private Int32 size;
        private Boolean quick;

        /// <summary>
        /// Constructor.
        /// </summary>
        public CreateProgressForm(String fileName, String password, Int32 driveNumber, Int32 size, Boolean quick)
        {
            InitializeComponent();
            this.disk = new PrivateDisk(fileName);
            this.password = password;
            this.driveNumber = driveNumber;
            this.size = size;
            this.quick = quick;
            // Creation starts once the window is on screen.
            this.Shown += delegate(Object sender, EventArgs e)
            {
                this.worker.RunWorkerAsync();
            };
        }
        /// <summary>
        /// The text that says what is being done.
        /// </summary>
        public String ProcessLabel
        {
            get
            {
                return this.processLabel.Text;
            }
            set
            {
                this.processLabel.Text = value;
            }
        }
        /// <summary>
        /// The created stash; set only when the form closes with OK.
        /// </summary>
        public PrivateDisk Disk
        {
            get
            {
                return this.DialogResult == DialogResult.OK ? this.disk : null;
            }
        }
        /// <summary>
        /// Creates the image on the worker thread; a stop leaves no image.
        /// </summary>
        private void OnDoWork(Object sender, DoWorkEventArgs e)
        {
            // The callback runs on the worker thread: ReportProgress passes each percentage to
            // OnProgressChanged, and returning false once CancelAsync has set CancellationPending
            // makes Create return false, which arrives as Cancelled in OnRunWorkerCompleted. An
            // exception thrown by Create is not caught here and arrives there as e.Error instead.
            e.Cancel = !this.disk.Create(this.password, this.size, this.driveNumber, this.quick, delegate(Int32 percent)
            {
                this.worker.ReportProgress(percent);
                return !this.worker.CancellationPending;
            });
        }
        /// <summary>
        /// Moves the progress bar.
        /// </summary>
        private void OnProgressChanged(Object sender, ProgressChangedEventArgs e)
        {
            // The bar keeps its default range of 0 to 100, so each reported percentage is shown as
            // given.
            this.progressBar.Value = e.ProgressPercentage;
        }
        /// <summary>
        /// Closes with OK once the image is made, else with Cancel; a failure is shown first.
        /// </summary>
        private void OnRunWorkerCompleted(Object sender, RunWorkerCompletedEventArgs e)
        {
            if (e.Error != null) {
                MessageBox.Show(e.Error.Message, "Create Stash", MessageBoxButtons.OK);
            }
            // An error or a stop both close with Cancel, so Disk stays null in either case; only a
            // clean finish gives OK.
            this.DialogResult = e.Error == null && !e.Cancelled ? DialogResult.OK : DialogResult.Cancel;
            this.Close();
        }
        /// <summary>
        /// Asks the creation to stop; the form closes when it has.
        /// </summary>
        private void OnCancelButton(Object sender, EventArgs e)
        {
            // Disabled so a second click cannot send another request while the driver is stopping;
            // nothing re-enables it, because the form closes when the worker ends.
            this.cancelButton.Enabled = false;
            this.worker.CancelAsync();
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
            this.processLabel = new global::System.Windows.Forms.Label();
            this.progressBar = new global::System.Windows.Forms.ProgressBar();
            this.cancelButton = new global::System.Windows.Forms.Button();
            this.worker = new global::System.ComponentModel.BackgroundWorker();
            this.SuspendLayout();
            // 
            // processLabel
            // 
            this.processLabel.AutoSize = true;
            this.processLabel.Location = new global::System.Drawing.Point(12, 12);
            this.processLabel.Name = "processLabel";
            this.processLabel.Size = new global::System.Drawing.Size(0, 13);
            this.processLabel.TabIndex = 0;
            // 
            // progressBar
            // 
            this.progressBar.Location = new global::System.Drawing.Point(15, 35);
            this.progressBar.Name = "progressBar";
            this.progressBar.Size = new global::System.Drawing.Size(361, 23);
            this.progressBar.TabIndex = 1;
            // 
            // cancelButton
            // 
            this.cancelButton.Location = new global::System.Drawing.Point(158, 70);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new global::System.Drawing.Size(75, 23);
            this.cancelButton.TabIndex = 2;
            this.cancelButton.Text = "Cancel";
            this.cancelButton.UseVisualStyleBackColor = true;
            this.cancelButton.Click += new global::System.EventHandler(this.OnCancelButton);
            // 
            // worker
            // 
            this.worker.WorkerReportsProgress = true;
            this.worker.WorkerSupportsCancellation = true;
            this.worker.DoWork += new global::System.ComponentModel.DoWorkEventHandler(this.OnDoWork);
            this.worker.ProgressChanged += new global::System.ComponentModel.ProgressChangedEventHandler(this.OnProgressChanged);
            this.worker.RunWorkerCompleted += new global::System.ComponentModel.RunWorkerCompletedEventHandler(this.OnRunWorkerCompleted);
            // 
            // CreateProgressForm
            // 
            this.AutoScaleDimensions = new global::System.Drawing.SizeF(6f, 13f);
            this.AutoScaleMode = global::System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new global::System.Drawing.Size(391, 105);
            this.ControlBox = false;
            this.Controls.Add(this.processLabel);
            this.Controls.Add(this.progressBar);
            this.Controls.Add(this.cancelButton);
            this.FormBorderStyle = global::System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "CreateProgressForm";
            this.StartPosition = global::System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Create Stash";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
