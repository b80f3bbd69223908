/*
 * Base class for a map instance on a zone server, holding its field data, zone server and instance
 * number. Subclasses plug in through OnUpdate, Save and DisposeInternal. Broadcast sends one
 * packet to every character's session in the map's character collection. Dispose runs cleanup
 * once, and the finalizer also calls it.
 */
namespace TorvoZa.WorldService.Game.Maps
{
    using System;
    using System.Collections.Concurrent;
    using System.Threading;

    using TorvoZa.Game.Character;
    using TorvoZa.Providers.Maps;
    using TorvoZa.WorldService.Config;
    using TorvoZa.WorldService.Game.Character;
    using TorvoZa.WorldService.Game.Zone;

    public abstract class Map : IMap
    {
        #region Varibles

        /// <summary>
        /// 0 while live and 1 after the first Dispose; it is an int so Interlocked.CompareExchange
        /// can flip it atomically.
        /// </summary>
        private int IsDisposedInt = 0;
        private CharacterCollection<WorldCharacter> Characters = new CharacterCollection<WorldCharacter>();

        public bool IsDisposed { get { return this.IsDisposedInt > 0; } }
        public FieldInfo FieldInfo { get; private set; }
        public ZoneServer ZoneServer { get; }
        public UInt16 InstanceId { get; }
        internal Object ThreadLocker { get; set; }

        #endregion

        #region Constructors

        public Map(ZoneServer ZoneServer, FieldInfo FieldInfo, UInt16 InstanceId = 0)
        {
            this.FieldInfo = FieldInfo;

            this.ZoneServer = ZoneServer;

            this.InstanceId = InstanceId;
        }

        ~Map()
        {
            this.Dispose();
        }

        #endregion

        #region Virtual Methods

        public virtual void OnUpdate(GameTime Now) { }

        public virtual void Save() { }

        #endregion

        #region Methods

        public void Broadcast(IFiestaServerPacket Packet)
        {
            this.Characters.CharacterAction((Character) =>
            {
                Character.Session.SendPacket(Packet);
            }, true);
        }

        #region IDisposable Support

        protected virtual void DisposeInternal() { }

        public void Dispose()
        {
            // Only the call that changes the flag from 0 to 1 runs cleanup, so a second Dispose,
            // or the finalizer after an explicit Dispose, does nothing.
            if (Interlocked.CompareExchange(ref this.IsDisposedInt, 1, 0) == 0)
            {
                this.DisposeInternal();

                // Cleared after DisposeInternal so subclass cleanup can still read FieldInfo.
                this.FieldInfo = null;
            }
        }

        #endregion

        internal Boolean Start()
        {
            return true;
        }

        #endregion
    }
}
