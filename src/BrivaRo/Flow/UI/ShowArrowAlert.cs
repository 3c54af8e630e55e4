/*
 * A flow node that spawns an arrow alert under the UI's top panel at a given local position,
 * continues at once, and exposes the spawned object as an output. The object is stored in a field
 * when Enter runs and read back whenever the output is pulled. Connected nodes therefore see the
 * most recent spawn from this node instance.
 */
using Bolt;
using ZenveVio.UI;
using Ludiq;
using UnityEngine;

namespace BrivaRo.Flow.UI
{
	[UnitCategory ("Narrative/UI")]
	[UnitOrder (1)]
	[UnitShortTitle ("Show")]
	[UnitTitle ("Arrow Alert")]
	[UnitSurtitle ("Arrow Alert")]
	public class ShowArrowAlert : Unit
	{
		#region Private Members

		/// <summary>
		/// Null until Enter has run at least once, and overwritten by each later run without the
		/// previous object being destroyed.
		/// </summary>
		private GameObject m_ArrowAlertObject;
		#endregion

		#region Public Accessors

		public ShowArrowAlert ()
		{
		}

		// Control Inputs
		[PortLabelHidden]
		[DoNotSerialize]
		public ControlInput Enter { get; private set; }

		// Control Outputs
		[PortLabelHidden]
		[DoNotSerialize]
		public ControlOutput Exit { get; private set; }

		// Value Inputs
		[PortLabel ("Position")]
		[DoNotSerialize]
		public ValueInput Position { get; private set; }

		// Value Output
		[PortLabel ("Arrow Alert Object")]
		[DoNotSerialize]
		public ValueOutput ArrowAlertObject { get; private set; }
		#endregion

		#region Public Methods
		#endregion

		#region Unit Implementation 

		protected override void Definition ()
		{
			Enter = ControlInput ("Enter", Continue);
			Exit = ControlOutput ("Exit");

			Relation (Enter, Exit);

			// Assign values to ports
			Position = ValueInput<Vector2> ("Position", Vector2.zero);

			// Assign relations between ports
			Relation (Position, Enter);

			// Assign a port to output from this unit
			ArrowAlertObject = ValueOutput<GameObject> ("ArrowAlertObject", Get);
		}
		#endregion

		#region Private Methods

		private void Continue (Bolt.Flow flow)
		{
			// The prefab is loaded by the resource name "ArrowAlert" and is parented to the top
			// panel so that its position is local to it.
			m_ArrowAlertObject = GameObject.Instantiate (Resources.Load<GameObject> ("ArrowAlert"), UIManager.Instance.TopPanel.transform);
			Vector3 position = (Vector3)Position.GetValue<Vector2> ();

			// A local position, so (0,0) places the arrow at the top panel's pivot.
			m_ArrowAlertObject.transform.localPosition = position;

			flow.Invoke (Exit);
		}

		/// <summary>
		/// Returns the stored object rather than creating a new one, so reading this before Enter
		/// gives null.
		/// </summary>
		private GameObject Get (Recursion lRecursion)
		{
			return m_ArrowAlertObject;
		}
		#endregion
	}
}
