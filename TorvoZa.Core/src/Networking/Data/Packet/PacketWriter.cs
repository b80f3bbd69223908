/*
 * Builds a packet body in a growing memory stream. Values are appended in call order, and ToArray
 * returns a copy of everything written so far.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;

namespace TorvoZa.Networking.Data.Packet
{
    /// <summary>
    /// Writes little-endian values and fixed-length strings, cut or zero-padded to their length.
    /// </summary>
    public class PacketWriter
    {
        private readonly MemoryStream Stream = new MemoryStream();
        public Encoding Encode { get; }

        public PacketWriter(Encoding Encode = null)
        {
            this.Encode = Encode ?? Encoding.UTF8;
        }

        public void Write<T>(T Value) where T : unmanaged
        {
            Span<byte> Bytes = stackalloc byte[Marshal.SizeOf<T>()];
            MemoryMarshal.Write(Bytes, in Value);
            Stream.Write(Bytes);
        }

        public void WriteString(string Value, int Length)
        {
            // The field is always Length bytes. For example, "abc" at Length 5 gives 61 62 63 00
            // 00, a null Value gives all zeros, and text that fills the field gets no zero
            // terminator.
            byte[] Bytes = new byte[Length];
            if (Value != null)
            {
                byte[] Text = Encode.GetBytes(Value);
                Array.Copy(Text, Bytes, Math.Min(Text.Length, Length));
            }
            Stream.Write(Bytes, 0, Length);
        }

        public byte[] ToArray() => Stream.ToArray();
    }
}
