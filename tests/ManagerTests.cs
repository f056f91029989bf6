/*
 * Drives the stash manager's forms through their buttons, with Dialogs answering each modal form
 * and message box in turn. It checks what creating and choosing a stash leave in settings, on the
 * main form and on disk. Steps run in the order given, each only once its dialog is on top. Every
 * scripted step must run, because disposing Dialogs asserts that its queue is empty.
 */
using System.IO;
using System.Windows.Forms;
using SquirrelConfigure;
using SquirrelStash.Code.PrivateDisk;
using SquirrelStash.Code.Utility;
using Xunit;

namespace SquirrelStash.Tests
{
    public class ManagerTests
    {
        /// <summary>
        /// Fills the create form with password pw plus the given confirmation, size and quick flag,
        /// then clicks create. How the form answers these values decides which dialog the script
        /// must expect next.
        /// </summary>
        private static void Fill(Form form, string fileName, string confirmation, int size, bool quick)
        {
            Dialogs.Find(form, "stashFileText").Text = fileName;
            Dialogs.Find(form, "stashPasswordText").Text = "pw";
            Dialogs.Find(form, "confirmPasswordText").Text = confirmation;
            ((NumericUpDown) Dialogs.Find(form, "customStashSize")).Value = size;
            ((CheckBox) Dialogs.Find(form, "quickCreateCheckBox")).Checked = quick;
            Dialogs.Click(form, "createButton");
        }

        [Fact]
        public void ACreatedStashIsFormattedProtectedAndChosen()
        {
            using (Stash stash = new Stash())
            using (MainForm main = new MainForm())
            {
                string fileName = Path.Combine(stash.Folder, "new.ss");
                main.Show();
                // The script is set up before the click, so its timer is already running when the
                // create form appears.
                using (new Dialogs()
                    .Then("CreateStashForm", form => Fill(form, fileName, "pw", 2, true))
                    .Then("Format Stash", box => Dialogs.Answer(box, "OK")))
                {
                    Dialogs.Click(main, "createStashButton");
                }

                Assert.Equal(fileName, Settings.GetStashFileName());
                Assert.Equal(fileName, Dialogs.Find(main, "stashFileLabel").Text);
                // Equal rather than a flag test: the new file must be read-only and have no other
                // attribute set.
                Assert.Equal(FileAttributes.ReadOnly, File.GetAttributes(fileName));
                PrivateDisk disk = new PrivateDisk(fileName);
                // The new stash is mounted afresh at S: to read back its size in MB and its root.
                disk.Mount("pw", Drives.DriveLetterToNumber("S:"));
                Assert.Equal(2, disk.Size);
                // An empty root shows that the format step left no entries on the new volume.
                Assert.Empty(Directory.GetFileSystemEntries(disk.RootDirectory));
                disk.Dismount();
            }
        }

        [Fact]
        public void CreationIsCheckedAndCancellingItLeavesNoStash()
        {
            using (Stash stash = new Stash())
            using (MainForm main = new MainForm())
            {
                string fileName = Path.Combine(stash.Folder, "new.ss");
                main.Show();
                // Each CreateStashForm step answers the form again after a validation box closes.
                // First the existing stash's own file name is refused, then a confirmation that
                // does not match, and only the third fill, at 1000 MB, reaches the progress form.
                using (new Dialogs()
                    .Then("CreateStashForm", form => Fill(form, stash.FileName, "pw", 2, false))
                    .Then("Validation Error", box => Dialogs.Answer(box, "OK"))
                    .Then("CreateStashForm", form => Fill(form, fileName, "other", 2, false))
                    .Then("Validation Error", box => Dialogs.Answer(box, "OK"))
                    .Then("CreateStashForm", form => Fill(form, fileName, "pw", 1000, false))
                    .Then("CreateProgressForm", progress => Dialogs.Click(progress, "cancelButton")))
                {
                    Dialogs.Click(main, "createStashButton");
                }

                // Cancelling the progress form must leave no new file and keep the old stash
                // chosen.
                Assert.False(File.Exists(fileName));
                Assert.Equal(stash.FileName, Settings.GetStashFileName());
            }
        }

        [Fact]
        public void AChosenStashIsSavedAndAMissingOneRefused()
        {
            using (Stash stash = new Stash(choose: false))
            using (MainForm main = new MainForm())
            {
                main.Show();
                // The name with .missing added points to no file, so OK brings up a validation
                // box. The form then comes back, and the real file name is accepted.
                using (new Dialogs()
                    .Then("ChooseStashForm", form => { Dialogs.Find(form, "stashFileTextBox").Text = stash.FileName + ".missing"; Dialogs.Click(form, "okButton"); })
                    .Then("Validation Error", box => Dialogs.Answer(box, "OK"))
                    .Then("ChooseStashForm", form => { Dialogs.Find(form, "stashFileTextBox").Text = stash.FileName; Dialogs.Click(form, "okButton"); }))
                {
                    Dialogs.Click(main, "chooseStashButton");
                }

                Assert.Equal(stash.FileName, Settings.GetStashFileName());
                Assert.Equal(stash.FileName, Dialogs.Find(main, "stashFileLabel").Text);
            }
        }

        [Fact]
        public void TheFormsEnableTheirButtonsOnceFilledAndAnUnlicensedCopyPicksUpTo1000MB()
        {
            using (new Stash())
            using (MainForm main = new MainForm())
            using (CreateStashForm create = new CreateStashForm())
            using (ChooseStashForm choose = new ChooseStashForm())
            {
                main.Show();
                create.Show(main);
                // Nothing licenses this copy, so the create form offers only a custom size capped
                // at 1000, and the drive defaults to S:.
                Assert.False(main.License.Licensed);
                Assert.False(Dialogs.Find(create, "smallStashSizeRadio").Enabled);
                Assert.False(Dialogs.Find(create, "largeStashSizeRadio").Enabled);
                Assert.True(((RadioButton) Dialogs.Find(create, "customStashSizeRadio")).Checked);
                Assert.Equal(1000, ((NumericUpDown) Dialogs.Find(create, "customStashSize")).Maximum);
                Assert.Equal("S:", ((ComboBox) Dialogs.Find(create, "driveLetterComboBox")).SelectedItem);

                Dialogs.Find(create, "stashFileText").Text = "a.ss";
                Dialogs.Find(create, "stashPasswordText").Text = "pw";
                // Create stays disabled while the confirmation is empty and turns on once it is
                // filled. The choose form's OK likewise waits for a file name.
                Assert.False(Dialogs.Find(create, "createButton").Enabled);
                Dialogs.Find(create, "confirmPasswordText").Text = "pw";
                Assert.True(Dialogs.Find(create, "createButton").Enabled);

                choose.Show(main);
                Assert.False(Dialogs.Find(choose, "okButton").Enabled);
                Dialogs.Find(choose, "stashFileTextBox").Text = "a.ss";
                Assert.True(Dialogs.Find(choose, "okButton").Enabled);
            }
        }
    }
}
