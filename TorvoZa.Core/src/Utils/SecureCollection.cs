/*
 * Wraps a HashSet whose every operation takes a lock on the set itself.
 */
using System.Collections;
using System.Collections.Generic;

namespace TorvoZa.Utils
{
    /// <summary>A thread-safe set; enumeration walks a copy.</summary>
    public class SecureCollection<T> : IEnumerable<T>
    {
        private readonly HashSet<T> Items = new HashSet<T>();

        public int Count
        {
            get { lock (Items) return Items.Count; }
        }

        public bool Add(T Item)
        {
            lock (Items) return Items.Add(Item);
        }

        public bool Remove(T Item)
        {
            lock (Items) return Items.Remove(Item);
        }

        public IEnumerator<T> GetEnumerator()
        {
            // The copy is made under the lock, so a running foreach does not see later adds or
            // removes and is not broken by them.
            lock (Items) return new List<T>(Items).GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
