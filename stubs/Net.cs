// Stand-in for the packet reader and writer of Microsoft.Xna.Framework.Net, which MonoGame does
// not have: a writer and a reader of one packet's bytes.
using System.IO;

namespace Microsoft.Xna.Framework.Net
{
    public class PacketWriter : BinaryWriter
    {
        public PacketWriter()
            : base(new MemoryStream())
        {
        }

        /// <summary>
        /// The bytes written so far.
        /// </summary>
        public byte[] GetBytes()
        {
            return ((MemoryStream)BaseStream).ToArray();
        }
    }

    public class PacketReader : BinaryReader
    {
        public PacketReader(byte[] packet)
            : base(new MemoryStream(packet))
        {
        }
    }
}
