// Stand-in for Process Simulate (Tecnomatix API): a plain replacement written from the library's callers.
namespace Tecnomatix.Engineering.Ui
{
    public delegate void TxObjComboBoxCtrl_PickedEventHandler(object sender, TxObjComboBoxCtrl_PickedEventArgs args);
}
