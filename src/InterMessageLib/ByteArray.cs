/*
 * Wraps a growable byte list with a single read cursor. Reads take big-endian values from the
 * cursor and advance it; writes append to the end. An instance built from received bytes is read,
 * and one built empty is written, with ToArray returning the finished body.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace InterMessageLib
{
    /// <summary>
    /// A message body: big-endian reads from received bytes, or big-endian writes that build a
    /// request. A string is a 16-bit length and that many UTF-8 bytes.
    /// </summary>
    public class ByteArray
    {
        private readonly List<byte> mData;
        /// <summary>
        /// Only reads move this position; writes always append and ignore it.
        /// </summary>
        private int mPos;

        public ByteArray() { mData = new List<byte>(); }
        public ByteArray(byte[] data) { mData = new List<byte>(data); }

        public byte[] ToArray() { return mData.ToArray(); }

        private uint read(int n)
        {
            // The length is checked before anything is read, so a message that is too short throws
            // without moving the position.
            if (mPos + n > mData.Count) throw new IndexOutOfRangeException("read past the end of the message");
            uint v = 0;
            // Bytes are taken most significant first, so 01 02 gives 258.
            for (int i = 0; i < n; i++) v = (v << 8) | mData[mPos++];
            return v;
        }

        /// <summary>
        /// The short cast sign-extends, so FF FF reads as -1. A length read this way has to be
        /// masked with 0xFFFF.
        /// </summary>
        public int readShort() { return (short)read(2); }
        public int readInt() { return (int)read(4); }
        public uint readUnsignedInt() { return read(4); }

        public string readUTFBytes(int len)
        {
            if (mPos + len > mData.Count) throw new IndexOutOfRangeException("read past the end of the message");
            string s = Encoding.UTF8.GetString(mData.GetRange(mPos, len).ToArray());
            mPos += len;
            return s;
        }

        /// <summary>
        /// Writes the low n bytes, highest first. For example, writeShort(70000) writes 11 70,
        /// which are the low 16 bits of 0x11170.
        /// </summary>
        private void write(uint v, int n) { for (int i = n - 1; i >= 0; i--) mData.Add((byte)(v >> (8 * i))); }
        public void writeShort(int v) { write((uint)v, 2); }
        public void writeInt(int v) { write((uint)v, 4); }
        public void writeUnsignedInt(uint v) { write(v, 4); }

        public void writeUTF(string s)
        {
            // A null string is written as an empty one, which is just a 00 00 length.
            byte[] b = Encoding.UTF8.GetBytes(s ?? "");
            writeShort(b.Length);
            mData.AddRange(b);
        }
    }
}
