/*
 * Defines saved scene data. The base holds a format number and group states; SceneState adds a
 * scroll position and object states. Each Pop method removes and returns the first group matching
 * the id or name, or returns null, so a group can be claimed only once.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace DRARITEC.State
{
	#region SceneState

	public class SceneState : SceneStateBase {
		public SerializedVector3 ScrollPosition;
		public List<FullObjectState> ObjectStates = new List<FullObjectState>();

		public SceneState(int format) : base(format) {
		}
	}

	public class SceneStateBase {
		public int Format;
		public List<GroupState> GroupStates = new List<GroupState>();

		public SceneStateBase(int format) {
			Format = format;
		}

		public GroupState PopGroupById(string groupId) {
			GroupState groupState = GroupStates.FirstOrDefault(g => g.GroupId == groupId);
			if (groupState != null) {
				GroupStates.Remove(groupState);
			}
			return groupState;
		}

		public GroupState PopGroupByName(string name) {
			GroupState groupState = GroupStates.FirstOrDefault(g => g.GroupName == name);
			if (groupState != null) {
				GroupStates.Remove(groupState);
			}
			return groupState;
		}
	}
	#endregion
}
