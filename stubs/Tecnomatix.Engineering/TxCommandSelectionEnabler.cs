// Stand-in for Process Simulate (Tecnomatix API): a plain replacement written from the library's callers.
namespace Tecnomatix.Engineering
{
    /// <summary>
    /// Enables a command from the selection: it listens to the active selection and calls the On* members
    /// as the selection changes; _enable tells the host whether the command may run.
    /// </summary>
    public abstract class TxCommandSelectionEnabler
    {
        protected bool _enable;

        protected TxCommandSelectionEnabler()
        {
            TxApplication.ActiveSelection.Cleared += delegate { OnSelectionCleared(); };
            TxApplication.ActiveSelection.ItemsSet += delegate { OnSelectionItemsSet(TxApplication.ActiveSelection.GetItems()); };
        }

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
