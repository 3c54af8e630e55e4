using System.Collections.Generic;

namespace BrivaRo.Metrics
{
	/// <summary>
	/// One analytics service behind the MetricsManager. It is sent the events of the categories in
	/// its filter, or of every category while it has no filter.
	/// </summary>
	public abstract class MetricsModule
	{
		private List<string> m_CategoryFilter;

		public abstract void Init(Dictionary<string, object> lInitParams = null);

		/// <summary>
		/// The categories this module is sent; the list is copied.
		/// </summary>
		public void SetCategoryFilter(List<string> lCategories)
		{
			m_CategoryFilter = lCategories == null ? null : new List<string>(lCategories);
		}

		internal bool AcceptsCategory(string lCategory)
		{
			return m_CategoryFilter == null || m_CategoryFilter.Contains(lCategory);
		}

		public abstract void LogEvent(string lCategory, string lName, Dictionary<string, object> lParams);

		public abstract void LogTransaction(string lCategory, string lProductId, decimal lPrice, string lCurrency, string lReceipt, string lSignature);

		public abstract void ApplicationPaused(bool lPausedState);

		/// <summary>
		/// Ends the service's session; the module is not used again.
		/// </summary>
		public abstract void Dispose();
	}
}
