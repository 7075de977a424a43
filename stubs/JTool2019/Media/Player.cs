// Stands in for the JTool2019 library: the media player that EvteRix drives, its states and events.
using System;

namespace JTool.Media
{
    public enum PlayerState
    {
        Closed,
        NoMedia,
        Loading,
        Ready,
        Playing,
        Paused,
        Stopped
    }

    public class StateChangedEventArgs : EventArgs
    {
        public PlayerState State { get; }

        public PlayerState LastState { get; }

        public StateChangedEventArgs(PlayerState state, PlayerState lastState)
        {
            State = state;
            LastState = lastState;
        }
    }

    public class ErrorEventArgs : EventArgs
    {
        public string Message { get; }

        public ErrorEventArgs(string message)
        {
            Message = message;
        }
    }

    /// <summary>Positions and lengths are in milliseconds, the volume 0 to 1, the speed a rate.</summary>
    public abstract class Player
    {
        public event EventHandler PlaybackCompleted;

        public event EventHandler<StateChangedEventArgs> StateChanged;

        public event EventHandler<ErrorEventArgs> Error;

        public PlayerState State { get; private set; } = PlayerState.NoMedia;

        public string Path { get; protected set; }

        public abstract int Position { get; set; }

        public abstract int Length { get; }

        public abstract float Volume { get; set; }

        public abstract float Speed { get; set; }

        /// <summary>False for a null or empty path; else Loading, then Ready once open, or Error and Closed.</summary>
        public abstract bool Open(string path);

        public abstract void Play();

        public abstract void Pause();

        public abstract void Stop();

        /// <summary>Back to NoMedia; false when nothing was open.</summary>
        public abstract bool Close();

        protected void ChangeState(PlayerState state)
        {
            PlayerState last = State;
            State = state;
            StateChanged?.Invoke(this, new StateChangedEventArgs(state, last));
        }

        protected void OnPlaybackCompleted()
        {
            PlaybackCompleted?.Invoke(this, EventArgs.Empty);
        }

        protected void OnError(string message)
        {
            Error?.Invoke(this, new ErrorEventArgs(message));
        }
    }
}
