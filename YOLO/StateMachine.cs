/*
 * Runs one state at a time from a set of states keyed by type. The first state added becomes the
 * default, and Enter switches to it. Each change exits the current state, disables it if it is a
 * MonoBehaviour, enables the new one and then enters it. OnUpdate and OnFixedUpdate forward to the
 * current state, so Enter must run before them. Because the machine itself implements IState, it
 * can be nested as a state inside another machine.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace YOLO
{
    /// <summary>
    /// To use this, define a base interface for all your states, then use that as your type parameter to the StateMachine.
    /// E.g:
    /// StateMachine&lt;MyBaseState&gt;
    /// </summary>
    public class StateMachine<TBase> : IStateMachineHandler<TBase>, IState where TBase : IState
    {
        /// <summary>
        /// Set only by the first add, so removing that state later leaves Enter pointing at a type
        /// that is no longer registered.
        /// </summary>
        private Type defaultStateType;
        private TBase currentState;
        private readonly Dictionary<Type, TBase> states = new Dictionary<Type, TBase>();
        private bool debug;

		public TBase CurrentState => currentState;

        public StateMachine(bool debug = false)
        {
            this.debug = debug;
        }

        public void SetDebug(bool debug)
        {
            this.debug = debug;
        }

        // Adds a specific state implemented as a Monobehaviour.
        public StateMachine<TBase> AddState<T>(T state) where T : TBase
        {
            // Keys by the compile-time type T, which can differ from the runtime type of state if
            // a base type is given.
            Type type = typeof(T);
            AddStateAndSetDefaultIfNeeded(type, state);
            return this;
        }

        // Adds all states in children gameObject implemented as a Monobehaviours.
        public StateMachine<TBase> AddMonoBehaviourStatesInChildren(GameObject gameObject)
        {
            TBase[] states = gameObject.GetComponentsInChildren<TBase>();
            foreach (TBase state in states)
            {
                MonoBehaviour monobehaviour = state as MonoBehaviour;
                // States start disabled so their own Unity callbacks stay idle until
                // SetCurrentState enables the chosen one.
                monobehaviour.enabled = false;
                AddStateAndSetDefaultIfNeeded(state.GetType(), state);
            }
            return this;
        }

        private void AddStateAndSetDefaultIfNeeded<T>(Type type, T state) where T : TBase
        {
            // Dictionary.Add throws on a duplicate type, so each state type can be added only
            // once.
            states.Add(type, state);
            // Set it as the default state if it's the first
            if (states.Count == 1)
            {
                defaultStateType = type;
            }
        }

        public void RemoveState<T>() where T : TBase
        {
            Type type = typeof(T);
            // Does nothing if the type is absent, and does not change currentState or the default.
            states.Remove(type);
        }

        public IEnumerable<Type> GetStateTypes()
        {
            return states.Keys;
        }

        public void ChangeStateTo<T>() where T : TBase
        {
            Type type = typeof(T);
            ChangeStateTo(type);
        }

        public void ChangeStateTo(Type type)
        {
            // The indexer throws KeyNotFoundException for a type that was never added.
            SetCurrentState(states[type]);
        }

        public bool CurrentStateEquals<T>()  where T : TBase
        {
            // Matches only the exact runtime type, not subclasses, and needs a current state to
            // exist.
            return typeof(T).Equals(currentState.GetType());
        }

        public void Enter()
        {
            // Changes to the first state added, which throws if no state was ever added.
            ChangeStateTo(defaultStateType);
        }

        public void OnUpdate()
        {
            // Throws if called before Enter or after Exit, since currentState is then unset.
            currentState.OnUpdate();
        }

        public void OnFixedUpdate()
        {
            currentState.OnFixedUpdate();
        }

        public void Exit()
        {
            currentState?.Exit();
            currentState = default;
        }

        private void SetCurrentState(TBase state)
        {
            // Changing to the state that is already current still runs its Exit, then Enter again.
            currentState?.Exit();
            if (currentState is MonoBehaviour)
            {
                (currentState as MonoBehaviour).enabled = false;
            }

            currentState = state;
            if (currentState is MonoBehaviour)
            {
                (currentState as MonoBehaviour).enabled = true;
            }

            // Enter runs only after the new state is enabled, so it sees itself as active.
            currentState.Enter();
        }
    }
}
