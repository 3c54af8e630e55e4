/*
 * A popup node that pushes a text alert popup with a message and waits for it to be dismissed. The
 * base class's Await creates the ContinueFlow action, which the popup calls to fire Exit on a
 * fresh flow.
 */
using Bolt;
using ZenveVio.UI;
using Game.UI;
using Ludiq;

namespace BrivaRo.Flow.UI
{
	[UnitCategory ("Narrative/UI")]
	[UnitOrder (1)]
	[UnitShortTitle ("Show")]
	[UnitTitle ("Text Alert Popup")]
	[UnitSurtitle ("Text Alert Popup")]
	public class ShowTextAlertPopup : ShowUIPanel
	{
		#region Private Members
		#endregion

		#region Public Accessors

		public ShowTextAlertPopup ()
		{
		}

		[PortLabel ("Message")]
		[DoNotSerialize]
		public ValueInput Message { get; private set; }
		#endregion

		#region Public Methods
		#endregion

		#region Unit Implementation

		protected override void Definition ()
		{
			base.Definition ();

			Message = ValueInput<string> ("Message", string.Empty);
			// Marks Message as read by Enter, so it is pulled on entry.
			Relation (Message, Enter);
		}

		protected override void Await (Bolt.Flow flow)
		{
			// Must come before InitialSetup, because it assigns ContinueFlow.
			base.Await (flow);

			TextAlertPopup popup = UIManager.Instance.Push<TextAlertPopup> ();

			string message = Message.GetValue<string> ();

			// The graph waits here until the popup calls ContinueFlow.
			popup.InitialSetup (message, ContinueFlow);
		}
		#endregion

		#region Private Methods
		#endregion
	}
}
