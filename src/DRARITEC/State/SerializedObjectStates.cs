/*
 * Plain data types used in saves. SerializedVector3 copies a Vector3's components into fields and
 * back. UniqueId identifies an object by name, guid and flag, with value equality. ObjectState is
 * a string-keyed value bag, FullObjectState pairs it with an id, and GroupState holds int-keyed
 * items under a group id and name.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DRARITEC.State
{

	#region Common Structures
	public struct SerializedVector3
	{
		public SerializedVector3(Vector3 v)
		{
			x = v.x;
			y = v.y;
			z = v.z;
		}
		public float x, y, z;

		public Vector3 ToVector3()
		{
			return new Vector3(x, y, z);
		}
	}

	[Serializable]
	public struct UniqueId {
		public string Name;
		public string Guid;
		public bool Extra;

		public override bool Equals(object obj)
		{
			if (!(obj is UniqueId))
				return false;
			
			return Equals((UniqueId)obj);
		}

		public bool Equals(UniqueId other)
		{
			// All three fields must match, and the strings are compared ordinally.
			return Name == other.Name && Guid == other.Guid && Extra == other.Extra;
		}
		public override int GetHashCode()
		{
			return base.GetHashCode();
		}
		public override string ToString()
		{
			return "Name: " + Name + " Guid: " + Guid + " Extra: " + Extra;
		}

		public static bool operator ==(UniqueId lhs, UniqueId rhs) {
			return lhs.Equals(rhs);
		}

		public static bool operator !=(UniqueId lhs, UniqueId rhs) {
			return !lhs.Equals(rhs);
		}

	}
	#endregion

	#region ObjectState Representation
	public class ObjectState : Dictionary<string, object> {

	}

	public class FullObjectState {
		public UniqueId UniqueId;
		public ObjectState State;
	}
	#endregion

	#region GroupState Representation
	public class GroupState {
		public string GroupId;
		public string GroupName;
		public Dictionary<int, FullObjectState> Items = new Dictionary<int, FullObjectState>();
	}
	#endregion


}
