/*
 * Builds a throwaway stash for one test: an image of size MB in a fresh temp folder, recorded in
 * settings unless choose is false. LogIn then opens it through a new Application, page session and
 * host. Fill writes files into the image while nothing else has it mounted, and Dispose shuts the
 * application down before deleting the folder. Every Stash changes process-wide state, namely the
 * XDG_CONFIG_HOME variable and the chosen stash, so parallel test runs are turned off for the
 * assembly.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Resources;
using System.Threading;
using Microsoft.MediaCenter.Hosting;
using SquirrelStash.Code.PrivateDisk;
using SquirrelStash.Code.Utility;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace SquirrelStash.Tests
{
    /// <summary>
    /// A stash in a folder of its own, with its own settings, chosen as the manager chooses it, and
    /// opened through Application with the Media Center stand-in as host.
    /// </summary>
    public sealed class Stash : IDisposable
    {
        public const string Password = "secret";
        public const int DriveNumber = 19;
        /// <summary>
        /// A new GUID in the name gives each Stash a folder of its own, so tests never share files.
        /// </summary>
        public readonly string Folder = Path.Combine(Path.GetTempPath(), "stash-" + Guid.NewGuid().ToString("N"));
        public readonly string FileName;
        public HistoryOrientedPageSession Session;
        public AddInHost Host;
        public Application App;

        public Stash(int size = 1, bool choose = true)
        {
            Directory.CreateDirectory(this.Folder);
            // XDG_CONFIG_HOME points at a folder inside Folder, so anything kept under it is
            // removed along with the stash by Dispose.
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Path.Combine(this.Folder, "config"));
            this.FileName = Path.Combine(this.Folder, "stash.ss");
            // The image is created with quick set and no progress callback; creation must succeed,
            // or the test fails here.
            Assert.True(new PrivateDisk(this.FileName).Create(Password, size, DriveNumber, true, null));
            if (choose)
            {
                Settings.SetStashFileName(this.FileName);
            }
        }

        /// <summary>
        /// Puts files (paths relative to the stash's root; a folder ends in /) into the stash.
        /// </summary>
        public void Fill(params string[] paths)
        {
            PrivateDisk disk = new PrivateDisk(this.FileName);
            // Fill mounts and dismounts the image itself, so it must be called before LogIn: a
            // second mount of an already mounted image is refused.
            disk.Mount(Password, 0);
            foreach (string path in paths)
            {
                string full = Path.Combine(disk.RootDirectory, path);
                Directory.CreateDirectory(Path.GetDirectoryName(full));
                // A .mp4 gets a real one-second 64x48 test clip from ffmpeg, so the video can be
                // decoded. A path ending in / gets only its folder, since Path.GetDirectoryName of
                // "a/" is a. Any other file holds its own path as text.
                if (path.EndsWith(".mp4"))
                {
                    Run("ffmpeg", "-v error -f lavfi -i testsrc=duration=1:size=64x48:rate=10 -pix_fmt yuv420p \"" + full + "\"");
                }
                else if (!path.EndsWith("/"))
                {
                    File.WriteAllText(full, path);
                }
            }
            disk.Dismount();
        }

        /// <summary>
        /// Each call makes a new session, host and Application and returns the log-in answer: null
        /// on success, otherwise the refusal message.
        /// </summary>
        public string LogIn(string password = Password)
        {
            this.Session = new HistoryOrientedPageSession();
            this.Host = new AddInHost();
            this.App = new Application(this.Session, this.Host);
            return this.App.LogIn(password);
        }

        public string Root
        {
            get { return this.App.Disk.RootDirectory; }
        }

        public string CurrentPage
        {
            get { return this.Session.CurrentPage; }
        }

        public object Property(string name)
        {
            return this.Session.CurrentProperties[name];
        }

        public void Dispose()
        {
            // App is set only by LogIn, so a stash that was never logged in has nothing to shut
            // down.
            if (this.App != null)
            {
                this.App.Shutdown();
            }
            // Attributes are reset to normal before deleting, because the manager marks a created
            // stash read-only. Only files directly in Folder are reset.
            foreach (string file in Directory.GetFiles(this.Folder))
            {
                File.SetAttributes(file, FileAttributes.Normal);
            }
            Directory.Delete(this.Folder, true);
        }

        public static string Text(string name)
        {
            // Reads a string from the application's own resources, so tests compare against the
            // text the code itself shows.
            return new ResourceManager("SquirrelStash.Resources", typeof(Application).Assembly).GetString(name);
        }

        /// <summary>
        /// Waits up to ten seconds for what a worker thread or the file watcher does.
        /// </summary>
        public static void WaitFor(Func<bool> condition)
        {
            Stopwatch watch = Stopwatch.StartNew();
            // Polls every 50 ms for up to ten seconds, then checks once more, so a timeout fails
            // the assertion instead of passing.
            while (!condition() && watch.Elapsed.TotalSeconds < 10)
            {
                Thread.Sleep(50);
            }
            Assert.True(condition());
        }

        private static void Run(string program, string arguments)
        {
            // With UseShellExecute false the program is started directly, and the test fails
            // unless it exits with code 0.
            using (Process process = Process.Start(new ProcessStartInfo(program, arguments) { UseShellExecute = false }))
            {
                process.WaitForExit();
                Assert.Equal(0, process.ExitCode);
            }
        }
    }
}
