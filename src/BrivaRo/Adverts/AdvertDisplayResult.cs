namespace BrivaRo.Adverts
{
	/// <summary>
	/// How an advert request ended.
	/// </summary>
	public enum AdvertDisplayResult
	{
		/// <summary>Nothing was shown: no advert ready, no ad manager, or no answer from the provider.</summary>
		Failed,
		/// <summary>The advert was shown and watched through.</summary>
		OK,
		/// <summary>The same result as OK, under the name some callers test.</summary>
		SUCCESS = OK,
	}
}
