namespace ResourceMan
{
    /// <summary>
    /// The theme a run starts in, as handed to the run-start listeners.
    /// </summary>
    public class Context
    {
    }
}
