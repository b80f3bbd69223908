/*
 * Schedules a login-server shutdown: the constructor fixes ExpireTime from the server's current
 * time, OnUpdate logs the seconds left whenever the gap since the last warning exceeds a delay
 * taken from the remaining time, and OnExpire closes the server unless Dispose has already run.
 */
using TorvoZa.LoginService.Core;
using TorvoZa.Utils;
using TorvoZa.Utils.Core;
using TorvoZa.Utils.TimeObjects;
using System;
using System.Threading;

namespace TorvoZa.LoginService.Tasks.Server
{
    public class CloseServer : iExpireAble, iUpdate
    {
        /// <summary>
        /// Zero while live, one once disposed; only Dispose sets it.
        /// </summary>
        private int IsDisposedInt;
        public DateTime ExpireTime
        {
            get;
            private set;
        }

        public bool IsDisposed
        {
            get
            {
                return 0 < IsDisposedInt;
            }
        }

        private GameTime LastUpdate { get; set; }

        public CloseServer(TimeSpan TimeToClose)
        {
            LastUpdate = GameTime.Now();
            ExpireTime = ServerMainBase.InternalInstance.CurrentTime.Time.Add(TimeToClose);
        }

        public void UpdateExpire(TimeSpan NewSpan)
        {
            ExpireTime = DateTime.Now.Add(NewSpan);
        }

        public void OnExpire(GameTime Now)
        {
            if (IsDisposed == false)
            {
                ServerMain.InternalInstance.CloseServer();
            }
        }

        public void OnUpdate(GameTime Now)
        {
            TimeSpan GetNow = ExpireTime.Subtract(Now.Time);

            // The threshold comes from the remaining time, so how often the warning appears
            // depends on how close the shutdown is.
            if (Now.Subtract(LastUpdate).TotalMilliseconds > GetNow.GetServerDelay())
            {
                LastUpdate = Now;
                EngineLog.Write(EngineLogLevel.Warning, "LoginService Shutdown in {0} Seconds", GetNow.TotalSeconds);
            }
        }

        public void Dispose()
        {
            // Only the first call flips zero to one and clears LastUpdate, so repeated calls,
            // including the finalizer's, do nothing further.
            if (Interlocked.CompareExchange(ref IsDisposedInt, 1, 0) == 0)
            {
                LastUpdate = null;
            }
        }
        ~CloseServer()
        {
            Dispose();
        }
    }
}
