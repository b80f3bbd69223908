using System;
using System.Collections.Concurrent;

namespace TorvoZa.Utils
{
    public static class TimeSpanExtensions
    {
        /// <summary>
        /// Milliseconds between two countdown messages: every 10 s while more than a minute is
        /// left, every 5 s while more than 10 s are left, then every second.
        /// </summary>
        public static double GetServerDelay(this TimeSpan Left)
        {
            if (Left.TotalSeconds > 60)
                return 10000;
            return Left.TotalSeconds > 10 ? 5000 : 1000;
        }
    }

    public static class QueueExtensions
    {
        /// <summary>Enqueues every value from First to Last, after emptying the queue when Clear is set.</summary>
        public static void Fill(this ConcurrentQueue<ushort> Queue, ushort First, ushort Last, bool Clear)
        {
            if (Clear)
                Queue.Clear();
            for (int Value = First; Value <= Last; Value++)
                Queue.Enqueue((ushort)Value);
        }
    }
}
