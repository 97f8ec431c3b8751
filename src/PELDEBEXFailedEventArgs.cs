using System;

namespace PELDEBEX.Library.CommonLibrary
{
	/// <summary>
	/// Failed Event Arguments to indicate Failure
	/// </summary>
	public class PELDEBEXFailedEventArgs : EventArgs, System.IEquatable<PELDEBEXFailedEventArgs>
	{
		/// <summary>
		/// Constructor to pass Custom Message
		/// </summary>
		/// <param name="message"></param>
		public PELDEBEXFailedEventArgs(string message)
		{
			this.Message = message;
		}
		/// <summary>
		/// Get the Message
		/// </summary>
		public string Message { get; private set; }

		#region Equatable

		/// <summary>
		/// Returns true if the specified object is equal to this object, otherwise false.
		/// </summary>
		/// <param name="other">The object to compare with this object.</param>
		/// <returns>True if the specified object is equal to this object, otherwise false.</returns>
		public bool Equals(PELDEBEXFailedEventArgs other)
		{
			// The cast to object makes this a reference null test; the overloaded == operators
			// call Equals, so comparing without the cast would loop back into this method.
			bool isEqual = (object)other != null;
			if (isEqual)
				isEqual = string.Equals(this.Message, other.Message);
			return isEqual;
		}

		/// <summary>
		/// Determines whether two objects are equal
		/// </summary>
		/// <param name="obj">The other object</param>
		/// <returns>True if equals, otherwise false</returns>
		public override bool Equals(object obj)
		{
			// The same reference is always equal, so the type check and message comparison are
			// skipped.
			if (ReferenceEquals(this, obj))
				return true;

			// The exact runtime type must match, so a derived instance with the same message is
			// not equal to a base instance, and a.Equals(b) agrees with b.Equals(a).
			if (obj == null || obj.GetType() != this.GetType())
				return false;
			return Equals((PELDEBEXFailedEventArgs)obj);
		}

		/// <summary>
		/// Returns a hash code of this object instance.
		/// </summary>
		/// <returns>A hash code as an System.Int32.</returns>
		public override int GetHashCode()
		{
			// The hash comes from Message alone, which is the only field Equals compares, so equal
			// instances hash the same.
			return this.Message.GetHashCode();
		}

		/// <summary>
		/// Determines whether the specified FailedEventArgs instances are considered
		/// equal
		/// </summary>
		/// <param name="obj1">The first FailedEventArgs to compare, or null</param>
		/// <param name="obj2">The second FailedEventArgs to compare, or null</param>
		/// <returns>true if the specified FailedEventArgs instances are considered equal;
		/// otherwise, false.
		/// </returns>
		public static bool operator ==(PELDEBEXFailedEventArgs obj1, PELDEBEXFailedEventArgs obj2)
		{
			// The cast keeps this null test from calling this operator again; two null operands
			// are equal, and one null operand is unequal.
			return ((object)obj1 != null)
				? obj1.Equals(obj2)
				: ((object)obj2 == null);
		}

		/// <summary>
		/// Determines whether the specified FailedEventArgs instances are not considered equal
		/// </summary>
		/// <param name="obj1">The first FailedEventArgs to compare, or null</param>
		/// <param name="obj2">The second FailedEventArgs to compare, or null</param>
		/// <returns>true if the specified FailedEventArgs instances are not considered equal;
		/// otherwise, false.
		/// </returns>
		public static bool operator !=(PELDEBEXFailedEventArgs obj1, PELDEBEXFailedEventArgs obj2)
		{
			// This is defined through == so the two operators can never disagree.
			return !(obj1 == obj2);
		}

		/// <summary>
		/// Determines whether the specified FailedEventArgs and object instances are considered
		/// equal
		/// </summary>
		/// <param name="obj1">The first FailedEventArgs to compare, or null</param>
		/// <param name="obj2">The second object to compare, or null</param>
		/// <returns>true if the specified FailedEventArgs and object instances are considered equal;
		/// otherwise, false.
		/// </returns>
		public static bool operator ==(PELDEBEXFailedEventArgs obj1, Object obj2)
		{
			// Equals(object) applies the exact type check, so an object of any other type is never
			// equal here.
			return ((object)obj1 != null)
				? obj1.Equals(obj2)
				: (obj2 == null);
		}

		/// <summary>
		/// Determines whether the specified FailedEventArgs and object instances are not considered
		/// equal.
		/// </summary>
		/// <param name="obj1">The first FailedEventArgs to compare, or null</param>
		/// <param name="obj2">The second object to compare, or null</param>
		/// <returns>true if the specified FailedEventArgs and object instances are not considered equal;
		/// otherwise, false.
		/// </returns>
		public static bool operator !=(PELDEBEXFailedEventArgs obj1, Object obj2)
		{
			return !(obj1 == obj2);
		}

		/// <summary>
		/// Determines whether the specified object and FailedEventArgs instances are considered
		/// equal.
		/// </summary>
		/// <param name="obj1">The first object to compare, or null</param>
		/// <param name="obj2">The second FailedEventArgs to compare, or null</param>
		/// <returns>true if the specified object and FailedEventArgs instances are considered equal;
		/// otherwise, false.
		/// </returns>
		public static bool operator ==(object obj1, PELDEBEXFailedEventArgs obj2)
		{
			// The operands are swapped so the non-null typed side runs Equals, which gives the
			// same result as the mirrored overload.
			return ((object)obj2 != null)
				? obj2.Equals(obj1)
				: (obj1 == null);
		}

		/// <summary>
		/// Determines whether the specified object and FailedEventArgs instances are not considered
		/// equal
		/// </summary>
		/// <param name="obj1">The first object to compare, or null</param>
		/// <param name="obj2">The second FailedEventArgs to compare, or null</param>
		/// <returns>true if the specified object and FailedEventArgs instances are not considered equal;
		/// otherwise, false.
		/// </returns>
		public static bool operator !=(object obj1, PELDEBEXFailedEventArgs obj2)
		{
			return !(obj1 == obj2);
		}

		#endregion
	}
}
