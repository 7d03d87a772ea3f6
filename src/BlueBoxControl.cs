using System.Windows.Forms;

namespace PFileViewer
{
    /// <summary>
    /// A plain picture box that the designer places, hidden, with a half-transparent blue back colour.
    /// </summary>
    public class BlueBoxControl : PictureBox
    {
    }
}
