/*
 * Reads a received packet body forward from a start position. Read<T> copies one unmanaged value
 * of Marshal.SizeOf<T>() bytes, ReadString takes a fixed-width field and ends the text at the
 * first zero byte, and SkipBytes jumps over bytes. Each of these checks Remaining before it moves.
 * The extensions add ref and out forms that wrap the two reads.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;

namespace TorvoZa.Networking.Data.Packet
{
    /// <summary>
    /// Reads little-endian values and fixed-length, zero-padded strings from a buffer; every read
    /// returns false and leaves the position unchanged when too few bytes remain.
    /// </summary>
    public class PacketReader
    {
        private readonly byte[] Buffer;
        public int Position { get; private set; }
        public int Remaining => Buffer.Length - Position;
        public Encoding Encode { get; }

        public PacketReader(byte[] Buffer, int Offset = 0, Encoding Encode = null)
        {
            // A null buffer becomes empty, so every read on it fails instead of throwing; an
            // Offset past the end makes Remaining negative, with the same effect.
            this.Buffer = Buffer ?? Array.Empty<byte>();
            Position = Offset;
            this.Encode = Encode ?? Encoding.UTF8;
        }

        public bool Read<T>(out T Value) where T : unmanaged
        {
            int Size = Marshal.SizeOf<T>();
            if (Remaining < Size)
            {
                Value = default;
                return false;
            }
            Value = MemoryMarshal.Read<T>(Buffer.AsSpan(Position, Size));
            Position += Size;
            return true;
        }

        public bool ReadString(ref string Value, int Length)
        {
            if (Length < 0 || Remaining < Length)
                return false;
            // Example: Length 8 over 61 62 63 00 00 00 00 00 gives "abc" and moves Position by 8;
            // with no zero byte, all Length bytes are decoded.
            int End = Array.IndexOf(Buffer, (byte)0, Position, Length);
            Value = Encode.GetString(Buffer, Position, (End < 0 ? Position + Length : End) - Position);
            Position += Length;
            return true;
        }

        public bool ReadEncodeString(ref string Value, int Length) => ReadString(ref Value, Length);

        public bool SkipBytes(int Count)
        {
            if (Count < 0 || Remaining < Count)
                return false;
            Position += Count;
            return true;
        }
    }

    /// <summary>
    /// The ref/out forms that packets call besides <see cref="PacketReader.Read{T}(out T)"/> and
    /// <see cref="PacketReader.ReadString(ref string, int)"/>.
    /// </summary>
    public static class PacketReaderExtensions
    {
        /// <summary>
        /// Unlike Read(out), a failed read leaves the caller's Value unchanged instead of setting
        /// it to default.
        /// </summary>
        public static bool Read<T>(this PacketReader Reader, ref T Value) where T : unmanaged
        {
            if (!Reader.Read(out T Result))
                return false;
            Value = Result;
            return true;
        }

        /// <summary>
        /// Value stays null when the read fails.
        /// </summary>
        public static bool ReadString(this PacketReader Reader, out string Value, int Length)
        {
            Value = null;
            return Reader.ReadString(ref Value, Length);
        }
    }
}
