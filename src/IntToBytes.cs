using System.Runtime.InteropServices;

namespace PELDEBEX.Library.CommonLibrary
{
    /// <summary>
    /// An int and its four bytes over the same memory, b0 being the lowest on a little-endian machine.
    /// </summary>
    [StructLayout(LayoutKind.Explicit)]
    public struct IntToBytes
    {
        [FieldOffset(0)]
        public int i32;
        [FieldOffset(0)]
        public byte b0;
        [FieldOffset(1)]
        public byte b1;
        [FieldOffset(2)]
        public byte b2;
        [FieldOffset(3)]
        public byte b3;

        public IntToBytes(int value)
        {
            // The bytes are set first, since i32 overwrites all four of them.
            b0 = b1 = b2 = b3 = 0;
            i32 = value;
        }

        public IntToBytes(byte b0, byte b1, byte b2, byte b3)
        {
            i32 = 0;
            this.b0 = b0;
            this.b1 = b1;
            this.b2 = b2;
            this.b3 = b3;
        }

        public override string ToString()
        {
            return i32.ToString();
        }
    }
}
