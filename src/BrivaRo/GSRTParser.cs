/*
 * Base for typed wrappers around a GameSparks RTData payload, either newly created or wrapping
 * received data.
 */
using UnityEngine;

namespace BrivaRo
{
	public abstract class GSRTParser
	{
		protected GameSparks.RT.RTData m_Data;
		public abstract GameSparks.RT.RTData ToRTData();

		public GSRTParser()
		{
			m_Data = new GameSparks.RT.RTData();
		}

		public GSRTParser( GameSparks.RT.RTData lData )
		{
			m_Data = lData;
		}
	}
}
