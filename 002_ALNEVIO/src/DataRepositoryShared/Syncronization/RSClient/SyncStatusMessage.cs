namespace DataRepositoryShared.Syncronization.RSClient
{
    /// <summary>
    /// Sent through the IMessenger around saves. A change the server refused counts both as pending
    /// and as an error.
    /// </summary>
    public class SyncStatusMessage
    {
        public bool LocalOnly { get; set; }

        public long NumberOfPendingChanges { get; set; }

        public long NumberOfErrorChanges { get; set; }

        public long NumberOfOverdueChanges { get; set; }

        public long LongestChangeDelaySeconds { get; set; }

        public bool ConnectionActive { get; set; }
    }
}
