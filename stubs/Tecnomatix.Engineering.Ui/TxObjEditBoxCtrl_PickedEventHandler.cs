// Stand-in for Process Simulate (Tecnomatix API): a plain replacement written from the library's callers.
namespace Tecnomatix.Engineering.Ui
{
    public delegate void TxObjEditBoxCtrl_PickedEventHandler(object sender, TxObjEditBoxCtrl_PickedEventArgs args);
}
