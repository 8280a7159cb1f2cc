// Stand-in for Process Simulate (Tecnomatix API): a plain replacement written from the library's callers.
namespace Tecnomatix.Engineering.Ui
{
    public delegate void TxObjGridCtrl_PickedEventHandler(object sender, TxObjGridCtrl_PickedEventArgs args);
}
