/*
 * The shared base for flow nodes that show a UI panel and wait for it. Enter calls Await, which
 * creates a fresh flow and stores an action that fires Exit on it. Subclasses call base.Await
 * first, then give ContinueFlow to their popup, so the graph resumes only when that action is
 * invoked.
 */
using Bolt;
using Ludiq;
using System;

namespace BrivaRo.Flow.UI
{
	public abstract class ShowUIPanel : Unit
	{
		#region Private Members

		/// <summary>
		/// Replaced on every entry, so only the latest shown panel can resume this node.
		/// </summary>
		Action m_ContinueFlow;
		#endregion

		#region Public Accessors

		protected ShowUIPanel ()
		{
		}

		// Control Inputs
		[PortLabelHidden]
		[DoNotSerialize]
		public ControlInput Enter { get; private set; }

		// Control Outputs
		[PortLabel ("Continue")]
		[DoNotSerialize]
		public ControlOutput Exit { get; private set; }
		#endregion

		#region Public Methods

		/// <summary>
		/// Null until Await has run.
		/// </summary>
		protected Action ContinueFlow
		{
			get
			{ return m_ContinueFlow; }
		}
		#endregion

		#region Unit Implementation

		protected override void Definition ()
		{
			Enter = ControlInput ("Enter", Await);
			Exit = ControlOutput ("Exit");

			Relation (Enter, Exit);
		}

		/// <summary>
		/// The entering flow is not continued here. Exit fires only through the stored action.
		/// </summary>
		protected virtual void Await (Bolt.Flow flow)
		{
			// A fresh flow is needed because the entering flow ends when this method returns.
			Bolt.Flow newFlow = Bolt.Flow.New ();
			m_ContinueFlow = () => { newFlow.Invoke (Exit); };
		}
		#endregion

		#region Private Methods
		#endregion
	}
}
