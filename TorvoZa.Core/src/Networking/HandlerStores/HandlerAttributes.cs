/*
 * Attributes that HandlerTable scans for: a class attribute marks a class whose static methods are
 * searched, and a method attribute names the packet type a handler takes. Both method attributes
 * implement IHandlerAttribute, so one table can read PacketType from either kind.
 */
using System;

namespace TorvoZa.Networking.HandlerStores
{
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class InternalHandlerClassAttribute : Attribute
    {
        public byte Header { get; }
        public InternalHandlerClassAttribute(byte Header) { this.Header = Header; }
    }

    [AttributeUsage(AttributeTargets.Method)]
    public sealed class InternalHandlerAttribute : Attribute, IHandlerAttribute
    {
        public Type PacketType { get; }
        public InternalHandlerAttribute(Type PacketType) { this.PacketType = PacketType; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class GameHandlerClassAttribute : Attribute
    {
        public byte Header { get; }
        public GameHandlerClassAttribute(byte Header) { this.Header = Header; }
    }

    [AttributeUsage(AttributeTargets.Method)]
    public sealed class GameHandlerAttribute : Attribute, IHandlerAttribute
    {
        public Type PacketType { get; }
        public GameHandlerAttribute(Type PacketType) { this.PacketType = PacketType; }
    }

    /// <summary>
    /// When a method carries several of these, HandlerTable uses only the first one found.
    /// </summary>
    internal interface IHandlerAttribute
    {
        Type PacketType { get; }
    }
}
