using ZenveVio.FullSerializer;

/// <summary>
/// The one place the static-data caches get their serializer from.
/// </summary>
public static class SerializerConstructor
{
	public static fsSerializer GetSerializer()
	{
		return new fsSerializer();
	}
}
