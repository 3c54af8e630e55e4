/*
 * Bolt units that keep persistent booleans on User.Instance under "BoltFlowKey:" + the ID of a Key
 * asset. SetKey writes its Value and continues through Out, while GetKey returns the stored value.
 * Both units throw ArgumentException for a null key or an empty ID. A Key is identified only by
 * its serialized ID, so two assets with the same ID share one stored value.
 */
using Bolt;
using Ludiq;
using System;
using UnityEngine;

namespace ZenveVio.Flow
{
    /// <summary>
    /// Retrieves boolean value for the named key.
    /// </summary>
    [UnitCategory("ZenveVio/Key")]
    [UnitOrder(5)]
    [UnitTitle("Get Flow Key")]
    [UnitSubtitle("Persistent")]
    [UnitShortTitle("Get Key")]
    public class GetKey : Unit
    {
        [DoNotSerialize]
        [PortLabel("Key")]
        public ValueInput Key { get; private set; }

        [DoNotSerialize]
        [PortLabel("Value")]
        public ValueOutput Value { get; private set; }

        protected override void Definition()
        {
            Key = ValueInput<Key>("Key", default(Key));
            Value = ValueOutput<bool>("Value", Get);

            Relation(Key, Value);

        }

        /// <summary>
        /// Runs whenever Value is read, using the Key input connected at that time.
        /// </summary>
        private bool Get(Recursion lRecursion)
        {
            Key key = (Key)Key.GetValue();

            if (key == null)
            {
                throw new ArgumentException();
            }

            if (String.IsNullOrEmpty(key.ID))
            {
                throw new ArgumentException();
            }

            bool value;
            // The value is used only when GetSetting reports success. Otherwise the result is
            // false, so a key that was never set reads as false.
            if ( User.Instance.GetSetting( "BoltFlowKey:" + key.ID, out value ) )
            {
                return value;
            }
            return false;

        }

    }

    /// <summary>
    /// A key is used to store boolean values against.
    /// </summary>
    [CreateAssetMenu(fileName = "Key", menuName = "Flow/Key")]
    public class Key : ScriptableObject
    {
        /// <summary>
        /// Set in the inspector. It stays null on a new asset, which both units reject.
        /// </summary>
        [SerializeField]
        private String m_ID = null;

        public String ID
        {
            get
            {
                return m_ID;
            }
        }

    }

    /// <summary>
    /// Save a boolean value to the named key.
    /// </summary>
    [UnitCategory("ZenveVio/Key")]
    [UnitOrder(4)]
    [UnitTitle("Set Flow Key")]
    [UnitSubtitle("Persistent")]
    [UnitShortTitle("Set Key")]
    public class SetKey : Unit
    {
        [DoNotSerialize]
        [PortLabelHidden]
        public ControlInput In { get; private set; }

        [DoNotSerialize]
        [PortLabelHidden]
        public ControlOutput Out { get; private set; }

        [DoNotSerialize]
        [PortLabel("Key")]
        public ValueInput Key { get; private set; }

        [DoNotSerialize]
        [PortLabel("Value")]
        public ValueInput Value { get; private set; }

        protected override void Definition()
        {
            In = ControlInput("In", Operation);

            Out = ControlOutput("Out");

            Relation(In, Out);

            Key = ValueInput<Key>("Key", default(Key));
            Relation(Key, In);

            // Defaults to true, so a SetKey whose Value is left unconnected sets the key on.
            Value = ValueInput<bool>("Value", true);
            Relation(Value, In);

        }

        private void Operation(Bolt.Flow lFlow)
        {
            Key key = (Key)Key.GetValue();

            if (key == null)
            {
                throw new ArgumentException();
            }

            if (String.IsNullOrEmpty(key.ID))
            {
                throw new ArgumentException();
            }

            // Writes the value under the same key string GetKey reads, so a later GetKey for this
            // Key returns it.
            User.Instance.SetSetting("BoltFlowKey:" + key.ID, (bool)Value.GetValue());

            lFlow.Invoke(Out);
       }

    }
}
