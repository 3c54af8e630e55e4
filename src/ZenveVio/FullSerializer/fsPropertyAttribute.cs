using System;

namespace ZenveVio.FullSerializer
{
	/// <summary>
	/// Serializes a field that would otherwise be skipped (a private one), optionally under another
	/// name.
	/// </summary>
	[AttributeUsage(AttributeTargets.Field)]
	public sealed class fsPropertyAttribute : Attribute
	{
		private readonly string m_Name;

		public fsPropertyAttribute()
		{
		}

		public fsPropertyAttribute(string lName)
		{
			m_Name = lName;
		}

		public string Name
		{
			get
			{
				return m_Name;
			}
		}
	}
}
