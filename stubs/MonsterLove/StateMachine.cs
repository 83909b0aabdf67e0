// Stand-in for MonsterLove's StateMachine: a machine over an enum that calls the component's
// <State>_Exit, <State>_Enter and, each frame after Update, <State>_Update methods by reflection.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace MonsterLove.StateMachine
{
    public class StateMachine<T> where T : struct, IConvertible, IComparable
    {
        readonly MonoBehaviour component;
        readonly Dictionary<T, Action[]> methods = new Dictionary<T, Action[]>();
        bool hasState;

        public T State { get; private set; }

        StateMachine(MonoBehaviour component)
        {
            this.component = component;
            foreach (T state in Enum.GetValues(typeof(T)))
            {
                // Only the _Enter, _Update and _Exit methods are looked up here, unlike
                // MonsterLove, which also calls a state's _FixedUpdate and _LateUpdate methods.
                methods[state] = new[] { Find(state + "_Enter"), Find(state + "_Update"), Find(state + "_Exit") };
            }
        }

        public static StateMachine<T> Initialize(MonoBehaviour component)
        {
            var machine = new StateMachine<T>(component);
            StateMachineDriver.Add(machine.Tick);
            return machine;
        }

        // Leaves the current state (its _Exit) and enters the new one (its _Enter), even when they
        // are the same state.
        public void ChangeState(T newState)
        {
            if (hasState && methods[State][2] != null) methods[State][2]();
            State = newState;
            hasState = true;
            if (methods[newState][0] != null) methods[newState][0]();
        }

        Action Find(string name)
        {
            for (var t = component.GetType(); t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                var m = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                // Only methods that return void are bound, so an _Enter or _Exit written as an
                // IEnumerator is never run by this stub, unlike MonsterLove, which runs it as a
                // coroutine.
                if (m != null && m.ReturnType == typeof(void)) return (Action)Delegate.CreateDelegate(typeof(Action), component, m);
            }
            return null;
        }

        // One frame of the machine; false once the component is destroyed.
        bool Tick()
        {
            if (component == null) return false;
            var update = hasState ? methods[State][1] : null;
            if (update != null && component.isActiveAndEnabled && component.m_started) update();
            return true;
        }
    }

    static class StateMachineDriver
    {
        static readonly List<Func<bool>> machines = new List<Func<bool>>();

        static StateMachineDriver()
        {
            Engine.AfterUpdate += Run;
            Engine.OnReset += machines.Clear;
        }

        internal static void Add(Func<bool> tick) { machines.Add(tick); }

        static void Run()
        {
            foreach (var tick in machines.ToArray())
            {
                try
                {
                    if (!tick()) machines.Remove(tick);
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }
        }
    }
}
