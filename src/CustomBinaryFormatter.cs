/*
 * Writes and reads objects as length-prefixed records: each record is a four-byte length followed
 * by a buffer holding a registered integer type id and then the object's own data from
 * WriteDataTo. Register must be called for a type before Serialize or Deserialize handles it,
 * since both directions look the type or id up in the same pair of maps. When built with an index
 * stream, Serialize also keeps each record's starting offset as four bytes and writes them to the
 * index stream in batches of 1000, so Close must be called afterwards to write the rest. MoveTo
 * reads that index back to seek the data stream to the Nth record. All calls reuse the same write,
 * read and data buffers.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;
using File2;

namespace PELDEBEX.Library.CommonLibrary
{
    public class CustomBinaryFormatter : IFormatter
    {
        private SerializationBinder binder;
        private StreamingContext context;
        private ISurrogateSelector surrogateSelector;
        /// <summary>
        /// Serialize rewinds this buffer for each record instead of recreating it, so its Position,
        /// not its Length, marks the end of the current record.
        /// </summary>
        private readonly MemoryStream writeBuffer;
        /// <summary>
        /// Holds pending index offsets; 4000 bytes fits the 1000 four-byte offsets written before
        /// each flush.
        /// </summary>
        private MemoryStream indexBuffer;
        private readonly MemoryStream readBuffer;
        private readonly CustomBinaryWriter writer;
        private readonly CustomBinaryReader reader;
        /// <summary>
        /// Register fills this map and the next one together, so ids and types can be looked up in
        /// either direction.
        /// </summary>
        private readonly Dictionary<Type, int> typeIds;
        private readonly Dictionary<int, Type> types;
        private readonly byte[] intBuffer;
        private readonly byte[] dataBuffer;
        private Stream indexStream;
        /// <summary>
        /// Counts records indexed so far; after 2500 writes, 2000 offsets have reached indexStream
        /// and 500 (2000 bytes) wait in indexBuffer.
        /// </summary>
        private int writeCount;

        /// <summary>
        /// Largest object, in bytes, that Deserialize reads.
        /// </summary>
        private const int MaxObjectSize = 1024 * 1024;

        public CustomBinaryFormatter()
        {
            writeBuffer = new MemoryStream();
            indexBuffer = new MemoryStream(4000);
            readBuffer = new MemoryStream();
            writer = new CustomBinaryWriter(writeBuffer);
            reader = new CustomBinaryReader(readBuffer);
            typeIds = new Dictionary<Type, int>();
            types = new Dictionary<int, Type>();
            intBuffer = new byte[4];
            dataBuffer = new byte[MaxObjectSize];
        }

        /// <summary>
        /// Also keeps the offset of each serialized object in indexStream, for MoveTo.
        /// </summary>
        public CustomBinaryFormatter(Stream indexStream) : this()
        {
            this.indexStream = indexStream;
        }

        public void Close()
        {
            // When writeCount is a multiple of 1000, Serialize has just flushed and replaced the
            // buffer, so nothing is pending.
            if (indexStream != null &&
                writeCount % 1000 != 0)
            {
                //Write last step to file.

                byte[] bytes = indexBuffer.ToArray();

                indexStream.Write(bytes, 0, bytes.Length);
            }
        }

        public void Register<T>(int _TypeId) where T : ICustomBinarySerializable
        {
            // Dictionary.Add throws on a repeated id or a repeated type, so each id maps to one
            // type and back.
            types.Add(_TypeId, typeof(T));
            typeIds.Add(typeof(T), _TypeId);
        }

        public void MoveTo(Stream serializationStream, int Index)
        {
            if ((indexStream != null) &&
                (serializationStream != null))
            {
                // Entry Index occupies bytes Index*4 to Index*4+3; with a 12-byte index, Index 2
                // passes (8 <= 8) and Index 3 fails (12 > 8), leaving the stream where it was.
                if ((Index >= 0) &&
                    (Index * 4 <= indexStream.Length - 4))
                {
                    // Restoring the index position afterwards keeps MoveTo from shifting where
                    // later index writes land.
                    long position = indexStream.Position;

                    indexStream.Position = Index * 4;

                    if (indexStream.Read(intBuffer, 0, 4) == 4)
                    {
                        IntToBytes offset = new IntToBytes(intBuffer[0], intBuffer[1], intBuffer[2], intBuffer[3]);

                        serializationStream.Seek(offset.i32, SeekOrigin.Begin);
                    }

                    indexStream.Position = position;
                }
            }
        }

        public object Deserialize(Stream serializationStream)
        {
            // Reads the length of the stored object.
            if (serializationStream.Read(intBuffer, 0, 4) != 4)
            {
                throw new SerializationException(f.p(""));
            }

            IntToBytes length = new IntToBytes(intBuffer[0], intBuffer[1], intBuffer[2], intBuffer[3]);

            if (serializationStream.Read(dataBuffer, 0, length.i32) != length.i32)
            {
                throw new SerializationException("Could not read " + length + " bytes from the stream.");
            }

            // Rewinding twice copies the record to the start of readBuffer and then points the
            // reader at its type id.
            readBuffer.Seek(0, SeekOrigin.Begin);
            readBuffer.Write(dataBuffer, 0, length.i32);
            readBuffer.Seek(0, SeekOrigin.Begin);

            // Reads serialize id of the object.
            int typeId = reader.ReadInt32();
            Type type;

            // Verifies if the id was registered before.
            if (!types.TryGetValue(typeId, out type))
            {
                throw new SerializationException("TypeId " + typeId + " is not a registered type id");
            }

            // No constructor runs here, so SetDataFrom has to set all the state the object needs.
            object obj = FormatterServices.GetUninitializedObject(type);
            ICustomBinarySerializable result = (ICustomBinarySerializable)obj;

            result.SetDataFrom(reader);

            // The reader must end exactly at the record's length, that is the four-byte id plus
            // every byte that SetDataFrom consumed.
            if (readBuffer.Position != length.i32)
            {
                throw new SerializationException(string.Concat(f.p(""), type, f.p("IABkAGkAZAAgAG4AbwB0ACAAcgBlAGEAZAAgAGkAdABzACAAZQBuAHQAaQByAGUAIABiAHUAZgBmAGUAcgAgAGQAdQByAGkAbgBnACAAZABlAHMAZQByAGkAYQBsAGkAegBhAHQAaQBvAG4ALgAgAFQAaABpAHMAIABpAHMAIABtAG8AcwB0ACAAbABpAGsAZQBsAHkAIABhAG4AIABpAG4AYgBhAGwAYQBuAGMAZQAgAGIAZQB0AHcAZQBlAG4AIAB0AGgAZQAgAHcAcgBpAHQAZQBzACAAYQBuAGQAIAB0AGgAZQAgAHIAZQBhAGQAcwAgAG8AZgAgAHQAaABlACAAbwBiAGoAZQBjAHQALgA=")));
            }

            return result;
        }

        public void Serialize(Stream serializationStream, object graph)
        {
            // For stores the type id of serializable object.
            int typeId;

            // Verifies if the type could be serializable
            if (!typeIds.TryGetValue(graph.GetType(), out typeId))
            {
                throw new SerializationException(graph.GetType() + " has been not registered with the serializer.");
            }

            ICustomBinarySerializable serializable = (ICustomBinarySerializable)graph;

            // Rewind memory buffer
            writeBuffer.Seek(0, SeekOrigin.Begin);

            // Stores the serialization id of current instance on the buffer.
            writer.Write(typeId);

            serializable.WriteDataTo(writer);

            // The offset is taken before the length prefix is written, so MoveTo lands on the
            // prefix that Deserialize reads first.
            if (indexStream != null)
            {
                // Count for loop storages.
                writeCount++;

                // Write current offset to index of offsets.
                IntToBytes offset = new IntToBytes((int)serializationStream.Position);

                indexBuffer.WriteByte(offset.b0);
                indexBuffer.WriteByte(offset.b1);
                indexBuffer.WriteByte(offset.b2);
                indexBuffer.WriteByte(offset.b3);

                // Each 1000 steps write this to file.
                if (writeCount % 1000 == 0)
                {
                    byte[] bytes = indexBuffer.ToArray();

                    indexStream.Write(bytes, 0, bytes.Length);

                    indexBuffer = new MemoryStream(4000);
                }
            }

            // Writes length of the object buffer.
            IntToBytes length = new IntToBytes((int)writeBuffer.Position);

            serializationStream.WriteByte(length.b0);
            serializationStream.WriteByte(length.b1);
            serializationStream.WriteByte(length.b2);
            serializationStream.WriteByte(length.b3);

            // Write current object buffer to file.
            serializationStream.Write(writeBuffer.GetBuffer(), 0, (int)writeBuffer.Position);
        }

        /// <summary>
        /// This property, Binder and Context are only stored; Serialize and Deserialize never read
        /// them.
        /// </summary>
        public ISurrogateSelector SurrogateSelector
        {
            get
            {
                return surrogateSelector;
            }
            set
            {
                surrogateSelector = value;
            }
        }

        public SerializationBinder Binder
        {
            get
            {
                return binder;
            }
            set
            {
                binder = value;
            }
        }

        public StreamingContext Context
        {
            get
            {
                return context;
            }
            set
            {
                context = value;
            }
        }
    }
}
