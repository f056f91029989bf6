/*
 * Uses PrivateDisk directly, without Application, to check a stash image's life cycle. It covers
 * creation at a size in MB, one mount at a time, dismounting, deletion behind the password, and a
 * creation stopped by its progress callback.
 */
using System.IO;
using SquirrelStash.Code.PrivateDisk;
using Xunit;

namespace SquirrelStash.Tests
{
    public class PrivateDiskTests
    {
        [Fact]
        public void AStashIsCreatedMountedDismountedAndDeleted()
        {
            using (Stash stash = new Stash(size: 2))
            {
                // Size is in MB: a 2 MB stash makes an image of 2 * 1024 * 1024 = 2097152 bytes.
                Assert.Equal(2 * 1024 * 1024, new FileInfo(stash.FileName).Length);
                PrivateDisk disk = new PrivateDisk(stash.FileName);
                disk.Mount(Stash.Password, 0);
                Assert.True(disk.IsMounted);
                Assert.Equal(2, disk.Size);
                Assert.True(Directory.Exists(disk.RootDirectory));
                // While the image is mounted, a second PrivateDisk on the same file cannot mount
                // it.
                Assert.Throws<PrivateDiskException>(() => new PrivateDisk(stash.FileName).Mount(Stash.Password, 0));

                disk.Dismount();
                Assert.False(disk.IsMounted);
                // Size can be read only while the image is mounted.
                Assert.Throws<PrivateDiskException>(() => disk.Size);
                disk.Delete(Stash.Password);
                Assert.False(File.Exists(stash.FileName));
            }
        }

        [Fact]
        public void DeleteWithAWrongPasswordIsRefused()
        {
            using (Stash stash = new Stash())
            {
                PrivateDiskException refusal = Assert.Throws<PrivateDiskException>(() => new PrivateDisk(stash.FileName).Delete("wrong"));
                Assert.Equal("The password is not correct.", refusal.Message);
                Assert.True(File.Exists(stash.FileName));
            }
        }

        [Fact]
        public void CreationStoppedByItsProgressLeavesNoImage()
        {
            using (Stash stash = new Stash())
            {
                string fileName = Path.Combine(stash.Folder, "stopped.ss");
                // The callback returns false once percent reaches 50, which stops creation. Create
                // then returns false, and no partial image is left behind.
                Assert.False(new PrivateDisk(fileName).Create(Stash.Password, 3, Stash.DriveNumber, false, percent => percent < 50));
                Assert.False(File.Exists(fileName));
                // Creating over an existing image is refused, even with quick set.
                Assert.Throws<PrivateDiskException>(() => new PrivateDisk(stash.FileName).Create(Stash.Password, 1, Stash.DriveNumber, true, null));
                Assert.Throws<PrivateDiskException>(() => new PrivateDisk(fileName).Mount(Stash.Password, 0));
            }
        }
    }
}
