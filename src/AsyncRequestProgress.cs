/*
 * Immutable snapshot of an asynchronous request's progress: status, items done, items total and a
 * message. Value equality compares all four fields, and the hash code mixes the same four, so
 * equal snapshots hash alike. The == and != overloads accept this class or object on either side,
 * settle references and nulls first, then fall through to Equals.
 */
using System;

namespace PELDEBEX.Library.CommonLibrary
{
    /// <summary>
    /// Async Request Progress
    /// </summary>
    [Serializable]
    public partial class AsyncRequestProgress
    {
        /// <summary>
        /// Init
        /// </summary>
        public AsyncRequestProgress()
        {
        }

        /// <summary>
        /// Init
        /// </summary>
        /// <param name="status"></param>
        /// <param name="current"></param>
        /// <param name="total"></param>
        /// <param name="message"></param>
        public AsyncRequestProgress(AsyncRequestStatus status, int current, int total, string message)
        {
            // Values are set here; every setter is private. The parameterless constructor leaves
            // Status at its default, Current and Total at 0 and Message null.
            Message = message;
            Total = total;
            Current = current;
            Status = status;
        }

        /// <summary>
        /// Gets the current status
        /// </summary>
        public AsyncRequestStatus Status { get; private set; }

        /// <summary>
        /// Gets the current progress
        /// </summary>
        public int Current { get; private set; }

        /// <summary>
        /// Gets the total items to be processed
        /// </summary>
        public int Total { get; private set; }

        /// <summary>
        /// Gets the progress message
        /// </summary>
        public string Message { get; private set; }

        public bool Equals(AsyncRequestProgress other)
        {
            if (ReferenceEquals(other, this))
            {
                return true;
            }
            // This resolves to the typed operator ==, which settles nulls with ReferenceEquals
            // before any Equals call, so it does not recurse.
            if (other == null)
            {
                return false;
            }
            // Message uses string ==, which compares by value and treats two nulls as equal.
            return Status == other.Status && Current == other.Current && Total == other.Total && Message == other.Message;
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(obj, this))
            {
                return true;
            }
            if (obj == null)
            {
                return false;
            }
            // Requires the exact same runtime type, so an instance of a derived type never equals
            // a base instance here.
            if (obj.GetType() != GetType())
            {
                return false;
            }
            var other = (AsyncRequestProgress)obj;
            return Equals(other);
        }

        public override int GetHashCode()
        {
            var hashCode = Status.GetHashCode();
            // Each step multiplies the running value by the prime 397 before XOR-ing in the next
            // field, so field order matters and swapping the Current and Total values generally
            // changes the hash.
            hashCode = (hashCode * 397) ^ Current.GetHashCode();
            hashCode = (hashCode * 397) ^ (Total.GetHashCode());
            // A null Message adds 0, consistent with Equals, where two null Messages are equal.
            hashCode = (hashCode * 397) ^ (Message != null ? Message.GetHashCode() : 0);
            return hashCode;
        }

        public static bool operator ==(AsyncRequestProgress obj1, AsyncRequestProgress obj2)
        {
            if (ReferenceEquals(obj1, obj2))
            {
                return true;
            }
            if (ReferenceEquals(obj1, null))
            {
                return false;
            }
            if (ReferenceEquals(obj2, null))
            {
                return false;
            }
            return obj1.Equals(obj2);
        }

        public static bool operator !=(AsyncRequestProgress obj1, AsyncRequestProgress obj2)
        {
            return !(obj1 == obj2);
        }

        /// <summary>
        /// Lets a snapshot be compared with a value typed as object; the final call is the object
        /// overload of Equals, which also demands matching runtime types.
        /// </summary>
        public static bool operator ==(AsyncRequestProgress obj1, object obj2)
        {
            if (ReferenceEquals(obj1, obj2))
            {
                return true;
            }
            if (ReferenceEquals(obj1, null))
            {
                return false;
            }
            if (ReferenceEquals(obj2, null))
            {
                return false;
            }
            return obj1.Equals(obj2);
        }

        public static bool operator !=(AsyncRequestProgress obj1, object obj2)
        {
            return !(obj1 == obj2);
        }

        /// <summary>
        /// Mirror of the overload above with the operands swapped; it calls Equals on obj2 because
        /// obj2 is the side typed as this class.
        /// </summary>
        public static bool operator ==(object obj1, AsyncRequestProgress obj2)
        {
            if (ReferenceEquals(obj1, obj2))
            {
                return true;
            }
            if (ReferenceEquals(obj1, null))
            {
                return false;
            }
            if (ReferenceEquals(obj2, null))
            {
                return false;
            }
            return obj2.Equals(obj1);
        }

        public static bool operator !=(object obj1, AsyncRequestProgress obj2)
        {
            return !(obj1 == obj2);
        }
    }
}
