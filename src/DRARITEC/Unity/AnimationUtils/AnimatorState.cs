/*
 * Tracks one Animator state and runs registered callbacks as its normalized time advances. Each
 * frame the caller assigns AnimatorStateInfo and calls Update. Update fires the timed handlers
 * whose time falls between the previous and current normalized time, splitting that window when a
 * looping state wraps past 1. Enter and Leave run their own handler lists, and Leave resets the
 * stored time to 0. States compare equal by full path hash alone, so one built from runtime
 * AnimatorStateInfo matches one configured from a path string with the same hash.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DRARITEC.Unity.AnimationUtils
{
    public class AnimatorState
    {
        #region Nested classes

        /// <summary>
        /// Pairs a handler with its trigger time; a time of -1 marks a handler that runs on every
        /// update.
        /// </summary>
        private class Entry
        {
            public Entry(Action handler)
            {
                NormalizedTime = -1;
                Handler = handler;
            }

            public Entry(Action handler, float time)
            {
                NormalizedTime = time;
                Handler = handler;
            }

            public Action Handler
            {
                get;
                private set;
            }

            public float NormalizedTime
            {
                get;
                private set;
            }
        }
        #endregion

        private readonly List<Entry> _entries = new List<Entry>();
        private readonly List<Action> _enterHandlers = new List<Action>();
        private readonly List<Action> _leaveHandlers = new List<Action>();

        public AnimatorState(string fullPath, AnimationCurve curve)
        {
            FullPath = fullPath;
            SpeedCurve = curve;
            // Hashes the path the same way Animator does, so equality with states built from
            // AnimatorStateInfo works through this value.
            FullPathHash = Animator.StringToHash(fullPath);
            TagHash = -1;
        }

        public AnimatorState(AnimatorStateInfo stateInfo)
        {
            // States built from runtime info have no known path or curve, so their Speed is always
            // 0.
            FullPath = "[UNKNOWN]";
            SpeedCurve = null;
            TagHash = stateInfo.tagHash;
            FullPathHash = stateInfo.fullPathHash;
        }

        public string FullPath
        {
            get; 
            private set;
        }

        public int FullPathHash
        {
            get; 
            private set;
        }

        public int TagHash
        {
            get;
            set;
        }

        public float LastUpdateTime
        {
            get;
            private set;
        }

        public AnimatorStateInfo AnimatorStateInfo
        {
            get;
            set;
        }


        public AnimationCurve SpeedCurve
        {
            get; 
            private set;
        }

        public float Speed
        {
            get
            {
                // Evaluates the curve at the raw normalized time, which for a looping state keeps
                // growing past 1 with each cycle; without a curve the speed is 0.
                return SpeedCurve != null ? SpeedCurve.Evaluate(AnimatorStateInfo.normalizedTime) : 0f;
            }
       }

        public void AddHandlerEveryTick(Action handler)
        {
            _entries.Add(new Entry(handler));
        }

        public void AddEnterHandler(Action handler)
        {
            _enterHandlers.Add(handler);
        }

        public void AddLeaveHandler(Action handler)
        {
            _leaveHandlers.Add(handler);
        }

        public void AddHandler(float time, Action handler)
        {
            _entries.Add(new Entry(handler, time));
        }

        public bool HasHandler(Action handler)
        {
            return _entries.Exists(e => e.Handler == handler);
        }

        public void RemoveHandler(Action handler)
        {
            _entries.RemoveAll(e => e.Handler == handler);
        }

        public void RemoveEnterHandler(Action handler)
        {
            _enterHandlers.RemoveAll(h => h == handler);
        }

        public void RemoveLeaveHandler(Action handler)
        {
            _leaveHandlers.RemoveAll(h => h == handler);
        }

        public void Enter()
        {
            foreach (var enterHandler in _enterHandlers)
            {
                enterHandler();
            }
        }

        /// <summary>
        /// Reads the AnimatorStateInfo last assigned, so the caller sets it first. The window
        /// starts at the time stored by the previous Update, or at 0 after construction or Leave.
        /// </summary>
        public void Update()
        {
            if (AnimatorStateInfo.loop)
            {
                FireStateEvents(LastUpdateTime, AnimatorStateInfo.normalizedTime);
            }
            else
            {
                FireStateEventsNoLoop(LastUpdateTime, AnimatorStateInfo.normalizedTime);
            }

            LastUpdateTime = AnimatorStateInfo.normalizedTime;
        }

        public void Leave()
        {
            foreach (var leaveHandler in _leaveHandlers)
            {
                leaveHandler();
            }

            LastUpdateTime = 0;
        }

        private void FireStateEvents(float startTime, float endTime)
        {
            // Out-of-order or negative times are only logged; processing continues with them as
            // given.
            if (startTime > endTime || startTime < 0 || endTime < 0)
            {
                Debug.LogError("State: " + FullPath + ", fullPathHash: " + FullPathHash + ". Start time: " + startTime + ", end time: " + endTime);
            }

            if (endTime <= 1f)
            {
                FireStateEventsNoLoop(startTime, endTime);
            }
            else
            {
                // Handles a wrap within one step: start 0.8 and end 1.3 fire the handlers in [0.8,
                // 1) and then those in [0, 0.3).
                if (startTime <= 1f)
                {
                    FireStateEventsNoLoop(startTime, 1f);
                    FireStateEventsNoLoop(0f, endTime - (int)endTime);
                }
                else
                {
                    // Both times lie beyond the first cycle, so the whole cycles of the start are
                    // removed from both and the call repeats. Start 2.4 and end 3.1 become 0.4 and
                    // 1.1, which then split into [0.4, 1) and [0, 0.1).
                    endTime = endTime - (int)startTime;
                    startTime = startTime - (int)startTime;

                    FireStateEvents(startTime, endTime);
                }
            }
        }

        private void FireStateEventsNoLoop(float startTime, float endTime)
        {
            // The count is read once, so handlers added during this loop are not visited in this
            // pass.
            for (int i = 0, c = _entries.Count; i < c; ++i)
            {
                var e = _entries[i];
                // Every-tick entries run on each call whatever the window, so on a wrapped window
                // they run once per part.
                if (e.NormalizedTime < 0)
                {
                    e.Handler();
                }
                else if (startTime <= e.NormalizedTime && e.NormalizedTime < endTime)
                {
                    // The window is half-open, so a handler exactly at endTime fires on the next
                    // update and is not run twice across consecutive windows.
                    e.Handler();
                }
            }
        }

        #region Comparison

        protected bool Equals(AnimatorState other)
        {
            return FullPathHash == other.FullPathHash;
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj))
            {
                return false;
            }
            if (ReferenceEquals(this, obj))
            {
                return true;
            }
            if (obj.GetType() != GetType())
            {
                return false;
            }
            return Equals((AnimatorState)obj);
        }

        public override int GetHashCode()
        {
            return FullPathHash;
        }

        /// <summary>
        /// Goes through static object.Equals, which handles null on either side before calling the
        /// override: two nulls are equal and null never equals a state.
        /// </summary>
        public static bool operator ==(AnimatorState left, AnimatorState right)
        {
            return Equals(left, right);
        }

        public static bool operator !=(AnimatorState left, AnimatorState right)
        {
            return !Equals(left, right);
        }
        #endregion
    }
}
