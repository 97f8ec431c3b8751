/*
 * Extends BinaryWriter so that nulls can be told apart from real values in the output. Strings get
 * a one-byte tag: 11 before the text, or 0 alone for null. Byte arrays, char arrays, collections
 * and dictionaries get a 32-bit length prefix, with -1 for null. WriteObject picks a tag from the
 * runtime type name through a static lookup table. It then writes the typed payload, or falls back
 * to BinaryFormatter for any type not in that table. Collection and dictionary elements each go
 * through WriteObject, so every element carries its own tag.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using System.Runtime.CompilerServices;

namespace PELDEBEX.Library.CommonLibrary
{
    /// <summary>
    /// Modified version of System.IO.BinaryWriter that writes special markers to distinguish null values.
    /// </summary>
    public class CustomBinaryWriter : BinaryWriter
    {
        /// <summary>
        /// Written in place of a length for null arrays, collections and dictionaries. Real counts
        /// are never negative, so -1 cannot be mistaken for one, and an empty input (count 0) stays
        /// distinct from null.
        /// </summary>
        const int INVALID_LENGTH = -1;

        /// <summary>
        /// One-byte tags written ahead of each value by WriteObject and Write(string). Each
        /// typeIndexes entry is its tag minus one; for example, Int32 maps to 7 and is written with
        /// tag 8.
        /// </summary>
        const byte TYPE_NULL = 0;
        const byte TYPE_BOOLEAN = 1;
        const byte TYPE_BYTE = 2;
        const byte TYPE_UINT16 = 3;
        const byte TYPE_UINT32 = 4;
        const byte TYPE_UINT64 = 5;
        const byte TYPE_SBYTE = 6;
        const byte TYPE_INT16 = 7;
        const byte TYPE_INT32 = 8;
        const byte TYPE_INT64 = 9;
        const byte TYPE_CHAR = 10;
        const byte TYPE_STRING = 11;
        const byte TYPE_SINGLE = 12;
        const byte TYPE_DOUBLE = 13;
        const byte TYPE_DECIMAL = 14;
        const byte TYPE_DATETIME = 15;
        const byte TYPE_GUID = 16;
        const byte TYPE_BYTEARRAY = 17;
        const byte TYPE_CHARARRAY = 18;
        const byte TYPE_OBJECT = 19;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public CustomBinaryWriter(Stream s) : base(s) { }

        /// <summary>
        /// Writes string. This behavior differs from base in that nulls are written as [0]
        /// and all other strings are prefixed with [11]
        /// </summary>
        /// <param name="str">String to write, may be null</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void Write(string str)
        {
            // Because these constants are bytes, Write(TYPE_STRING) resolves to
            // BinaryWriter.Write(byte) and emits a single byte before the base length-prefixed
            // string.
            if (str != null)
            {
                Write(TYPE_STRING);
                base.Write(str);
            }
            else
            {
                Write(TYPE_NULL);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void Write(byte[] b)
        {
            // Output is a 4-byte length and then the bytes, so {0xAA} becomes length 1 followed by
            // 0xAA. An empty array writes only 0, and null writes only -1.
            int length;

            if (b != null)
            {
                length = b.Length;

                if (length > 0)
                {
                    base.Write(length);
                    base.Write(b);
                }
                else
                {
                    base.Write(0);
                }
            }
            else
            {
                base.Write(INVALID_LENGTH);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void Write(char[] c)
        {
            // Same layout as the byte array overload, but the characters after the length are
            // encoded with the writer's encoding. The prefix counts chars, not bytes.
            int length;

            if (c != null)
            {
                length = c.Length;

                if (length > 0)
                {
                    base.Write(length);
                    base.Write(c);
                }
                else
                {
                    base.Write(0);
                }
            }
            else
            {
                base.Write(INVALID_LENGTH);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Write(DateTime dt)
        {
            // Only the tick count is stored, as 8 bytes through Write(long).
            this.Write(dt.Ticks);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Write(Guid id)
        {
            // Goes through the overridden Write(string), so the text carries its own tag 11.
            // Inside WriteObject, a Guid therefore appears as tag 16, then tag 11, then the
            // string.
            this.Write(id.ToString());
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Write<T>(ICollection<T> c)
        {
            // A null collection writes -1 with no items. Otherwise the count comes first, then
            // each item tagged; for example, {5, null} gives count 2, then tag 8 with int 5, then
            // tag 0.
            if (c == null)
            {
                base.Write(INVALID_LENGTH);                
            }
            else
            {
                base.Write(c.Count);

                foreach (T item in c)
                    WriteObject(item);   
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Write<T, U>(IDictionary<T, U> d)
        {
            // Same rule as collections, but Count counts pairs and each pair is written as a
            // tagged key followed by a tagged value.
            if (d == null)
            {
                base.Write(INVALID_LENGTH);
            }
            else
            {
                base.Write(d.Count);

                foreach (KeyValuePair<T, U> item in d)
                {
                    WriteObject(item.Key);
                    WriteObject(item.Value);
                }
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void WriteObject(object obj)
        {
            string name;
            int idx;
            Type type = null;

            if (obj != null)
            {
                type = obj.GetType();
                // Name is the short type name without namespace, so the table lookup matches on
                // that alone.
                name = type.Name;

                // Built on first use and kept in a static field, so every instance shares one
                // table.
                if (typeIndexes == null)
                {
                    typeIndexes = new Dictionary<string, int>(18)
                    {
                        { Defines.NAME_BOOLEAN, 0 },
                        { Defines.NAME_BYTE, 1 },
                        { Defines.NAME_UINT16, 2 },
                        { Defines.NAME_UINT32, 3 },
                        { Defines.NAME_UINT64, 4 },
                        { Defines.NAME_SBYTE, 5 },
                        { Defines.NAME_INT16, 6 },
                        { Defines.NAME_INT32, 7 },
                        { Defines.NAME_INT64, 8 },
                        { Defines.NAME_CHAR, 9 },
                        { Defines.NAME_STRING, 10 },
                        { Defines.NAME_SINGLE, 11 },
                        { Defines.NAME_DOUBLE, 12 },
                        { Defines.NAME_DECIMAL, 13 },
                        { Defines.NAME_DATETIME, 14 },
                        { Defines.NAME_GUID, 15 },
                        { Defines.NAME_BYTEARRAY, 16 },
                        { Defines.NAME_CHARARRAY, 17 },
                    };
                }
                    
                //likely it's one of primitives
                if (name != null && typeIndexes.TryGetValue(name, out idx))
                {
                    // Maps the table index to the tag and payload writer. For example, a boxed
                    // ushort gives index 2, tag 3 and then 2 bytes.
                    switch (idx)
                    {
                        case 0:
                            Write(TYPE_BOOLEAN);
                            Write((bool)obj);
                            break;
                        case 1:
                            Write(TYPE_BYTE);
                            Write((byte)obj);
                            break;
                        case 2:
                            Write(TYPE_UINT16);
                            Write((ushort)obj);
                            break;
                        case 3:
                            Write(TYPE_UINT32);
                            Write((uint)obj);
                            break;
                        case 4:
                            Write(TYPE_UINT64);
                            Write((ulong)obj);
                            break;
                        case 5:
                            Write(TYPE_SBYTE);
                            Write((sbyte)obj);
                            break;
                        case 6:
                            Write(TYPE_INT16);
                            Write((short)obj);
                            break;
                        case 7:
                            Write(TYPE_INT32);
                            Write((int)obj);
                            break;
                        case 8:
                            Write(TYPE_INT64);
                            Write((long)obj);
                            break;
                        case 9:
                            Write(TYPE_CHAR);
                            Write((char)obj);
                            break;
                        // Calls base.Write directly because the overridden Write(string) would add
                        // a second tag 11.
                        case 10:
                            Write(TYPE_STRING);
                            base.Write((string)obj);
                            break;
                        case 11:
                            Write(TYPE_SINGLE);
                            Write((float)obj);
                            break;
                        case 12:
                            Write(TYPE_DOUBLE);
                            Write((double)obj);
                            break;
                        case 13:
                            Write(TYPE_DECIMAL);
                            Write((decimal)obj);
                            break;
                        case 14:
                            Write(TYPE_DATETIME);
                            Write((DateTime)obj);
                            break;
                        case 15:
                            Write(TYPE_GUID);
                            Write((Guid)obj);
                            break;
                        // Casting to BinaryWriter does not bypass the virtual override, so the
                        // array still gets the length prefix from Write(byte[]). The same holds
                        // for the char array case.
                        case 16:
                            Write(TYPE_BYTEARRAY);
                            ((BinaryWriter)this).Write((byte[])obj);
                            break;
                        case 17:
                            Write(TYPE_CHARARRAY);
                            ((BinaryWriter)this).Write((char[])obj);
                            break;
                        default:
                            Write(TYPE_OBJECT);
                            new BinaryFormatter().Serialize(base.BaseStream, obj);
                            break;
                    }
                }
                else
                {
                    // Types outside the table get tag 19, and then BinaryFormatter writes the
                    // object graph onto the underlying stream. The formatter throws if the type is
                    // not serializable.
                    Write(TYPE_OBJECT);
                    new BinaryFormatter().Serialize(base.BaseStream, obj);
                }
            }
            else
            {
                // A null object is a single tag byte 0 with no payload.
                Write(TYPE_NULL);                    
            }
        }

        /// <summary>
        /// Inlining of common types to speed up process.
        /// </summary>
        static Dictionary<string, int> typeIndexes;
         
    }
}
