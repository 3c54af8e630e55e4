// Stand-in for WhiteCat's FSM types (plugin not shipped): only named by generated Bolt code, so the types are empty.
using System;

namespace WhiteCat.FSM
{
    [Serializable]
    public class SerializableState
    {
    }

    [Serializable]
    public class SerializableStackState
    {
    }
}
