using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

namespace PELDEBEX.Library.CommonLibrary
{
    /// <summary>Derives class from BinaryReader for reading Strings, Characters and DateTime,
    /// and other special values.
    /// </summary>
    public class CustomBinaryReader : BinaryReader
    {
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public CustomBinaryReader(Stream s)
            : base(s)
        {
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override string ReadString()
        {
            // Every string is expected to start with a one-byte type tag. Any other tag yields
            // null, and only that tag byte is consumed.
            BinaryObjectType objType = (BinaryObjectType)(this.ReadByte());

            string str = null;

            if (objType == BinaryObjectType.stringType)
                str = base.ReadString();

            return str;
        }

        ///<summary>Reads byte array from the binary stream.
        ///</summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public byte[] ReadByteArray()
        {
            int dataLen = this.ReadInt32();
            byte[] bytearray = null;
            // A negative length yields null and zero yields an empty array. At end of stream
            // ReadBytes can return fewer bytes than dataLen.
            if (dataLen > 0)
                bytearray = base.ReadBytes(dataLen);
            else if (dataLen == 0)
                bytearray = new byte[0];
            return bytearray;
        }

        /// <summary>Reads DateTime value from the binary stream.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public DateTime ReadDateTime()
        {
            // The value is read as ticks, and the resulting Kind is always Unspecified.
            return new DateTime(base.ReadInt64());
        }

        ///<summary>Reads char array from the binary stream.
        ///</summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public char[] ReadCharArray()
        {
            int datalen = this.ReadInt32();
            char[] chararray = null;
            // The count is in characters, decoded with the reader's encoding, so the bytes
            // consumed can exceed datalen.
            if (datalen > 0)
                chararray = base.ReadChars(datalen);
            else if (datalen == 0)
                chararray = new char[0];
            return chararray;
        }

        ///<summary>Reads Guid data structure from the binary stream.
        ///</summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public Guid ReadGuid()
        {
            // This goes through the tagged ReadString override. A wrong tag gives null, which
            // makes Guid.Parse throw.
            return Guid.Parse(ReadString());
        }

        //IList and IDictionary

        /// <summary>Reads the IList data structure from the underlying stream.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public IList<T> ReadList<T>()
        {
            int count = ReadInt32();
            // A negative count means a null list, while zero gives an empty list.
            if (count < 0)
                return null;
            else
            {
                IList<T> result = new List<T>();
                for (int i = 0; i < count; ++i)
                    result.Add((T)(ReadObject()));
                return result;
            }
        }

        ///<summary>Reads the value of IDictionary with key values stored as keys. Depending upon the object type values 
        ///read from BinaryReader are assigned either of bool, char, int, float, decimal, double, long
        ///unit, sbyte, byte, short, string, byte array, char array or other data types.
        ///</summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public IDictionary<T, U> ReadDictionary<T, U>()
        {
            int count = ReadInt32();
            if (count < 0)
                return null;
            else
            {
                IDictionary<T, U> result = new Dictionary<T, U>();
                for (int i = 0; i < count; ++i)
                    result[(T)(ReadObject())] = (U)(ReadObject());
                return result;
            }
        }

        //Helper methods

        ///<summary>Depending upon the object type values read from BinaryReader are assigned either of bool, char, int, float, 
        ///decimal, double, long unit, sbyte, byte, short, string, byte array, char array or other data types.
        ///</summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public object ReadObject()
        {
            object o = null;
            BinaryObjectType objType = (BinaryObjectType)(this.ReadByte());
            switch (objType)
            {
                case BinaryObjectType.boolType:
                    o = base.ReadBoolean();
                    break;
                case BinaryObjectType.byteArrayType:
                    o = ReadByteArray();
                    break;
                case BinaryObjectType.byteType:
                    o = base.ReadByte();
                    break;
                case BinaryObjectType.charArrayType:
                    o = ReadCharArray();
                    break;
                case BinaryObjectType.charType:
                    o = base.ReadChar();
                    break;
                case BinaryObjectType.dateTimeType:
                    o = ReadDateTime();
                    break;
                case BinaryObjectType.decimalType:
                    o = base.ReadDecimal();
                    break;
                case BinaryObjectType.doubleType:
                    o = base.ReadDouble();
                    break;
                case BinaryObjectType.guidType:
                    o = ReadGuid();
                    break;
                case BinaryObjectType.int16Type:
                    o = base.ReadInt16();
                    break;
                case BinaryObjectType.int32Type:
                    o = base.ReadInt32();
                    break;
                case BinaryObjectType.int64Type:
                    o = base.ReadInt64();
                    break;
                case BinaryObjectType.sbyteType:
                    o = base.ReadSByte();
                    break;
                case BinaryObjectType.singleType:
                    o = base.ReadSingle();
                    break;
                case BinaryObjectType.stringType:
                    // The tag has already been read here, so the untagged base.ReadString is used
                    // instead of the override.
                    o = base.ReadString();
                    break;
                case BinaryObjectType.uint16Type:
                    o = base.ReadUInt16();
                    break;
                case BinaryObjectType.uint32Type:
                    o = base.ReadUInt32();
                    break;
                case BinaryObjectType.uint64Type:
                    o = base.ReadUInt64();
                    break;
                // The formatter reads straight from BaseStream at its current position, not
                // through this reader's methods.
                case BinaryObjectType.otherType:
                    BinaryFormatter formatter = new BinaryFormatter();
                    o = formatter.Deserialize(this.BaseStream);
                    break;

            }
            // An unrecognised tag returns null after consuming only the tag byte, so any payload
            // that follows is left unread.
            return o;
        }
    }
}
