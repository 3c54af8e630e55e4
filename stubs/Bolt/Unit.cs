// Stand-in for Bolt's Unit (Bolt visual scripting not shipped): a flow-graph node that declares its ports in Definition.
using System;
using System.Collections.Generic;
using Ludiq;

namespace Bolt
{
    public abstract class Unit : IGraphElement
    {
        // Pairs recorded by Relation: which port of this unit depends on which.
        private readonly List<KeyValuePair<UnitPort, UnitPort>> m_Relations = new List<KeyValuePair<UnitPort, UnitPort>>();

        // A control root may start a flow without an incoming control connection.
        public bool isControlRoot { get; protected set; }

        protected abstract void Definition();

        // Creates the unit's ports afresh; a graph does this when the unit is added to it.
        public void Define()
        {
            m_Relations.Clear();
            isControlRoot = false;
            Definition();
        }

        protected ControlInput ControlInput(string key, Action<Flow> action)
        {
            return new ControlInput(this, key, action);
        }

        protected ControlOutput ControlOutput(string key)
        {
            return new ControlOutput(this, key);
        }

        protected ValueInput ValueInput<T>(string key, T @default)
        {
            return new ValueInput(this, key, typeof(T), @default);
        }

        protected ValueOutput ValueOutput<T>(string key, Func<Recursion, T> getter)
        {
            return new ValueOutput(this, key, typeof(T), lRecursion => getter(lRecursion));
        }

        protected void Relation(UnitPort source, UnitPort destination)
        {
            m_Relations.Add(new KeyValuePair<UnitPort, UnitPort>(source, destination));
        }
    }
}
