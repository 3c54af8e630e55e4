namespace UserDataNamespace
{
	using UnityEngine;
	using System;
	using ZenveVio.FullSerializer;
	
	/// <summary>
	/// making navigable user data interface 
	/// </summary>

	public abstract class NavUserData<TYPE> where TYPE : NavUserData<TYPE>
	{
		[NonSerialized] private string m_Key;
		
		public string Key  { get { return m_Key; } }
		
		protected NavUserData(string key)
		{
			m_Key = key;
		}

		/// <summary>
		/// Loads the stored JSON into the given instance if the key exists; if not, registers the
		/// key for cloud sync and saves defaults.
		/// </summary>
		protected static TYPE Factory(TYPE lInstance)
		{
			bool hasKey = SingletonMonoBehaviour<User>.Instance.HasKey(lInstance.m_Key);

			if (hasKey)
			{
				// Get the user data object
				string submissionAttempts = null;
				SingletonMonoBehaviour<User>.Instance.GetSetting(lInstance.m_Key, out submissionAttempts);
				try
				{
					// parse the data from the string in to fullserializer datatype and then deserialize that into the instance
					fsData fsData = fsJsonParser.Parse(submissionAttempts);
					fsSerializer serializer = new fsSerializer();
					// Fills the passed instance, so fields missing from the stored JSON keep their
					// constructor values.
					serializer.TryDeserialize<TYPE>(fsData, ref lInstance).AssertSuccessWithoutWarnings();

					// return the instance
					return lInstance;
				}
				catch(Exception e)
				{
					Debug.LogError(string.Format("Deserialization error: {0}", e.Message));
					// A damaged stored value gives null, not a fresh instance; callers must handle
					// that.
					return null;
				}
			}
			else
			{
				SingletonMonoBehaviour<User>.Instance.AddCloudKeyValidation(new FFCloudUser.CloudPref() { m_Key = lInstance.m_Key, m_DataType = typeof(string) });
				lInstance.SaveChanges();

				// return the new instance
				return lInstance;
			}
		}
		
		public void SaveChanges()
		{
			try
			{
				fsSerializer serializer = new fsSerializer();
				fsData fsData = null;
				serializer.TrySerialize<TYPE>((TYPE)this, out fsData).AssertSuccessWithoutWarnings();
				string lJsonString = fsJsonPrinter.CompressedJson(fsData);
				
				// Saves both locally and to the cloud; errors are only logged.
				SingletonMonoBehaviour<User>.Instance.SetSettingCloud(m_Key, lJsonString);
			}
			catch (Exception e)
			{
				Debug.LogError(string.Format("Serialization error: {0}", e.Message));
			}
		}
	}
}
