/*
 * Wraps a byte array as a RawObject whose indexer reads and writes that same array in place, with
 * Target exposing the array itself.
 */
using System.Runtime.CompilerServices;


namespace XLua
{
    public class BytesRef : RawObject
    {
        byte[] data;
        public BytesRef(byte[] data)
        {
            this.data = data;
        }

        /// <summary>
        /// The new array starts zero-filled.
        /// </summary>
        public BytesRef(int length)
        {
            this.data = new byte[length];
        }

        public object Target
        {
            get
            {
                return data;
            }
        }

        public byte this[int index]
        {

            get
            {
                return data[index];
            }

            set
            {
                data[index] = value;
            }
        }
    }
}
