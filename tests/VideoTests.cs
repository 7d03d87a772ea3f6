/*
 * Drives the viewer's video handling end to end through the Ui harness: each test runs a MainForm
 * inside Ui.Run, then checks player state, menu availability and the messages Ui recorded. Each
 * test first writes the VlcLibPath registry value under HKEY_LOCAL_MACHINE, pointing it at a
 * folder that holds a library file or at one that does not exist. The tests therefore share that
 * machine-wide value and the temp folder.
 */
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Microsoft.Win32;
using Vlc.DotNet.Forms;
using Xunit;

namespace PFileViewer.Tests
{
    public class VideoTests
    {
        private const string Paths = @"HKEY_LOCAL_MACHINE\SOFTWARE\Predator\Paths";

        /// <summary>
        /// Creates a temp folder holding an empty file named libvlc.dll, reused across runs because
        /// CreateDirectory and WriteAllText succeed when the folder or file already exists.
        /// </summary>
        private static string VlcFolder()
        {
            string folder = Path.Combine(Path.GetTempPath(), "vlc-test");
            Directory.CreateDirectory(folder);
            File.WriteAllText(Path.Combine(folder, "libvlc.dll"), "");
            return folder;
        }

        /// <summary>
        /// Writes 16 zero bytes under the given name; the assertions only use the name and
        /// extension, for example "clip.mp4 - Playing".
        /// </summary>
        private static string Media(string name)
        {
            string path = Path.Combine(Path.GetTempPath(), name);
            File.WriteAllBytes(path, new byte[16]);
            return path;
        }

        [Fact]
        public void AVideoPlaysPausesResumesAndRestartsAndAnImageStopsIt()
        {
            Registry.SetValue(Paths, "VlcLibPath", VlcFolder());
            string video = Media("clip.mp4");
            string image = Path.Combine(Path.GetTempPath(), "after-video.png");
            // A real 4x4 PNG, so the later switch away from the video loads a readable image.
            new Bitmap(4, 4).Save(image);
            Ui ui = Ui.Run(u =>
            {
                MainForm form = Ui.Open(video);
                VlcControl player = Ui.Get<VlcControl>(form, "MainMediaPlayer");
                Assert.True(player.Visible);
                Assert.Equal("clip.mp4 - Playing", player.Text);
                Assert.False(Ui.Item(form, "printToolStripMenuItem").Available);
                Assert.Equal("Northwind File Viewer: clip.mp4", form.Text);

                Ui.Get<ToolStripButton>(form, "toolStripPause").PerformClick();
                Assert.Equal("clip.mp4 - Paused", player.Text);
                Ui.Get<ToolStripButton>(form, "toolStripPlay").PerformClick();
                Assert.True(player.IsPlaying);
                // Pausing first means Restart is checked from a paused state, not just while
                // already playing.
                Ui.Get<ToolStripButton>(form, "toolStripPause").PerformClick();
                Ui.Get<ToolStripButton>(form, "toolStripRestart").PerformClick();
                Assert.True(player.IsPlaying);

                Ui.Call(form, "ReadAndDisplayFile", image, "after-video.png");
                Assert.False(player.Visible);
                Assert.False(player.IsPlaying);
            });
            // Ui collects shown messages, so an empty list means the whole playback flow raised
            // none.
            Assert.Empty(ui.Messages);
        }

        [Fact]
        public void WithoutVlcAVideoIsRefusedAndTheOtherViewersAreCleared()
        {
            // This folder is never created, so no library can be found there.
            Registry.SetValue(Paths, "VlcLibPath", Path.Combine(Path.GetTempPath(), "no-vlc-here"));
            string video = Media("song.mp3");
            Ui ui = Ui.Run(u =>
            {
                MainForm form = Ui.Open(video);
                Assert.Null(Ui.Field(form, "MainMediaPlayer"));
                Assert.Equal("Size: ", Ui.Item(form, "SizeLabel").Text);
                Assert.False(Ui.Item(form, "toolStripPlay").Available);
            });
            Assert.Equal(new[] { "VLC Media Player not found. Unable to play this file." }, ui.Messages);
        }

        [Fact]
        public void ImportVlcSavesTheChosenFolderAndSetsThePlayerUp()
        {
            Registry.SetValue(Paths, "VlcLibPath", Path.Combine(Path.GetTempPath(), "no-vlc-here"));
            string folder = VlcFolder();
            Ui ui = Ui.Run(u =>
            {
                u.FolderToChoose = folder;
                MainForm form = Ui.NewMainForm();
                ToolStripItem import = Ui.Item(form, "importVLCMediaPlayerToolStripMenuItem");
                Assert.True(import.Available);
                import.PerformClick();
                Assert.Equal(folder, Registry.GetValue(Paths, "VlcLibPath", null));
                Assert.NotNull(Ui.Field(form, "MainMediaPlayer"));
                // The temp root, where these helpers put no libvlc.dll directly, is expected to
                // make the second import fail.
                u.FolderToChoose = Path.GetTempPath();
                import.PerformClick();
            });
            // Messages are compared in order, one per import click.
            Assert.Equal(new[] { "VLC Libraries located.", "No VLC Libraries at this location" }, ui.Messages);
        }
    }
}
