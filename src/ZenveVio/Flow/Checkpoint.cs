/*
 * Bolt units that keep narrative progress as one float setting per CheckpointGroup on
 * User.Instance, stored under "NarrativeCheckpoint:" + the group ID. Entering a Checkpoint saves
 * its Number and continues through Pass. Checkpoint.InvokeCheckpoint, reached through the Resume
 * unit or the FlowMachine extension, searches the machine's graph, including graphs nested in
 * super units, for that group's checkpoint with the highest Number not above the saved value. It
 * then fires that checkpoint's Resume output in a new flow. SetMinProgress only ever raises the
 * saved value, and Progress reads it. All four units build the same key string, so it must stay
 * identical in each.
 */
using Bolt;
using Ludiq;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace ZenveVio.Flow
{
    internal static class FlowMachineExtensionMethods
    {
        public static IEnumerable<T> GetUnits<T>(this FlowMachine lFlowMachine) where T : Unit
        {
            // Starts from the root graph of the machine's nest and lets the collection overload
            // walk into nested graphs.
            foreach (T lInst in lFlowMachine.nest.graph.elements.GetUnits<T>())
            {
                yield return lInst;
            }
        }

        public static IEnumerable<T> GetUnits<T>(this MergedGraphElementCollection lCollection) where T : Unit
        {
            foreach (IGraphElement lElement in lCollection)
            {
                // A super unit's inner graph is searched recursively, so checkpoints at any
                // nesting depth are found.
                SuperUnit lSu = lElement as SuperUnit;
                if (lSu != null)
                {
                    // Search nested graphs as well.
                    foreach (T lInst in lSu.nest.graph.elements.GetUnits<T>())
                    {
                        yield return lInst;
                    }
                    // Skips the type test, so a SuperUnit is never yielded itself, even when T
                    // would match it.
                    continue;
                }

                T lElementMatch = lElement as T;
                if (lElementMatch != null)
                {
                    yield return lElementMatch;
                }
            }
        }
    }

    internal static class CheckpointExtensionMethods
    {
        public static void InvokeCheckpoint(this FlowMachine lFlowMachine, CheckpointGroup lGroup)
        {
            Checkpoint.InvokeCheckpoint(lFlowMachine, lGroup);
        }
    }

    [UnitCategory("ZenveVio/Flow")]
    [UnitOrder( 0 )]
    [UnitTitle( "Checkpoint" )]
    [UnitSubtitle( "Event" )]
    [UnitShortTitle( "Checkpoint" )]
    public sealed class Checkpoint : Unit
    {
        /// <summary>
        /// A null machine, a null group or an empty group ID each logs an error and returns without
        /// resuming anything.
        /// </summary>
        public static void InvokeCheckpoint(FlowMachine lFlowGraph, CheckpointGroup lGroup)
        {
            if(lFlowGraph == null)
            {
                Debug.LogError("Checkpoint: Cannot invoke checkpoint as flow machine is null.");
                return;
            }

            if (lGroup == null)
            {
                Debug.LogError("Checkpoint: Cannot invoke checkpoint for null group name.");
                return;
            }

            if (String.IsNullOrEmpty(lGroup.ID))
            {
                Debug.LogError("Checkpoint: Cannot invoke checkpoint for group with invalid id.");
                return;
            }

            float progressSetting;
            User.Instance.GetSetting("NarrativeCheckpoint:" + lGroup.ID, out progressSetting);

            Checkpoint startingCheck = null;
            // Starts below every real number, so the first eligible checkpoint always becomes the
            // candidate.
            float startingNumber = float.MinValue;

            foreach (Checkpoint check in lFlowGraph.GetUnits<Checkpoint>())
            {

                CheckpointGroup group = (CheckpointGroup)check.Group.GetValue();

                // Groups are compared as objects, so two assets with the same ID still count as
                // different groups.
                if (lGroup != group)
                {
                    continue;
                }

                float number = (float)check.Number.GetValue();

                // Looking for the highest checkpoint we can resume from.
                if (number > progressSetting)
                {
                    continue;
                }

                // The strict comparison means that, among equal numbers, the first checkpoint
                // found in enumeration order is kept.
                if(startingNumber < number)
                {
                    startingCheck = check;
                    startingNumber = number;
                }

            }

            // No candidate exists when the graph has no checkpoint for this group or every one of
            // them is above the saved value.
            if(startingCheck == null)
            {
                Debug.LogError(String.Format("Checkpoint: Could not find starting checkpoint for group: {0}, at number: {1}.", lGroup, progressSetting ) );
                return;
            }

            startingCheck.InvokeResume();
        }

        [DoNotSerialize]
        [PortLabelHidden]
        public ControlInput Enter { get; private set; }

        [DoNotSerialize]
        [PortLabel( "Resume" )]
        public ControlOutput Resume { get; private set; }

        [DoNotSerialize]
        [PortLabel( "Pass" )]
        public ControlOutput Pass { get; private set; }

        [DoNotSerialize]
        [PortLabel( "Group" )]
        public ValueInput Group { get; private set; }

        [DoNotSerialize]
        [PortLabel( "Number" )]
        public ValueInput Number { get; private set; }

        protected override void Definition()
        {
            // Marks the unit as a place where a flow can begin, as InvokeResume does when it
            // starts a flow at Resume without Enter.
            isControlRoot = true;
            Enter = ControlInput( "Enter", Operation );

            Resume = ControlOutput( "Resume" );

            Pass = ControlOutput( "Pass" );

            // Enter leads only to Pass. Resume is reached only through InvokeResume.
            Relation( Enter, Pass );

            Group = ValueInput<CheckpointGroup>("Group", default(CheckpointGroup));
            Relation(Group, Enter );
            Relation(Group, Resume );

            Number = ValueInput<float>("Number", default(float));
            Relation(Number, Enter);

        }

        /// <summary>
        /// Unlike the static InvokeCheckpoint, a null group or an empty ID throws ArgumentException
        /// here instead of logging. The save below overwrites progress even when the new Number is
        /// lower.
        /// </summary>
        private void Operation( Bolt.Flow lFlow )
        {
            CheckpointGroup group = (CheckpointGroup)Group.GetValue();

            if ( group == null )
            {
                throw new ArgumentException();
            }

            if (String.IsNullOrEmpty(group.ID))
            {
                throw new ArgumentException();
            }

            User.Instance.SetSetting("NarrativeCheckpoint:" + group.ID, (float)Number.GetValue() );

            lFlow.Invoke( Pass );
        }

        private void InvokeResume()
        {
            // A new flow runs Resume's downstream graph, and the using block disposes of it
            // afterwards.
            using (Bolt.Flow flow = Bolt.Flow.New())
            {
                flow.Invoke(this.Resume);
            }
        }
    }

    [CreateAssetMenu(fileName = "Group", menuName = "Flow/Checkpoint Group")]
    public class CheckpointGroup : ScriptableObject
    {
        /// <summary>
        /// Set in the inspector. A new asset keeps a null ID, so every unit rejects it until an ID
        /// is entered.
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
    /// Resumes from the matching on or before checkpoint value.
    /// </summary>
    [UnitCategory("ZenveVio/Flow")]
    [UnitOrder( 1 )]
    [UnitTitle("Resume From Checkpoint")]
    [UnitSurtitle("Checkpoint")]
    [UnitShortTitle("Resume")]
    public sealed class Resume : Unit
    {
        [DoNotSerialize]
        [PortLabelHidden]
        public ControlInput Enter { get; private set; }

        [DoNotSerialize]
        [PortLabel("Group")]
        public ValueInput Group { get; private set; }

        [DoNotSerialize]
        [PortLabel("Flow")]
        public ValueInput Flow { get; private set; }

        protected override void Definition()
        {

            // The unit has no control output, so after Enter, execution continues only from the
            // checkpoint it resumes.
            Enter = ControlInput("Enter", Operation);
            
            Group = ValueInput<CheckpointGroup>("Group", default(CheckpointGroup));
            Relation(Group, Enter);

            Flow = ValueInput<FlowMachine>("Flow", default(FlowMachine));
            Relation(Flow, Enter);

        }

        private void Operation(Bolt.Flow lFlow)
        {
            // Flow is cast with as, so a value that is not a FlowMachine becomes null and
            // InvokeCheckpoint logs an error instead of throwing. Group uses a direct cast.
            Checkpoint.InvokeCheckpoint(this.Flow.GetValue() as FlowMachine, (CheckpointGroup)Group.GetValue());
        }

    }

    /// <summary>
    /// Saves progression through the game for a given checkpoint group.
    /// </summary>
    [UnitCategory("ZenveVio/Flow")]
    [UnitOrder( 3 )]
    [UnitTitle( "Set Min Progress" )]
    [UnitSurtitle( "Set" )]
    [UnitShortTitle( "Min Progress" )]
    public class SetMinProgress : Unit
    {
        [DoNotSerialize]
        [PortLabelHidden]
        public ControlInput In { get; private set; }

        [DoNotSerialize]
        [PortLabel( "Resume" )]
        public ControlOutput Out { get; private set; }

        [DoNotSerialize]
        [PortLabel("Group")]
        public ValueInput Group { get; private set; }

        [DoNotSerialize]
        [PortLabel("Number")]
        public ValueInput Number { get; private set; }

        protected override void Definition()
        {
            In = ControlInput("In", Operation );

            Out = ControlOutput("Out");

            Relation( In, Out );

            Group = ValueInput<CheckpointGroup>("Group", default(CheckpointGroup));
            Relation(Group, In );

            Number = ValueInput<float>("Number", default(float));
            Relation(Number, In );

        }

        private void Operation( Bolt.Flow lFlow )
        {
            CheckpointGroup group = (CheckpointGroup)Group.GetValue();

            if (group == null)
            {
                throw new ArgumentException();
            }

            if (String.IsNullOrEmpty(group.ID))
            {
                throw new ArgumentException();
            }

            float number = (float)Number.GetValue();

            float progressSetting;
            User.Instance.GetSetting("NarrativeCheckpoint:" + group.ID, out progressSetting);

            // Keeps the larger of the two values. With saved progress 4, Number 2 leaves 4 stored,
            // while Number 6 stores 6.
            float progression = Mathf.Max(number, progressSetting);

            // Writes only when progress actually rises.
            if (progression > progressSetting)
            {
                User.Instance.SetSetting("NarrativeCheckpoint:" + group.ID, progression);
            }
            lFlow.Invoke(Out);
        }

    }

    /// <summary>
    /// Retrieves progress through the game for the named checkpoints.
    /// </summary>
    [UnitCategory("ZenveVio/Flow")]
    [UnitOrder( 2 )]
    [UnitTitle("Checkpoint Progress")]
    [UnitSurtitle("Checkpoint")]
    [UnitShortTitle("Progress")]
    public class Progress : Unit
    {
        [DoNotSerialize]
        [PortLabel("Group")]
        public ValueInput Group { get; private set; }

        [DoNotSerialize]
        [PortLabel("Number")]
        public ValueOutput Number { get; private set; }

        protected override void Definition()
        {
            Group = ValueInput<CheckpointGroup>("Group", default(CheckpointGroup));
            Number = ValueOutput<float>("Number", Get);

            Relation(Group, Number);

        }

        /// <summary>
        /// Runs whenever Number is read. A null group or an empty ID throws ArgumentException.
        /// </summary>
        private float Get( Recursion lRecursion )
        {
            CheckpointGroup group = (CheckpointGroup)Group.GetValue();

            if (group == null)
            {
                throw new ArgumentException();
            }

            if (String.IsNullOrEmpty(group.ID))
            {
                throw new ArgumentException();
            }

            float number;
            User.Instance.GetSetting("NarrativeCheckpoint:" + group.ID, out number);
            return number;

        }

    }
}
