/*
 * Holds one world's internal links to the login and the state it reports. Sessions are keyed by
 * SessionID, and the world counts as connected while any session is held. Send asks GetSession for
 * a session whose Available is true. If none is available, GetSession waits on ThreadLocker until
 * AddSession or RemoveSession pulses it, then searches again. Status combines the stored state
 * with the connection and rewrites some states for test servers.
 */
using TorvoZa.Game.Server.World;
using TorvoZa.LoginService.Core;
using TorvoZa.LoginService.Data.World;
using TorvoZa.LoginService.InternalNetwork;
using TorvoZa.LoginService.InternalNetwork.Protocol.World.Server;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;

namespace TorvoZa.Game.World
{
    public class WorldServer
    {
        public WorldDataInfo Info { get; set; }
        private ConcurrentDictionary<uint, WorldSession> SessionsBySeed;
        private object ThreadLocker;

        public bool IsConnectet
        {
            get => SessionsBySeed.Count > 0;
        }

        public WorldServerState Status
        {
            // For example, a stored Good with no session reads as OffLine, while a stored
            // Work_In_Progress reads as itself even with no session.
            get => IsConnectet || _status == WorldServerState.Work_In_Progress ? _status : WorldServerState.OffLine;
            private set
            {
                // On a test server, Good, Heavy_Loaded, Down and Full are all stored as New.
                // Empty, Work_In_Progress, OffLine and New are stored unchanged.
                if (Info.IsTestServer && (value == WorldServerState.Good || value == WorldServerState.Heavy_Loaded || value == WorldServerState.Down || value == WorldServerState.Full))
                    _status = WorldServerState.New;
                else
                    _status = value;
            }
        }

        WorldServerState _status = WorldServerState.OffLine;

        public bool IsReady = false;

        public WorldServer()
        {
            SessionsBySeed = new ConcurrentDictionary<uint, WorldSession>();
            ThreadLocker = new object();
        }

        public void UpdateStatus(WorldServerState NewStatus)
        {
            // This switch only writes log lines; OffLine and New get none. Every state is then
            // stored through the Status setter.
            switch (NewStatus)
            {
                case WorldServerState.Empty:
                    GameLog.Write(GameLogLevel.INFO, "Empty WorldServer {0}", Info.ID);
                    break;
                case WorldServerState.Full:
                case WorldServerState.Down:
                case WorldServerState.Heavy_Loaded:
                case WorldServerState.Good:
                    GameLog.Write(GameLogLevel.INFO, "Update WorldServer Status {0}", NewStatus);
                    break;
                case WorldServerState.Work_In_Progress:
                    GameLog.Write(GameLogLevel.INFO, "New WorldServer {0} is under Maintance", Info.ID);
                    break;
            }
            Status = NewStatus;
        }

        public bool AddSession(WorldSession session)
        {
            lock (ThreadLocker)
            {
                // A SessionID that is already present leaves the table unchanged and gives false.
                // Pulse wakes one thread waiting in GetSession so it can search again.
                if (SessionsBySeed.TryAdd(session.SessionID, session))
                {
                    System.Threading.Monitor.Pulse(ThreadLocker);
                    return true;
                }
            }
            return false;

        }

        public bool RemoveSession(ref WorldSession Session)
        {
            lock (ThreadLocker)
            {
                // PulseAll wakes every waiting GetSession, but they get the lock back only after
                // the removal. They therefore see the table without this session and return false
                // if it was the last one. If the id is not in the table, the caller's variable is
                // set to null.
                System.Threading.Monitor.PulseAll(ThreadLocker);
                return SessionsBySeed.TryRemove(Session.SessionID, out Session);
            }
        }

        bool GetSession(out WorldSession Session)
        {
            lock (ThreadLocker)
            {
                Session = SessionsBySeed.Values.FirstOrDefault(m => m.Available);

                // This check comes after the search, so an empty table returns false with Session
                // null instead of waiting for a pulse that may never come.
                if (SessionsBySeed.Count == 0)
                    return false;

                if (Session == null)
                {
                    // Wait releases the lock until a pulse arrives. The recursive call then takes
                    // the lock again (Monitor locks are re-entrant) and repeats the search.
                    System.Threading.Monitor.Wait(ThreadLocker);
                    return GetSession(out Session);
                }
            }
            return true;
        }

        public void Send(IInternalServerPacket Packet)
        {
            // The caller blocks while GetSession waits for an available session; with no session
            // at all, the packet is dropped without an error.
            if (GetSession(out WorldSession Session))
            {
                Session.SendPacket(Packet);
            }
        }
    }
}
