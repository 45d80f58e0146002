/*
 * Carries download progress as raw byte counts alongside the base class's percentage.
 * UpdateChecker raises it once per chunk, with no user state attached.
 */
using System.ComponentModel;

namespace ZaldaTix.HWAgent.Windows
{
    public class DownloadProgressChangedEventArgs : ProgressChangedEventArgs
    {
        public DownloadProgressChangedEventArgs(int progressPercentage, long bytesReceived, long totalBytesToReceive)
            : base(progressPercentage, null)
        {
            BytesReceived       = bytesReceived;
            TotalBytesToReceive = totalBytesToReceive;
        }

        public long BytesReceived { get; }

        public long TotalBytesToReceive { get; }
    }
}
