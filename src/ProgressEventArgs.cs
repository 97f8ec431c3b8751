using System;

namespace PELDEBEX.Library.CommonLibrary
{
    /// <summary>
    /// Represents the event arguments for the ProgressEvent
    /// </summary>
    public class ProgressEventArgs : EventArgs, IEquatable<ProgressEventArgs>
    {
        /// <summary>
        /// Constructor to pass the percent complete and the message
        /// </summary>
        /// <param name="percentDone"></param>
        /// <param name="message"></param>
        public ProgressEventArgs(int percentDone, string message)
        {
            this.PercentDone = percentDone;
            this.Message = message;
        }

        /// <summary>
        /// Gets the percent complete
        /// </summary>
        public int PercentDone { get; private set; }

        /// <summary>
        /// Gets the message to be displayed on the progress bar
        /// </summary>
        public string Message { get; private set; }

        #region IEquatable<ProgressEventArgs> Members

        /// <summary>
        /// Checks equality between the current and the specified <see cref="PELDEBEX.Library.CommonLibrary.ProgressEventArgs"/>
        /// </summary>
        /// <param name="other"><see cref="PELDEBEX.Library.CommonLibrary.ProgressEventArgs"/> to test the equality with the current</param>
        /// <returns>true if the specified <see cref="PELDEBEX.Library.CommonLibrary.ProgressEventArgs"/> equals to
        /// the current <see cref="PELDEBEX.Library.CommonLibrary.ProgressEventArgs"/>; otherwise, false.</returns>
        public bool Equals(ProgressEventArgs other)
        {
            if (ReferenceEquals(other, null))
            {
                return false;
            }
            // The message check uses string ==, which compares text ordinally, so two null
            // messages count as equal. The reference check only skips the field comparison; it
            // does not change the result.
            return ReferenceEquals(this, other) || (this.PercentDone.Equals(other.PercentDone) && this.Message == other.Message);
        }

        #endregion

        #region Object Equality

        /// <summary>
        /// Compares the current instance with another object of the same type.
        /// </summary>
        /// <param name="obj">An object to compare with this instance.</param>
        /// <returns>true if the <paramref name="obj"/> is a <see cref="PELDEBEX.Library.CommonLibrary.ProgressEventArgs"/>
        /// and its value is equal to the value of this instance; otherwise, false.</returns>
        public override bool Equals(object obj)
        {
            // The exact type check means an instance of a derived class never equals a base
            // instance, even when the fields match. This keeps a.Equals(b) and b.Equals(a) giving
            // the same answer.
            if (ReferenceEquals(obj, null) || obj.GetType() != this.GetType())
            {
                return false;
            }
            // After the type check above, the 'is' test always passes. It remains only to guard
            // the cast.
            return obj is ProgressEventArgs && Equals((ProgressEventArgs) obj);
        }

        /// <summary>
        /// Returns the hash code for the current <see cref="PELDEBEX.Library.CommonLibrary.ProgressEventArgs"/>.
        /// </summary>
        /// <returns>A 32-bit signed integer that is the hash code for the current <see cref="PELDEBEX.Library.CommonLibrary.ProgressEventArgs"/>.</returns>
        public override int GetHashCode()
        {
            // The hash uses the same two fields as Equals, so equal instances always hash alike. A
            // null message adds 0, matching the null-equals-null rule. For example, with
            // PercentDone 0 the hash is just the message's hash, because 0 XOR h is h.
            return PercentDone.GetHashCode() ^ ((Message == null) ? 0 : Message.GetHashCode());
        }

        /// <summary>
        /// Checks if the two <see cref="PELDEBEX.Library.CommonLibrary.ProgressEventArgs"/> instances are equal.
        /// </summary>
        /// <param name="obj1">The first <see cref="PELDEBEX.Library.CommonLibrary.ProgressEventArgs"/> instance to compare.</param>
        /// <param name="obj2">The second <see cref="PELDEBEX.Library.CommonLibrary.ProgressEventArgs"/> instance to compare.</param>
        /// <returns>true if the <paramref name="obj1"/> has the same value as <paramref name="obj2"/>; otherwise, false.</returns>
        public static bool operator ==(ProgressEventArgs obj1, ProgressEventArgs obj2)
        {
            bool result;
            // ReferenceEquals is used instead of == because == here would call this same overload
            // again and recurse without end. Two null references are the same reference, so null
            // == null gives true.
            if (ReferenceEquals(obj1, obj2))
                result = true;
            else if (ReferenceEquals(obj1, null))
                result = false;
            else if (ReferenceEquals(obj2, null))
                result = false;
            else
                result = obj1.Equals(obj2);

            return result;
        }

        /// <summary>
        /// Checks if the two <see cref="PELDEBEX.Library.CommonLibrary.ProgressEventArgs"/> instances are not equal.
        /// </summary>
        /// <param name="obj1">The first <see cref="PELDEBEX.Library.CommonLibrary.ProgressEventArgs"/> instance to compare.</param>
        /// <param name="obj2">The second <see cref="PELDEBEX.Library.CommonLibrary.ProgressEventArgs"/> instance to compare.</param>
        /// <returns>false if the <paramref name="obj1"/> has the same value as <paramref name="obj2"/>; otherwise, true.</returns>
        public static bool operator !=(ProgressEventArgs obj1, ProgressEventArgs obj2)
        {
            // != is defined by negating ==, so the two operators cannot disagree. Any change to
            // the equality rule belongs in == only.
            return !(obj1 == obj2);
        }

        /// <summary>
        /// Checks if the <see cref="PELDEBEX.Library.CommonLibrary.ProgressEventArgs"/> instance is equal with the other object.
        /// </summary>
        /// <param name="obj1"><see cref="PELDEBEX.Library.CommonLibrary.ProgressEventArgs"/> instance to compare.</param>
        /// <param name="obj2">Other object to compare.</param>
        /// <returns>true if the <paramref name="obj1"/> has the same value as <paramref name="obj2"/>; otherwise, false.</returns>
        public static bool operator ==(ProgressEventArgs obj1, object obj2)
        {
            bool result;
            // Equals(obj2) with a static type of object calls Equals(object). That means a
            // non-ProgressEventArgs operand, or a derived type, compares as not equal.
            if (ReferenceEquals(obj1, obj2))
                result = true;
            else if (ReferenceEquals(obj1, null))
                result = false;
            else if (ReferenceEquals(obj2, null))
                result = false;
            else
                result = obj1.Equals(obj2);

            return result;
        }

        /// <summary>
        /// Checks if the <see cref="PELDEBEX.Library.CommonLibrary.ProgressEventArgs"/> instance is not equal with the other object.
        /// </summary>
        /// <param name="obj1"><see cref="PELDEBEX.Library.CommonLibrary.ProgressEventArgs"/> instance to compare</param>
        /// <param name="obj2">Other object to compare.</param>
        /// <returns>false if the <paramref name="obj1"/> has the same value as <paramref name="obj2"/>; otherwise, true.</returns>
        public static bool operator !=(ProgressEventArgs obj1, object obj2)
        {
            return !(obj1 == obj2);
        }

        /// <summary>
        /// Checks if the <see cref="PELDEBEX.Library.CommonLibrary.ProgressEventArgs"/> instance is equal with the other object.
        /// </summary>
        /// <param name="obj1">Other object to compare.</param>
        /// <param name="obj2"><see cref="PELDEBEX.Library.CommonLibrary.ProgressEventArgs"/> instance to compare</param>
        /// <returns>true if the <paramref name="obj1"/> has the same value as <paramref name="obj2"/>; otherwise, false.</returns>
        public static bool operator ==(object obj1, ProgressEventArgs obj2)
        {
            bool result;
            // The operands are reversed so the call runs on the ProgressEventArgs side, which is
            // known to be non-null at this point. This gives the same result as the
            // (ProgressEventArgs, object) overload with its arguments swapped.
            if (ReferenceEquals(obj1, obj2))
                result = true;
            else if (ReferenceEquals(obj1, null))
                result = false;
            else if (ReferenceEquals(obj2, null))
                result = false;
            else
                result = obj2.Equals(obj1);

            return result;
        }

        /// <summary>
        /// Checks if the <see cref="PELDEBEX.Library.CommonLibrary.ProgressEventArgs"/> instance is not equal with the other object.
        /// </summary>
        /// <param name="obj1">Other object to compare</param>
        /// <param name="obj2"><see cref="PELDEBEX.Library.CommonLibrary.ProgressEventArgs"/> instance to compare</param>
        /// <returns>false if the <paramref name="obj1"/> has the same value as <paramref name="obj2"/>; otherwise, true.</returns>
        public static bool operator !=(object obj1, ProgressEventArgs obj2)
        {
            return !(obj1 == obj2);
        }

        #endregion
    }
}
