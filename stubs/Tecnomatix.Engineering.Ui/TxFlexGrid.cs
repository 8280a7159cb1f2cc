// Stand-in for Process Simulate (Tecnomatix API): a plain replacement written from the library's callers.
using C1.Win.C1FlexGrid;

namespace Tecnomatix.Engineering.Ui
{
    /// <summary>The host's flex grid: a C1FlexGrid that also lists its top-level outline nodes.</summary>
    public class TxFlexGrid : C1FlexGrid
    {
        /// <summary>The nodes of level 0 in row order; their sub-nodes are in Node.Nodes.</summary>
        public Node[] Nodes
        {
            get { return GetNodes(0); }
        }
    }
}
