using System;
using System.Collections.Generic;

namespace ZenveVio.FullSerializer
{
	/// <summary>
	/// Outcome of a serializer call: success, success with warnings, or failure, with the messages
	/// that explain it. The default value is a plain success.
	/// </summary>
	public struct fsResult
	{
		public static readonly fsResult Success = new fsResult();

		private bool m_Failed;
		private List<string> m_Messages;

		public static fsResult Warn(string lWarning)
		{
			fsResult lResult = new fsResult();
			lResult.m_Messages = new List<string> { lWarning };
			return lResult;
		}

		public static fsResult Fail(string lError)
		{
			fsResult lResult = Warn(lError);
			lResult.m_Failed = true;
			return lResult;
		}

		public bool Failed
		{
			get
			{
				return m_Failed;
			}
		}

		/// <summary>
		/// Both results' messages, failed if either failed.
		/// </summary>
		public fsResult Merge(fsResult lOther)
		{
			fsResult lResult = new fsResult();
			lResult.m_Failed = m_Failed || lOther.m_Failed;
			if (m_Messages != null || lOther.m_Messages != null)
			{
				lResult.m_Messages = new List<string>();
				if (m_Messages != null)
				{
					lResult.m_Messages.AddRange(m_Messages);
				}
				if (lOther.m_Messages != null)
				{
					lResult.m_Messages.AddRange(lOther.m_Messages);
				}
			}
			return lResult;
		}

		public void AssertSuccess()
		{
			if (m_Failed)
			{
				throw new Exception(FormattedMessages);
			}
		}

		public void AssertSuccessWithoutWarnings()
		{
			if (m_Failed || m_Messages != null)
			{
				throw new Exception(FormattedMessages);
			}
		}

		private string FormattedMessages
		{
			get
			{
				return m_Messages == null ? string.Empty : string.Join("\n", m_Messages.ToArray());
			}
		}
	}
}
