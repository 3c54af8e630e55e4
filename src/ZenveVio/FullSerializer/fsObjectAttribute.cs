using System;

namespace ZenveVio.FullSerializer
{
	/// <summary>
	/// Names the version of a type's serialized form. The serializer writes it as "$version" and
	/// refuses data written under another version.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct)]
	public sealed class fsObjectAttribute : Attribute
	{
		private readonly string m_VersionString;

		public fsObjectAttribute(string lVersionString)
		{
			m_VersionString = lVersionString;
		}

		public string VersionString
		{
			get
			{
				return m_VersionString;
			}
		}
	}
}
