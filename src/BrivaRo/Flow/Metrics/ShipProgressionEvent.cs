/*
 * A Bolt unit that, on Enter, reads its Step string and sends one metrics event with that step as
 * its only parameter. It then continues to Exit. A null or empty step logs an error and sends
 * nothing, but Exit still fires because it is invoked after both branches.
 */
using System.Collections.Generic;
using UnityEngine;
using Bolt;
using Ludiq;

namespace BrivaRo.Flow.Metrics
{
    [UnitCategory( "Narrative/Metrics" ), UnitOrder( 1 ), UnitTitle( "Ship Progression Metric" ), UnitSurtitle( "Ship Progression" ), UnitShortTitle( "Metric" )]
    public class ShipProgressionEvent : Unit
    {
        [DoNotSerialize, PortLabelHidden]
        public ControlInput Enter { get; private set; }

        [DoNotSerialize, PortLabelHidden]
        public ControlOutput Exit { get; private set; }

        [DoNotSerialize, PortLabel( "Step" )]
        public ValueInput Step { get; private set; }

        protected override void Definition()
        {
            Enter = ControlInput("Enter", LogEvent );

            Exit = ControlOutput("Exit");

            Relation(Enter, Exit);

            Step = ValueInput<string>( "Step", string.Empty );
            // Marks Step as a value that Enter reads, so the graph pulls it before LogEvent runs.
            Relation( Step, Enter );
        }

        void LogEvent( Bolt.Flow flow )
        {
            var step = Step.GetValue<string>();
            if (!string.IsNullOrEmpty(step))
            {
                string appVersion = BuildConfig.GetData("AppVersion");
                string eventName = "Early Access_01";
                Dictionary<string, string> parameters = new Dictionary<string, string>();
                // The parameter key is "Step_" and its value is the raw step text. For example,
                // step "Launch" sends {"Step_": "Launch"}.
                parameters.Add("Step_", step);
                ValvadorMetrics.LogEventWithParameters( eventName, parameters );
            }
            else
            {
                Debug.LogError( "[ShipProgressionEvent] Step Parameter is null or empty so unable to log event." );
            }
            

            flow.Invoke(Exit);
        }
    }
}
