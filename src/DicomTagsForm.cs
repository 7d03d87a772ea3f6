/*
 * A resizable read-only window that shows the list of element lines it is given in a monospace,
 * unwrapped, scrollable text box.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace PFileViewer
{
    /// <summary>
    /// Lists the DICOM file's data elements, one line each, read-only.
    /// </summary>
    public class DicomTagsForm : Form
    {
        private readonly TextBox tagsText = new TextBox { Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Both, WordWrap = false, Dock = DockStyle.Fill, Font = new Font(FontFamily.GenericMonospace, 9) };

        public DicomTagsForm()
        {
            Text = "DICOM Tags";
            ClientSize = new Size(640, 480);
            StartPosition = FormStartPosition.CenterParent;
            Controls.Add(tagsText);
        }

        public void SetString(ref List<string> tags)
        {
            // Replaces all text with one line per entry; the list itself is only read.
            tagsText.Lines = tags.ToArray();
        }
    }
}
