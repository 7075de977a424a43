// Stands in for the JTool2019 library: the player on the platform's own media engine, WPF's MediaPlayer.
using System;
using System.Windows.Media;

namespace JTool.Media
{
    public class WindowsMediaPlayer : Player
    {
        private readonly MediaPlayer _media = new MediaPlayer();
        private float _volume = 1;
        private float _speed = 1;

        public WindowsMediaPlayer()
        {
            // WPF opens media asynchronously; the length is known once MediaOpened is raised.
            _media.MediaOpened += (s, e) => ChangeState(PlayerState.Ready);
            _media.MediaFailed += (s, e) =>
            {
                OnError(e.ErrorException.Message);
                _media.Close();
                ChangeState(PlayerState.Closed);
            };
            _media.MediaEnded += (s, e) =>
            {
                _media.Stop();
                ChangeState(PlayerState.Ready);
                OnPlaybackCompleted();
            };
        }

        public override int Position
        {
            get { return (int)_media.Position.TotalMilliseconds; }
            set { _media.Position = TimeSpan.FromMilliseconds(value); }
        }

        public override int Length
        {
            get { return _media.NaturalDuration.HasTimeSpan ? (int)_media.NaturalDuration.TimeSpan.TotalMilliseconds : 0; }
        }

        public override float Volume
        {
            get { return _volume; }
            set { _media.Volume = _volume = value; }
        }

        public override float Speed
        {
            get { return _speed; }
            set
            {
                _speed = value;
                if (State == PlayerState.Playing)
                {
                    _media.SpeedRatio = value;
                }
            }
        }

        public override bool Open(string path)
        {
            if (string.IsNullOrEmpty(path))
            {
                return false;
            }
            Path = path;
            ChangeState(PlayerState.Loading);
            _media.Open(new Uri(System.IO.Path.GetFullPath(path)));
            _media.Volume = _volume;
            return true;
        }

        /// <summary>Does nothing until the media is open: Ready comes first.</summary>
        public override void Play()
        {
            if (State == PlayerState.Ready || State == PlayerState.Paused)
            {
                _media.Play();
                // MediaPlayer takes the rate only once it plays.
                _media.SpeedRatio = _speed;
                ChangeState(PlayerState.Playing);
            }
        }

        public override void Pause()
        {
            if (State == PlayerState.Playing)
            {
                _media.Pause();
                ChangeState(PlayerState.Paused);
            }
        }

        public override void Stop()
        {
            if (State == PlayerState.Playing || State == PlayerState.Paused || State == PlayerState.Ready)
            {
                _media.Stop();
                ChangeState(PlayerState.Ready);
            }
        }

        public override bool Close()
        {
            if (State == PlayerState.NoMedia)
            {
                return false;
            }
            _media.Close();
            Path = null;
            ChangeState(PlayerState.NoMedia);
            return true;
        }
    }
}
