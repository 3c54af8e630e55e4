namespace ZenveVio.FullSerializer
{
	/// <summary>
	/// One JSON value: null, bool, long, double, string, an object (Dictionary&lt;string, fsData&gt;)
	/// or an array (List&lt;fsData&gt;). Whole numbers and fractional numbers stay apart, so a value
	/// read back keeps the kind it was written with.
	/// </summary>
	public sealed class fsData
	{
		public static readonly fsData Null = new fsData(null);

		private readonly object m_Value;

		internal fsData(object lValue)
		{
			m_Value = lValue;
		}

		internal object Value
		{
			get
			{
				return m_Value;
			}
		}

		public override string ToString()
		{
			return fsJsonPrinter.CompressedJson(this);
		}
	}
}
