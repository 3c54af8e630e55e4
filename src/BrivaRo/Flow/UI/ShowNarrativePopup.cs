/*
 * A popup node that pushes a narrative popup with a message and waits for it. base.Await must run
 * before the popup is set up, because it creates the ContinueFlow action the popup calls to resume
 * the graph through Exit.
 */
using Bolt;
using Ludiq;
using ZenveVio.UI;
using Game.UI;

namespace BrivaRo.Flow.UI
{
	[UnitCategory ("Narrative/UI")]
	[UnitOrder (1)]
	[UnitShortTitle ("Show")]
	[UnitTitle ("Narrative Popup")]
	[UnitSurtitle ("Narrative Popup")]
	public class ShowNarrativePopup : ShowUIPanel
	{
		#region Private Members
		#endregion

		#region Public Accessors

		public ShowNarrativePopup ()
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
			// Makes Enter depend on Message, so the text is read when control arrives.
			Relation (Message, Enter);
		}

		protected override void Await (Bolt.Flow flow)
		{
			// Sets up ContinueFlow before it is handed to the popup below.
			base.Await (flow);

			NarrativePopup popup = UIManager.Instance.Push<NarrativePopup> ();

			string message = Message.GetValue<string> ();

			// The graph stays paused until the popup invokes ContinueFlow.
			popup.InitialSetup (message, ContinueFlow);
		}
		#endregion

		#region Private Methods
		#endregion
	}
}
