/*
 * Holds an optional long identifier. An object starts unset; SetUniqueId stores a value, marks it
 * set and raises UniqueIdEvent, and Reset clears both. Equality compares identifiers only when
 * both sides have one.
 */
using System;

namespace BelsaNex.ClientUnity.Data.Prerequisite
{
	public class UniqueIdObject
	{
		/// <summary>
		/// GetUniqueIdString returns this placeholder while no identifier is set; with identifier
		/// 42 it returns "42" instead.
		/// </summary>
		public static readonly string UniqueIdTag = "{uid}";
		
		private long uniqueId;
		private bool hasUniqueId;
		public Action UniqueIdEvent;
		
		public UniqueIdObject()
		{
			hasUniqueId = false;
		}
		
		public UniqueIdObject(long uniqueId)
		{
			SetUniqueId(uniqueId);
		}
		
		public void Reset()
		{
			uniqueId = 0;
			hasUniqueId = false;
		}
		
		/// <summary>
		/// UniqueIdEvent fires on every call, even when the value is unchanged.
		/// </summary>
		public void SetUniqueId(long uniqueId)
		{
			this.uniqueId = uniqueId;
			hasUniqueId = true;
			
			if (UniqueIdEvent != null)
			{
				UniqueIdEvent();
			}
		}
		
		public bool HasUniqueId()
		{
			return hasUniqueId;
		}
		
		public long GetUniqueId()
		{
			return uniqueId;
		}
		
		public string GetUniqueIdString()
		{
			if (!hasUniqueId)
			{
				return UniqueIdTag;
			}
			return uniqueId.ToString();
		}
		
		public override bool Equals(object obj)
		{
			if (obj == null)
			{
				return false;
			}
			if ((object)this == obj)
			{
				return true;
			}
			UniqueIdObject other = obj as UniqueIdObject;
			if ((object)other == null)
			{
				return false;
			}
			// An object without an identifier is never equal to another object; only the reference
			// check above can make it equal.
			if (!hasUniqueId || !other.hasUniqueId)
			{
				return false;
			}
			return this.uniqueId == other.uniqueId;
		}

        public static bool operator ==(UniqueIdObject lhs, UniqueIdObject rhs)
        {
            // Two nulls are equal, and a null left side is unequal to any object, so Equals is
            // only called on a non-null instance.
            if ((object)lhs == null)
            {
                return (object)rhs == null;
            }
			return lhs.Equals(rhs);
        }
		
		public static bool operator !=(UniqueIdObject lhs, UniqueIdObject rhs)
		{
			return !(lhs == rhs);
		}
		
		public override int GetHashCode()
		{
			if (hasUniqueId)
			{
				return -1;
			}
			return uniqueId.GetHashCode();
		}
	}
}
