// Stand-in for Process Simulate (Tecnomatix API): a plain replacement written from the library's callers.
using System;
using System.Windows.Forms;

namespace Tecnomatix.Engineering
{
    /// <summary>A controller's OLP editor: the form that edits the OLP commands of an operation or location.</summary>
    public interface ITxOLPEditor
    {
        Form GetOLPCommandsEditor(ITxRoboticOperation operation);
    }
}
