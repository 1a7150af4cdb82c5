using System;
using System.ComponentModel;

namespace ALNEVIO.JaldaVia.Framework.UI.Model
{
    /// <summary>
    /// How often one script ran and how long it took. The values change off the UI thread without
    /// notification; NotifyGUI tells the screen to read them again.
    /// </summary>
    public class ExecutionResult : INotifyPropertyChanged
    {
        public ExecutionResult(Guid id, string script)
        {
            Id = id;
            Script = script;
        }

        public Guid Id { get; }

        public string Script { get; }

        public int Count { get; private set; }

        public TimeSpan TotalTime { get; private set; }

        public TimeSpan LastTime { get; private set; }

        public event PropertyChangedEventHandler PropertyChanged;

        public void Add(TimeSpan time)
        {
            Count++;
            TotalTime += time;
            LastTime = time;
        }

        public void NotifyGUI()
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(string.Empty));
        }
    }
}
