/*
 * A static registry of objects ticked by foreground worker threads. Start adds threads, and each
 * one loops without end: it snapshots the objects, claims each entry's Busy flag, ticks the
 * object, releases the flag, counts the pass, and sleeps TickDelay. A tick either expires the
 * object or updates it. CountTick adds up passes from all threads into TicksPerSecond once a
 * second.
 */
using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Threading;
using TorvoZa.Utils.TimeObjects;

namespace TorvoZa.Utils.Core
{
    /// <summary>
    /// Foreground worker threads that tick every <see cref="TickDelay"/>: each tick calls
    /// <see cref="iUpdate.OnUpdate"/> on the pool's objects and, once an <see cref="iExpireAble"/>'s
    /// ExpireTime has passed, drops it and calls its OnExpire once. An object is worked on by one
    /// thread at a time.
    /// </summary>
    public static class ThreadPool
    {
        private sealed class Entry
        {
            /// <summary>
            /// 0 when free and 1 while a thread is ticking the object.
            /// </summary>
            public int Busy;
        }

        public static readonly TimeSpan TickDelay = TimeSpan.FromMilliseconds(50);
        private static readonly ConcurrentDictionary<object, Entry> Objects = new ConcurrentDictionary<object, Entry>();
        private static int Threads;
        private static int Ticks;
        private static long SecondStart = Environment.TickCount64;

        public static int ObjectCount => Objects.Count;
        public static int ThreadCount => Threads;
        public static int TicksPerSecond { get; private set; }

        public static void Start(int ThreadCount)
        {
            // Example: Start(0) or Start(-3) still starts one thread; ThreadCount adds up across
            // calls.
            ThreadCount = Math.Max(ThreadCount, 1);
            Interlocked.Add(ref Threads, ThreadCount);
            for (int i = 0; i < ThreadCount; i++)
                new Thread(Work) { IsBackground = false, Name = "ThreadPool" }.Start();
        }

        /// <summary>
        /// Adding an object that is already present returns false and keeps its current entry.
        /// </summary>
        public static bool AddObject(object Obj) => Objects.TryAdd(Obj, new Entry());

        public static bool RemoveObject(object Obj) => Objects.TryRemove(Obj, out _);

        private static void Work()
        {
            while (true)
            {
                GameTime Now = GameTime.Now();
                // ToArray takes a snapshot, so objects added or removed during a pass do not
                // disturb it; an object removed mid-pass may still be ticked once.
                foreach (var Pair in Objects.ToArray())
                {
                    // If another thread holds the object, it is skipped for this pass instead of
                    // waited on.
                    if (Interlocked.CompareExchange(ref Pair.Value.Busy, 1, 0) != 0)
                        continue;
                    try
                    {
                        Tick(Pair.Key, Now);
                    }
                    catch (Exception Exc)
                    {
                        EngineLog.Write(EngineLogLevel.Error, "ThreadPool {0}: {1}", Pair.Key.GetType().Name, Exc);
                    }
                    // Reached after an error too, because the catch above logs it; without this, a
                    // failing object would stay claimed and never tick again.
                    Pair.Value.Busy = 0;
                }
                CountTick();
                Thread.Sleep(TickDelay);
            }
        }

        private static void Tick(object Obj, GameTime Now)
        {
            // A due object is expired instead of updated in that tick. An object that is both
            // iExpireAble and iUpdate gets OnUpdate until it is due.
            if (Obj is iExpireAble Expire && Now.Time >= Expire.ExpireTime)
            {
                // Only the caller that actually removes the object calls OnExpire; if it was
                // removed first elsewhere, OnExpire is not called.
                if (RemoveObject(Obj))
                    Expire.OnExpire(Now);
            }
            else if (Obj is iUpdate Update)
                Update.OnUpdate(Now);
        }

        private static void CountTick()
        {
            Interlocked.Increment(ref Ticks);
            long Start = Interlocked.Read(ref SecondStart);
            // The CompareExchange lets only one thread close each one-second window. Ticks counts
            // passes from all threads, so with 2 threads and 50 ms sleeps the figure is at most
            // about 40.
            if (Environment.TickCount64 - Start >= 1000 && Interlocked.CompareExchange(ref SecondStart, Environment.TickCount64, Start) == Start)
                TicksPerSecond = Interlocked.Exchange(ref Ticks, 0);
        }
    }
}
