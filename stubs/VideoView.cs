// Small replacement for the LibVLCSharp.WinForms package's VideoView, which no registry here
// serves: a Control that hands its native window to the MediaPlayer set on it, so LibVLC draws
// the video inside it (Hwnd on Windows, the X11 window elsewhere).
using System;
using System.ComponentModel;
using System.Windows.Forms;
using LibVLCSharp.Shared;

namespace LibVLCSharp.WinForms
{
    public class VideoView : Control, ISupportInitialize
    {
        private MediaPlayer? _mediaPlayer;

        public MediaPlayer? MediaPlayer
        {
            get => _mediaPlayer;
            set
            {
                _mediaPlayer = value;
                AttachMediaPlayer();
            }
        }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }

        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);
            AttachMediaPlayer();
        }

        private void AttachMediaPlayer()
        {
            if (_mediaPlayer == null || !IsHandleCreated)
            {
                return;
            }

            if (Environment.OSVersion.Platform == PlatformID.Win32NT)
            {
                _mediaPlayer.Hwnd = Handle;
            }
            else
            {
                _mediaPlayer.XWindow = (uint)Handle;
            }
        }
    }
}
