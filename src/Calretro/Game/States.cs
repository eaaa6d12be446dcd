/*
 * Runs one iterator-based state at a time and advances it once per Update. A state is a method
 * returning IEnumerator<bool>; it keeps running while each step yields true and ends when it
 * finishes or yields false. SetState starts a state at once when none is running. Otherwise it
 * queues the state to replace the current one when that one ends, and the last call before then
 * wins.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


namespace Calretro.Game
{
    public class States
    {
        public delegate IEnumerator<bool> StateMethod();

        private IEnumerator<bool> enumState;
        private StateMethod newState;

        private StateMethod currentState;



        public States(StateMethod method)
        {
            SetState(method);
        }

        public void SetState(StateMethod newState)
        {
            this.newState = newState;

            if (enumState == null)
            {
                // Calling the method only creates the iterator; its body first runs on the next
                // Update.
                enumState = newState();
                currentState = newState;
                this.newState = null;
            }
        }
        public void Update()
        {
            if (enumState != null)
            {
                if (!enumState.MoveNext() || !enumState.Current)
                {
                    // With nothing queued the machine goes idle, and the next SetState starts a
                    // state straight away.
                    enumState = (newState != null) ? newState() : null;
                    currentState = newState;
                    newState = null;
                }
            }
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }

            // The cast to object below compares references and bypasses the overloaded operators.
            States s = obj as States;
            if ((System.Object)s == null)
            {
                return false;
            }

            return (currentState == s.currentState);
        }

        public bool Equals(States s)
        {
            if ((object)s == null)
            {
                return false;
            }

            return (currentState == s.currentState);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
        /// <summary>
        /// Lets callers write states == StIsUP to test which state is running; a null on either
        /// side gives false.
        /// </summary>
        public static bool operator ==(States s, StateMethod m)
        {
            if (((object)m == null) || ((object)s == null))
            {
                return false;
            }

            return s.currentState == m;
        }

        public static bool operator !=(States s, StateMethod m)
        {
            if (((object)s == null) || ((object)m == null))
            {
                return true;
            }

            return s.currentState != m;
        }
        /// <summary>
        /// True whenever the reference is non-null, whatever state it is in.
        /// </summary>
        public static implicit operator bool(States s)
        {
            return !object.ReferenceEquals(null, s);
        }
    }
}
