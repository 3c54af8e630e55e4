/*
 * A popup node that pushes a coming-soon popup showing a message and waits for it. It relies on
 * the base class: base.Await builds the continuation first, then the popup receives it and invokes
 * it to resume the graph through Exit.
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
	[UnitTitle ("Coming Soon Popup")]
	[UnitSurtitle ("Coming Soon Popup")]
	public class ShowComingSoonPopup : ShowUIPanel
	{
		#region Private Members
		#endregion

		#region Public Accessors

		public ShowComingSoonPopup ()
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
			// The message is pulled when control enters, so it is wired as a dependency of Enter.
			Relation (Message, Enter);
		}

		protected override void Await (Bolt.Flow flow)
		{
			// This must run first, because ContinueFlow is null until the base class sets it.
			base.Await (flow);

			ComingSoonPopup popup = UIManager.Instance.Push<ComingSoonPopup> ();

			string message = Message.GetValue<string> ();

			// The popup owns the continuation, and the graph resumes only when the popup calls it.
			popup.InitialSetup (message, ContinueFlow);
		}
		#endregion

		#region Private Methods
		#endregion
	}
}
