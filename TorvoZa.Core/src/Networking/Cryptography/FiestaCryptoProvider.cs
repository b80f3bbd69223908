namespace TorvoZa.Networking.Cryptography
{
    /// <summary>
    /// XOR stream over a fixed table that this project generates itself (a linear congruential
    /// sequence). Both ends start at the position the server sends and move one step per byte.
    /// </summary>
    public sealed class FiestaCryptoProvider
    {
        public const int TableSize = 499;
        private static readonly byte[] Table = CreateTable();

        public ushort XOR_POSITION { get; private set; }

        public FiestaCryptoProvider(ushort Position)
        {
            XOR_POSITION = (ushort)(Position % TableSize);
        }

        private static byte[] CreateTable()
        {
            byte[] Result = new byte[TableSize];
            uint State = 0x5EED1234;
            for (int i = 0; i < TableSize; i++)
            {
                State = State * 1103515245 + 12345;
                Result[i] = (byte)(State >> 16);
            }
            return Result;
        }

        public void Crypt(byte[] Buffer, int Offset, int Count)
        {
            for (int i = Offset; i < Offset + Count; i++)
            {
                Buffer[i] ^= Table[XOR_POSITION];
                XOR_POSITION = (ushort)((XOR_POSITION + 1) % TableSize);
            }
        }
    }
}
