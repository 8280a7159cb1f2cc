// Stand-in for Process Simulate (Tecnomatix API): a plain replacement written from the library's callers.
namespace Tecnomatix.Engineering
{
    /// <summary>Enables a command from the selection: the host calls the On* members as the selection changes.</summary>
    public abstract class TxCommandSelectionEnabler
    {
        protected bool _enable;

        protected virtual void OnSelectionCleared()
        {
        }

        protected virtual void OnSelectionItemsAdded(TxObjectList objects)
        {
        }

        protected virtual void OnSelectionItemsRemoved(TxObjectList objects)
        {
        }

        protected virtual void OnSelectionItemsSet(TxObjectList objects)
        {
        }
    }
}
