/*
 * Builds, by reflection, one opcode-keyed table of packet constructors and handler methods. The
 * constructor registers the packet type of each attributed static method in every marked class;
 * when AnswerType is given, it also registers every concrete type assignable to it, with no
 * handler. Create reads header and type from a body and calls the registered byte[] constructor.
 * Handle then invokes each handler whose first parameter accepts the session.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using TorvoZa.Networking.Data.Packet;
using TorvoZa.Utils.Core;

namespace TorvoZa.Networking.HandlerStores
{
    /// <summary>
    /// The packets and handlers of one link, keyed by opcode. A packet's opcode comes from an
    /// instance made by its parameterless constructor; the first parameter of a handler says
    /// which session type it serves.
    /// </summary>
    internal sealed class HandlerTable
    {
        /// <summary>
        /// Maps each opcode to its byte[] constructor; a later type with the same opcode replaces
        /// the earlier one.
        /// </summary>
        private readonly Dictionary<uint, ConstructorInfo> Packets = new Dictionary<uint, ConstructorInfo>();
        /// <summary>
        /// Maps each opcode to its handlers in the order found; several methods may share one
        /// opcode.
        /// </summary>
        private readonly Dictionary<uint, List<MethodInfo>> Handlers = new Dictionary<uint, List<MethodInfo>>();
        private readonly Type ServerPacketType;

        public HandlerTable(Type ClassAttribute, Type ServerPacketType, Type AnswerType = null)
        {
            this.ServerPacketType = ServerPacketType;
            // Types is a lazy query, so the answer pass below scans the assemblies again.
            IEnumerable<Type> Types = ServerMainBase.ModuleAssemblies().SelectMany(m => m.GetTypes());
            foreach (Type Class in Types.Where(m => m.IsDefined(ClassAttribute)))
            {
                foreach (MethodInfo Method in Class.GetMethods(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static))
                {
                    IHandlerAttribute Attribute = Method.GetCustomAttributes().OfType<IHandlerAttribute>().FirstOrDefault();
                    if (Attribute != null && Register(Attribute.PacketType, out uint Key))
                    {
                        if (!Handlers.TryGetValue(Key, out List<MethodInfo> List))
                            Handlers[Key] = List = new List<MethodInfo>();
                        List.Add(Method);
                    }
                }
            }
            if (AnswerType != null)
            {
                foreach (Type Answer in Types.Where(m => !m.IsAbstract && AnswerType.IsAssignableFrom(m)))
                    Register(Answer, out _);
            }
        }

        private bool Register(Type PacketType, out uint Key)
        {
            Key = 0;
            // Both lookups find only public constructors, so a packet class needs a public
            // parameterless and a public byte[] constructor to be registered.
            ConstructorInfo Empty = PacketType.GetConstructor(Type.EmptyTypes);
            ConstructorInfo FromBuffer = PacketType.GetConstructor(new[] { typeof(byte[]) });
            if (Empty == null || FromBuffer == null)
            {
                SocketLog.Write(SocketLogLevel.Warning, "Packet {0} has no parameterless constructor and is skipped", PacketType.Name);
                return false;
            }
            // The throwaway instance exists only to read the OpCode built from the header and type
            // its parameterless constructor sets.
            Key = ((ClientPacket)Empty.Invoke(null)).OpCode;
            Packets[Key] = FromBuffer;
            return true;
        }

        /// <summary>Builds the packet registered for the body's opcode and reads it; null (logged) when unknown or invalid.</summary>
        public ClientPacket Create(byte[] Body, uint SessionID)
        {
            // Bodies shorter than the three bytes of header and type are dropped without a log
            // entry.
            if (Body.Length < 3)
                return null;
            // Example on a little-endian host: a body starting 08 03 00 gives header 8, type 3 and
            // key 0x00080003.
            uint Key = ClientPacket.Key(Body[0], BitConverter.ToUInt16(Body, 1));
            if (!Packets.TryGetValue(Key, out ConstructorInfo Constructor))
            {
                SocketLog.Write(SocketLogLevel.Debug, "Unknown packet Header {0} Type {1}", Body[0], BitConverter.ToUInt16(Body, 1));
                return null;
            }
            ClientPacket Packet = (ClientPacket)Constructor.Invoke(new object[] { Body });
            if (Packet.Read())
                return Packet;
            SocketLog.Write(SocketLogLevel.Warning, "Invalid {0} from session {1}", Packet.GetType().Name, SessionID);
            return null;
        }

        public void Handle(object Session, ClientPacket Packet)
        {
            if (!Handlers.TryGetValue(Packet.OpCode, out List<MethodInfo> List))
                return;
            // Only handlers whose first parameter type accepts this session run, so a handler for
            // a base session type also serves its subclasses; matching handlers run in list order.
            foreach (MethodInfo Method in List.Where(m => m.GetParameters()[0].ParameterType.IsInstanceOfType(Session)))
            {
                SocketLog.Write(SocketLogLevel.Debug, "{0} -> {1}.{2}", Packet.GetType().Name, Method.DeclaringType.Name, Method.Name);
                try
                {
                    Method.Invoke(null, new[] { Session, Packet });
                }
                catch (TargetInvocationException Exc)
                {
                    SocketLog.Write(SocketLogLevel.Error, "{0} failed: {1}", Method.Name, Exc.InnerException);
                }
            }
        }

        public void PrintServerPackets()
        {
            foreach (Type Packet in ServerMainBase.ModuleAssemblies().SelectMany(m => m.GetTypes()).Where(m => !m.IsAbstract && ServerPacketType.IsAssignableFrom(m)))
                CommandLog.Write(CommandLogLevel.Info, "SMSG {0}", Packet.FullName);
        }

        public void PrintClientHandlers()
        {
            foreach (KeyValuePair<uint, List<MethodInfo>> Pair in Handlers.OrderBy(m => m.Key))
            {
                // Key >> 16 recovers the header and Key & 0xFFFF recovers the type, reversing
                // ClientPacket.Key.
                foreach (MethodInfo Method in Pair.Value)
                    CommandLog.Write(CommandLogLevel.Info, "CMSG Header {0} Type {1} {2} -> {3}.{4}", Pair.Key >> 16, Pair.Key & 0xFFFF, Method.GetParameters()[1].ParameterType.Name, Method.DeclaringType.Name, Method.Name);
            }
        }
    }
}
