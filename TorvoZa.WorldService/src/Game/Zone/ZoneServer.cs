/*
 * Represents one zone id slot: its sessions keyed by session id, its advertised address and port,
 * and its player counts. Send picks an available session and blocks on the object's monitor while
 * sessions exist but none is available. AddSession and RemoveSession pulse that monitor, so a
 * waiting sender wakes and looks again. Dispose resets the address, the ready flag and the player
 * count but leaves the sessions in place.
 */
namespace TorvoZa.WorldService.Game.Zone
{
    using System.Collections.Concurrent;
    using System.Linq;
    using System.Threading;
    using TorvoZa.WorldService.InternalNetwork;
    using TorvoZa.WorldService.Config;
    using TorvoZa.Utils;

    public class ZoneServer
    {
        public byte ZoneId;
        private object ThreadLocker;
        /// <summary>
        /// With the defaults NowPlayers 0 and MaxPlayers 1 the zone is not full; one player makes 1
        /// &gt;= 1 and the zone is full.
        /// </summary>
        public bool IsFull { get { return NowPlayers >= MaxPlayers; } }

        /// <summary>
        /// Setting IsReady only sets the flag; reading it also needs an address, a non-zero port
        /// and at least one session.
        /// </summary>
        public bool IsReady { get { return ConnectIP != null && ConnectPort != 0 && _IsReady && IsConnectet; } set { _IsReady = value; } }
        public string ConnectIP { get; set; }
        public ushort ConnectPort { get; set; }
        public bool Available { get { return IsReady && IsConnectet && ConnectIP != null && ConnectPort != 0; } }
        public bool IsConnectet { get { return SessionsBySeed.Count > 0; } }

        public int NowPlayers = 0;
        public int MaxPlayers = 1;

        private ConcurrentDictionary<uint, ZoneSession> SessionsBySeed;
        private bool _IsReady;

        public ZoneServer(byte ZoneId)
        {
            this.SessionsBySeed = new ConcurrentDictionary<uint, ZoneSession>();
            this.ThreadLocker = new object();
            this.ZoneId = ZoneId;
        }

        public void Send(IInternalServerPacket Packet)
        {
            ZoneSession Session;
            if (this.GetSession(out Session))
            {
                Session.SendPacket(Packet);
            }
        }

        public bool AddSession(ZoneSession session)
        {
            lock (this.ThreadLocker)
            {
                if (this.SessionsBySeed.TryAdd(session.SessionID, session))
                {
                    Monitor.Pulse(this.ThreadLocker);
                    return true;
                }
                return false;
            }
        }

        public bool RemoveSession(ref ZoneSession Session)
        {
            lock (this.ThreadLocker)
            {
                Monitor.PulseAll(this.ThreadLocker);
                return this.SessionsBySeed.TryRemove(Session.SessionID, out Session);
            }
        }

        private bool GetSession(out ZoneSession Session)
        {
            lock (this.ThreadLocker)
            {
                // If sessions exist but none is available, the thread waits until AddSession or
                // RemoveSession pulses the monitor and then tries again; with no sessions it
                // returns false at once and Send drops the packet.
                Session = this.SessionsBySeed.Values.FirstOrDefault(m => m.Available);
                if(this.SessionsBySeed.Count == 0)
                {
                    return false;
                }
                if (Session == null)
                {
                    Monitor.Wait(this.ThreadLocker);
                    return this.GetSession(out Session);
                }
            }
            return true;
        }

        /// <summary>
        /// SessionsBySeed is left untouched, so IsConnectet can stay true while IsReady becomes
        /// false.
        /// </summary>
        public void Dispose()
        { 
            this.NowPlayers = 0;
            this._IsReady = false;
            this.ConnectIP = null;
            this.ConnectPort = 0;
        }
    }
}
