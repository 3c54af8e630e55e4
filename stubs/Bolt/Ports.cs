// Stand-in for Bolt's unit ports (Bolt visual scripting not shipped): control and value ports, their connections and value reads.
using System;
using System.Globalization;
using Ludiq;

namespace Bolt
{
    public abstract class UnitPort
    {
        protected UnitPort(Unit unit, string key)
        {
            this.unit = unit;
            this.key = key;
        }

        public Unit unit { get; private set; }

        public string key { get; private set; }
    }

    // Entry point of a unit: entering it runs the unit's action on the entering flow.
    public sealed class ControlInput : UnitPort
    {
        internal readonly Action<Flow> action;

        internal ControlInput(Unit unit, string key, Action<Flow> action) : base(unit, key)
        {
            this.action = action;
        }
    }

    // Exit of a unit: leads to at most one control input.
    public sealed class ControlOutput : UnitPort
    {
        internal ControlOutput(Unit unit, string key) : base(unit, key)
        {
        }

        public ControlInput connection { get; private set; }

        // Stand-in-only wiring for tests and hosts: replaces any earlier connection of this output.
        public void ConnectToValid(ControlInput input)
        {
            connection = input;
        }
    }

    // Value read by a unit: from its connected output when there is one, otherwise its default.
    public sealed class ValueInput : UnitPort
    {
        private readonly object m_Default;

        internal ValueInput(Unit unit, string key, Type type, object @default) : base(unit, key)
        {
            this.type = type;
            m_Default = @default;
        }

        public Type type { get; private set; }

        public ValueOutput connection { get; internal set; }

        public object GetValue()
        {
            object lValue = connection != null ? connection.GetValue() : m_Default;
            return ConvertTo(lValue, type);
        }

        public T GetValue<T>()
        {
            object lValue = ConvertTo(GetValue(), typeof(T));
            return lValue == null ? default(T) : (T)lValue;
        }

        // Same-type or derived values pass as they are; other numbers and strings are converted.
        private static object ConvertTo(object value, Type type)
        {
            if (value == null || type.IsInstanceOfType(value))
            {
                return value;
            }
            return Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
        }
    }

    // Value produced by a unit's getter each time it is read.
    public sealed class ValueOutput : UnitPort
    {
        private readonly Func<Recursion, object> m_Getter;

        internal ValueOutput(Unit unit, string key, Type type, Func<Recursion, object> getter) : base(unit, key)
        {
            this.type = type;
            m_Getter = getter;
        }

        public Type type { get; private set; }

        // Stand-in-only wiring for tests and hosts: an output may feed many inputs; each input reads one output.
        public void ConnectToValid(ValueInput input)
        {
            input.connection = this;
        }

        // Runs the getter; an output that ends up reading itself raises an error instead of looping.
        public object GetValue()
        {
            return Recursion.Evaluate(this, m_Getter);
        }
    }
}
