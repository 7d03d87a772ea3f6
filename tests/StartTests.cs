/*
 * Checks start-up and the window's shell: the entry point run under Ui until its message boxes end
 * it, the licence check, opening through the file dialog and the lock that forbids it, the reset
 * after an unsupported extension, window bounds kept in the registry, and the help box.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Microsoft.Win32;
using Xunit;

namespace PFileViewer.Tests
{
    public class StartTests
    {
        private const string LicenceRefusal = "Northwind File Viewer requires an Enterprise License for either Northwind DNC or Northwind PDM.";

        [Fact]
        public void StartShowsTheGroupDocsMessageThenEndsAtTheLicenceRefusal()
        {
            // Main runs with no arguments on the UI thread; Ui answers each message box, so Run
            // returns once start-up has given up.
            MethodInfo main = typeof(MainForm).Assembly.EntryPoint;
            Ui ui = Ui.Run(u => main.Invoke(null, new object[] { new string[0] }));
            // Exactly two boxes, in order: a component crash report first, then the licence
            // refusal.
            Assert.Equal(2, ui.Messages.Count);
            Assert.StartsWith("Error: The Groupdocs component crashed", ui.Messages[0]);
            Assert.Equal(LicenceRefusal, ui.Messages[1]);
        }

        [Fact]
        public void TheLicenceCheckRefusesDncAndPdmAlike()
        {
            Ui.Run(ui =>
            {
                MainForm form = Ui.NewMainForm(false);
                Ui.Call(form, "makeEnterpriseLists");
                Assert.False((bool)Ui.Call(form, "ReadLicense"));
            });
        }

        [Fact]
        public void OpenThroughTheFileDialogShowsTheChosenFile()
        {
            string path = Path.Combine(Path.GetTempPath(), "open-test.png");
            new Bitmap(30, 20).Save(path, System.Drawing.Imaging.ImageFormat.Png);
            Ui ui = Ui.Run(u =>
            {
                // Both answers are set before the click, since the timer reads them while the
                // dialog's modal loop runs.
                u.FileToOpen = path;
                // Checks only the start of the filter, which lists the supported extensions.
                u.OnDialog = dialog => Assert.Contains("All Supported Files (*.hpgl;*.plt;*.stl;*.obj;*.dxf;*.dwg;*.igs;*.iges;*.3mf;*.bmp;*.dib;",
                    ((FileDialog)Ui.Field(dialog, "owner")).Filter);
                MainForm form = Ui.NewMainForm();
                Ui.Control<ToolStripButton>(form, "toolStripOpen").PerformClick();
                Assert.Equal("Size: 30 X 20", Ui.Item(form, "SizeLabel").Text);
                Assert.Equal("Northwind File Viewer: open-test.png", form.Text);
                form.Close();
            });
            // One dialog, the file dialog, and no message box on a successful open.
            Assert.Single(ui.Dialogs);
            Assert.Empty(ui.Messages);
        }

        [Fact]
        public void OpenIsRefusedAfterDisableOpening()
        {
            Ui ui = Ui.Run(u =>
            {
                MainForm form = Ui.NewMainForm();
                // After this the menu item is greyed out, and OpenFile still refuses with a
                // message and shows no dialog.
                Ui.Call(form, "DisableOpening");
                Assert.False(Ui.Item(form, "openToolStripMenuItem").Enabled);
                Ui.Call(form, "OpenFile");
                form.Close();
            });
            Assert.Equal(new[] { "Opening new files is currently prohibited." }, ui.Messages);
            Assert.Empty(ui.Dialogs);
        }

        [Fact]
        public void AnUnknownExtensionResetsTheViewers()
        {
            string image = Path.Combine(Path.GetTempPath(), "before-unknown.png");
            new Bitmap(30, 20).Save(image, System.Drawing.Imaging.ImageFormat.Png);
            string unknown = Path.Combine(Path.GetTempPath(), "notes.xyz");
            File.WriteAllText(unknown, "x");
            Ui ui = Ui.Run(u =>
            {
                MainForm form = Ui.Open(image);
                Ui.Call(form, "ReadAndDisplayFile", unknown, "notes.xyz");
                // The size label drops back to its bare caption, and printing and zoom to fit are
                // hidden.
                Assert.Equal("Size: ", Ui.Item(form, "SizeLabel").Text);
                Assert.False(Ui.Item(form, "printToolStripMenuItem").Available);
                Assert.False(Ui.Item(form, "toolStripZoomFit").Available);
                form.Close();
            });
            Assert.Equal(new[] { "Ths file format is not supported." }, ui.Messages);
        }

        [Fact]
        public void WindowBoundsAreSavedOnClosingAndRestoredClampedOnLoad()
        {
            const string key = @"HKEY_CURRENT_USER\SOFTWARE\Predator\PFileViewer\Settings";
            Ui.Run(ui =>
            {
                MainForm form = Ui.NewMainForm();
                form.DesktopBounds = new Rectangle(40, 30, 640, 480);
                form.Close();
                // Compared with the width the form ended with rather than the 640 that was asked
                // for.
                Assert.Equal(form.Width, Registry.GetValue(key, "MainWidth", null));
                Assert.Equal(30, Registry.GetValue(key, "MainTop", null));

                MainForm next = Ui.NewMainForm();
                // Out-of-range values written after the form was built, so only the rerun of Load
                // below sees them.
                Registry.SetValue(key, "MainLeft", -1920);
                Registry.SetValue(key, "MainHeight", 50);
                // Mono centres a shown window after Load, so Load runs again on the shown one.
                Ui.Call(next, "MainForm_Load", null, EventArgs.Empty);
                // A left of -1920 is brought back to 0 and a height of 50 raised to 200.
                Assert.Equal(0, next.DesktopBounds.Left);
                Assert.Equal(200, next.Height);
                next.Close();
            });
        }

        [Fact]
        public void HelpOpensTheAboutBox()
        {
            Ui ui = Ui.Run(u =>
            {
                MainForm form = Ui.NewMainForm();
                // The about box is recognised by a control that shows the version text.
                u.OnDialog = dialog => Assert.Contains(dialog.Controls.Cast<Control>(), c => c.Text == "Version 12.0.3.36");
                Ui.Item(form, "helpToolStripMenuItem").PerformClick();
                form.Close();
            });
            Assert.Single(ui.Dialogs);
        }
    }
}
