using System;
// 使用TimedLock替换System.Threading.Monitor，解锁加入超时时间。

namespace PELDEBEX.Library.CommonLibrary
{
    /// <summary>
    /// This class buffer data from Equipment, the data would be
    /// received with different frame, the buffer provide the data
    /// area to consolidated the data info EDC
    /// </summary>
    public class BufferObj : IComparable
    {
        // 保证初始化多个实例是id不同
        private static int _bufferObjId = 0;        //实例ID静态变量
        private static readonly object _bufferObjIdLock = new object(); //数量锁

        /// <summary>
        /// 获取实例ID
        /// </summary>
        /// <returns></returns>
        private static int GetBufferObjId()
        {
            int bufferObjId;
            // The counter is shared by every instance, so the read and the increment must happen
            // together under the lock; otherwise two constructions could get the same id.
            using (TimedLock.Lock(_bufferObjIdLock))
            {
                bufferObjId = _bufferObjId;
                _bufferObjId++;
            }
            // Returns the value before the increment, so ids start at 0.
            return bufferObjId;
        }

        /// <summary>
        /// Creates a buffer of the given size with a new instance id.
        /// </summary>
        /// <param name="bufferSize">size of the buffer in bytes</param>
        public BufferObj(int bufferSize)
        {
            this.Id = GetBufferObjId();
            this.Buffer = new byte[bufferSize];
            this.CreationTime = DateTime.UtcNow;
            this.LastAccessedTime = this.CreationTime;
        }
        public int Id { get; private set; }
        public string ExternalId { get; private set; }
        public byte[] Buffer { get; private set; }
        public int Length { get { return this.Buffer.Length; } }
        public DateTime LastAccessedTime { get; private set; }
        public DateTime CreationTime { get; private set; }
        public TimeSpan IdleTimeSpan
        {
            get
            {
                DateTime now = DateTime.UtcNow;
                // LastAccessedTime is set from UtcNow, so this must use UtcNow too; mixing in
                // local time would shift the result by the zone offset.
                TimeSpan idleTimeSpan = now.Subtract(LastAccessedTime);
                return idleTimeSpan;
            }
        }
        public int Count
        {
            get;
            private set;
        }
        public bool InUse
        {
            get;
            private set;
        }
        public bool AutoRelease
        {
            get;
            private set;
        }

        /// <summary>
        /// Use current BufferObj
        /// </summary>
        /// <param name="externalId">external equipment id</param>
        /// <param name="autoRelease">whether release when received enough data</param>
        public void UseBuffer(string externalId, bool autoRelease)
        {
            this.ExternalId = externalId;
            this.LastAccessedTime = DateTime.UtcNow;
            this.InUse = true;

            // Counts every use and is never reset by ReleaseBuffer, so it is a lifetime total.
            ++this.Count;

            this.AutoRelease = autoRelease;
        }

        /// <summary>
        /// 释放BufferObj
        /// </summary>
        public void ReleaseBuffer()
        {
            // 保留Buffer，缓冲池中保留有限个数的Buffer实例增加效率
            this.ExternalId = null;

            this.InUse = false;
            this.AutoRelease = false;
            // Release also refreshes the time, so IdleTimeSpan measures from release rather than
            // from the last use.
            this.LastAccessedTime = DateTime.UtcNow;//表示立即被替换，不在被使用
        }

        #region CompareToGreat
        /// <summary>
        /// Compare to object
        /// </summary>
        /// <param name="obj"> BufferObj </param>
        /// <returns> when it is greater than obj, return 1, when it is less than obj, return -1, else return 0  </returns>
        public int CompareTo(Object obj)
        {
            // Throws InvalidCastException if obj is not a BufferObj; a null obj throws on the
            // Length read.
            BufferObj objBuffer = (BufferObj)obj;
            // Orders by buffer size only, so two buffers of equal length compare as 0 whatever
            // their contents or owner.
            return this.Length.CompareTo(objBuffer.Length);
        }
        #endregion
    }
}
