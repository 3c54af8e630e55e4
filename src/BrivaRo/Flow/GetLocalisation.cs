/*
 * A visual-scripting value node that turns a localisation ID chosen from an enum into display
 * text. It has no control ports. Text is computed only when a connected node pulls it, so the
 * lookup always uses the ID's current value.
 */
using Bolt;
using ZenveVio;
using Ludiq;

namespace BrivaRo.Flow
{
	[UnitCategory ("Narrative/UI")]
	[UnitOrder (0)]
	[UnitShortTitle ("Localisation")]
	[UnitSubtitle ("Get")]
	[UnitTitle ("Get Localisation")]

	public class GetLocalisation : Unit
	{
		#region Private Members
		#endregion

		#region Public Accessors
		public GetLocalisation ()
		{
		}

		// Value Inputs
		[PortLabel ("ID")]
		[DoNotSerialize]
		public ValueInput ID { get; private set; }

		// Value Outputs
		[PortLabel ("Text")]
		[DoNotSerialize]
		public ValueOutput Text { get; private set; }
		#endregion

		#region Public Methods
		#endregion

		#region Unit Implementation 

		protected override void Definition ()
		{
			// Assign values to ports
			ID = ValueInput<LocalisationEnum> ("ID", LocalisationEnum._Platform);
			// Text is lazy: Get runs each time the output is read, not once at definition time.
			Text = ValueOutput<string> ("Text", Get);

			// Assign relations between ports
			Relation (ID, Text);
		}
		#endregion

		#region Private Methods
		private string Get (Recursion lRecursion)
		{
			// The enum member's name, produced by ToString, is the key handed to the localisation
			// manager.
			return LocalisationManager.Instance.GetLocalisation (ID.GetValue ().ToString ());
		}
		#endregion
	}
}
