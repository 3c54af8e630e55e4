// Stand-in for Ludiq's graph element types (Bolt visual scripting not shipped): IGraphElement, the element collection and the graph nest.
using System.Collections;
using System.Collections.Generic;
using Bolt;

namespace Ludiq
{
    public interface IGraphElement
    {
    }

    // The elements of one graph, in the order they were added.
    public sealed class MergedGraphElementCollection : IEnumerable<IGraphElement>
    {
        private readonly List<IGraphElement> m_Elements = new List<IGraphElement>();

        // Adding a unit to a graph defines its ports, as Bolt does.
        public void Add(IGraphElement element)
        {
            m_Elements.Add(element);
            Unit lUnit = element as Unit;
            if (lUnit != null)
            {
                lUnit.Define();
            }
        }

        public IEnumerator<IGraphElement> GetEnumerator()
        {
            return m_Elements.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    // Holds the graph that a machine or super unit runs.
    public sealed class GraphNest<TGraph> where TGraph : new()
    {
        private readonly TGraph m_Graph = new TGraph();

        public TGraph graph
        {
            get { return m_Graph; }
        }
    }
}
