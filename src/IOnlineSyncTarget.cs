using System.Linq;
using Microsoft.Xna.Framework.Net;

namespace Red_Ring_Of_Death
{
    /// <summary>
    /// Per OnlineSyncProtocol design spec, every class that uses process-level serialization has
    /// to implement this interface.
    /// </summary>
    public interface IOnlineSyncTarget
    {
        /// <summary>
        /// This is callback for sync system, it is being call on the host process.
        /// This lets instance to be aware that a syncronization protocol has been started.
        /// It should set itself to a read-only mode until it gets to the 'endSynchronization()' call.
        /// </summary>
        void startSynchronization();


        /// <summary>
        /// This is callback for sync system, it is being call on the host process.
        /// This lets instance to be aware that a syncronization protocol has been ended.
        /// </summary>
        void endSynchronization();


        /// <summary>
        /// This is callback for sync system, it is being call on the host process.
        /// This lets instance to prepare themselvest for writing their data transfer record. This means
        /// that they can perform final calculations, etc.
        /// </summary>
        void prepareForSending();


        /// <summary>
        /// Write a transfer record to the specified PacketWriter. This assumes that
        /// an underlying platform will provide that.
        /// </summary>
        /// <param name="writer"></param>
        /// <returns></returns>
        bool writeTransferRecord(PacketWriter writer);


        /// <summary>
        /// Read a transfer record from the specified PacketReader. This assumes that
        /// an underlying platform will provide that.
        /// </summary>
        /// <param name="reader"></param>
        /// <returns></returns>
        bool readTransferRecord(PacketReader reader);
    }
}
