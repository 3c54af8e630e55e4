// Stand-in for Bolt's flow graphs (Bolt visual scripting not shipped): FlowMachine, its nested FlowGraph and SuperUnit.
using Ludiq;
using UnityEngine;

namespace Bolt
{
    public sealed class FlowGraph
    {
        public FlowGraph()
        {
            elements = new MergedGraphElementCollection();
        }

        public MergedGraphElementCollection elements { get; private set; }
    }

    // Component that holds a flow graph on a game object.
    public sealed class FlowMachine : MonoBehaviour
    {
        private readonly GraphNest<FlowGraph> m_Nest = new GraphNest<FlowGraph>();

        public GraphNest<FlowGraph> nest
        {
            get { return m_Nest; }
        }
    }

    // A unit that holds a whole nested graph.
    public sealed class SuperUnit : Unit
    {
        private readonly GraphNest<FlowGraph> m_Nest = new GraphNest<FlowGraph>();

        public GraphNest<FlowGraph> nest
        {
            get { return m_Nest; }
        }

        // Bolt gives a super unit ports from the input and output units of its nested graph; the game's graphs use none.
        protected override void Definition()
        {
        }
    }
}
