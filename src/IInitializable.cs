/// <summary>
/// Single parameterless Initialize method for types that need explicit setup.
/// </summary>
public interface IInitializable
{
	void Initialize();
}
