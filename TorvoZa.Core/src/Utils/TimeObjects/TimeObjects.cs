using System;

namespace TorvoZa.Utils.TimeObjects
{
    public sealed class GameTime
    {
        public DateTime Time { get; }

        public GameTime(DateTime Time)
        {
            this.Time = Time;
        }

        public static GameTime Now() => new GameTime(DateTime.Now);

        public TimeSpan Subtract(GameTime Other) => Time - Other.Time;
    }

    /// <summary>An object of the thread pool that is called on each tick.</summary>
    public interface iUpdate
    {
        void OnUpdate(GameTime Now);
    }

    /// <summary>An object of the thread pool that expires once, at ExpireTime.</summary>
    public interface iExpireAble : IDisposable
    {
        DateTime ExpireTime { get; }
        bool IsDisposed { get; }
        void OnExpire(GameTime Now);
    }

    public interface iUpdateAble : iUpdate
    {
        TimeSpan UpdateInterval { get; }
        GameTime LastUpdate { get; set; }
    }
}
