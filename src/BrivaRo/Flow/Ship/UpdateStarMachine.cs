/*
 * A flow node that animates the star counter on a star machine, adding the stars gained since the
 * last ship visit. Because a unit cannot run coroutines itself, it starts UpdateStars on a shared
 * runner. The coroutine ticks the animation in up to five steps, resets the saved count to zero,
 * then fires Exit on a fresh flow. Star values are made relative to the last unlocked sector, so
 * the machine shows progress toward the next one.
 */
using Bolt;
using ZenveVio;
using LevelManagerNamespace;
using Ludiq;
using ShipRooms;
using System.Collections;
using UnityEngine;

namespace BrivaRo.Flow.Ship
{
	[UnitCategory ("Narrative/Ship")]
	[UnitOrder (1)]
	[UnitSurtitle ("StarMachine")]
	[UnitShortTitle ("Update")]
	[UnitTitle ("UpdateStarMachine")]

	public class UpdateStarMachine : Unit
	{
		#region Private Members

		#endregion

		#region Public Accessors

		public UpdateStarMachine ()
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
		[PortLabel ("Star Machine")]
		[DoNotSerialize]
		public ValueInput StarMachine { get; private set; }
		#endregion

		#region Public Methods
		#endregion

		#region Unit Implementation

		protected override void Definition ()
		{
			Enter = ControlInput ("Enter", SetupStarMachine);
			Exit = ControlOutput ("Exit");

			Relation (Enter, Exit);

			// Assign values to ports
			StarMachine = ValueInput<StarMachine> ("StarMachine", null);

			// Assign relations between ports
			Relation (StarMachine, Enter);
		}
		#endregion

		#region Private Methods

		private void SetupStarMachine (Bolt.Flow flow)
		{
			Bolt.Flow newFlow = Bolt.Flow.New ();
			// The incoming flow ends here, and Exit fires later from the coroutine.
			CoroutineRunner.instance.StartCoroutine (UpdateStars(newFlow));
		}

		protected IEnumerator UpdateStars (Bolt.Flow flow)
		{
			// The port is read once when the coroutine starts, not on each tick.
			StarMachine lStarMachine = StarMachine.GetValue<StarMachine> ();

			int lStarsSinceLastShip;
			User.Instance.GetSetting ("StarsCollectedSinceShip", out lStarsSinceLastShip);

			float lLastSectorsStars = GetLastSectorsStars ();
			// This is the player's total minus the last sector's threshold and the pending stars:
			// the progress shown before the new stars are added.
			float lPlayerStars = GameController.Instance.PlayersStarsCollected - lLastSectorsStars - lStarsSinceLastShip;

			// The gap between the last unlocked threshold and the next one, which the animation
			// counts toward.
			float lNextSectorStars = GetNextSectorsStars () - lLastSectorsStars;

			float lStars = 0;
			// With 3 pending stars the divider is 3, so three ticks add one star each. With 12
			// pending the divider is 5, so each tick adds 12/5 = 2.4, because dividing an int by a
			// float gives a float.
			float lDivider = Mathf.Min (lStarsSinceLastShip, 5); // create a divider between 1 & 5 so the animation isn't too long.

			// With zero pending stars the loop body never runs, so the divider of 0 is never used
			// and the node goes straight to the reset.
			while (lStars < lStarsSinceLastShip)
			{
				yield return new WaitForSeconds (lStarMachine.TimeBetweenStars);
				lPlayerStars += lStarsSinceLastShip / lDivider;
				lStars += lStarsSinceLastShip / lDivider;

				lStarMachine.PlayStarCollectAnim (lPlayerStars, lNextSectorStars);
			}

			// The saved count is cleared only after the animation, so if the sequence is
			// interrupted the stars are shown again next time.
			User.Instance.SetSettingCloud ("StarsCollectedSinceShip", 0);

			flow.Invoke (Exit);
		}

		/// <summary>
		/// Returns the star total for the whole level manager when no locked sector remains.
		/// </summary>
		private int GetNextSectorsStars ()
		{
			Sector nextSector = LevelManager.Instance.NextLockedSector;

			return nextSector == null
				? LevelManager.Instance.StarsTotal
				: nextSector.StarsToUnlockSector;
		}

		/// <summary>
		/// Returns 0 before any sector is unlocked, so progress is then counted from the start.
		/// </summary>
		private int GetLastSectorsStars ()
		{
			Sector lastSector = LevelManager.Instance.LastSectorUnlocked;

			return lastSector == null
				? 0
				: lastSector.StarsToUnlockSector;
		}
		#endregion
	}
}
