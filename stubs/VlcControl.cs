// Plain stand-in for Vlc.DotNet.Forms.VlcControl: VLC cannot play inside a window here. It keeps
// the media it was given and its state, shows both as text on its black face, and plays nothing.
// Like the real control, it refuses a library folder that holds no libvlc.dll.
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace Vlc.DotNet.Forms
{
    public class VlcControl : Control, ISupportInitialize
    {
        private Uri media;
        private string state = "Stopped";

        public int Spu { get; set; }

        public DirectoryInfo VlcLibDirectory { get; set; }

        public string[] VlcMediaplayerOptions { get; set; }

        public bool IsPlaying
        {
            get { return state == "Playing"; }
        }

        public void Play()
        {
            if (media != null)
                SetState("Playing");
        }

        public void Play(Uri mediaUri)
        {
            media = mediaUri;
            SetState("Playing");
        }

        public void Pause()
        {
            if (IsPlaying)
                SetState("Paused");
        }

        public void Stop()
        {
            SetState("Stopped");
        }

        private void SetState(string newState)
        {
            state = newState;
            Text = media == null ? state : Path.GetFileName(media.LocalPath) + " - " + state;
            Invalidate();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            TextRenderer.DrawText(e.Graphics, Text, Font, ClientRectangle, Color.White,
                TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter);
        }

        public void BeginInit() { }

        public void EndInit()
        {
            if (VlcLibDirectory == null || !File.Exists(Path.Combine(VlcLibDirectory.FullName, "libvlc.dll")))
                throw new DirectoryNotFoundException("libvlc.dll was not found in the VLC library folder.");
        }
    }
}
