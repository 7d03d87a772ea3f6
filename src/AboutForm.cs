using System;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;

namespace PFileViewer
{
    /// <summary>
    /// The about box: the banner, and the product name, version and copyright of this assembly.
    /// </summary>
    public class AboutForm : Form
    {
        public AboutForm()
        {
            Assembly assembly = Assembly.GetExecutingAssembly();
            string product = ((AssemblyProductAttribute)Attribute.GetCustomAttribute(assembly, typeof(AssemblyProductAttribute))).Product;
            string copyright = ((AssemblyCopyrightAttribute)Attribute.GetCustomAttribute(assembly, typeof(AssemblyCopyrightAttribute))).Copyright;

            Text = "About " + product;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(420, 210);

            PictureBox banner = new PictureBox { Image = Properties.Resources.NarrowBanner, Location = new Point(10, 10), Size = new Size(400, 60), SizeMode = PictureBoxSizeMode.Zoom };
            Label productLabel = new Label { Text = product, Location = new Point(10, 80), AutoSize = true, Font = new Font(Font, FontStyle.Bold) };
            Label versionLabel = new Label { Text = "Version " + assembly.GetName().Version, Location = new Point(10, 105), AutoSize = true };
            Label copyrightLabel = new Label { Text = copyright, Location = new Point(10, 130), Size = new Size(400, 35) };
            Button okButton = new Button { Text = "OK", DialogResult = DialogResult.OK, Location = new Point(335, 175) };
            Controls.AddRange(new Control[] { banner, productLabel, versionLabel, copyrightLabel, okButton });
            // With OK as both accept and cancel button, Enter and Esc both close the dialog with
            // DialogResult.OK.
            AcceptButton = okButton;
            CancelButton = okButton;
        }
    }
}
