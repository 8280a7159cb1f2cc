// Stand-in for Process Simulate (Tecnomatix API): a plain replacement written from the library's callers.
namespace Tecnomatix.Engineering
{
    /// <summary>A command the host shows as a button: the host calls Execute when the button is pressed.</summary>
    public abstract class TxButtonCommand
    {
        public abstract void Execute(object cmdParams);
    }
}
