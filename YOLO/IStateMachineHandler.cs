using System;
using System.Collections.Generic;

namespace YOLO
{
    /// <summary>
    /// Interface for exposing the basic stuff our state machine should be doing.
    /// Most of the time we don't need access to all of this, so just use the subset of functionality needed.
    /// </summary>
    public interface IStateMachineHandler<TBase>
    {
        /// <summary>
        /// Implemented by StateMachine, where CurrentState is default before Enter and
        /// ChangeStateTo throws for a type never added.
        /// </summary>
        TBase CurrentState { get; }
        void ChangeStateTo<T>() where T : TBase;
        void ChangeStateTo(Type type);
        bool CurrentStateEquals<T>() where T : TBase;
        IEnumerable<Type> GetStateTypes();
    }
}
