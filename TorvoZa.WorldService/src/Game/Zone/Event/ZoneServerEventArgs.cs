/*
 * Event payload that holds the ZoneServer which ZoneManager.Remove passes to every OnZoneStop
 * handler.
 */
namespace TorvoZa.WorldService.Game.Zone.Event
{
    using System;
    public class ZoneServerEventArgs : EventArgs
    {
        public ZoneServerEventArgs(ZoneServer Server)
        {
            this.Server = Server;
        }

        public ZoneServer Server { get; }
    }
}
