/*
 * Lists the two kinds of bill event, RMU install and RMU move, which BillEvent.MyBillEventType
 * stores.
 */
namespace ModelLibrary.Models
{
    public enum BillEventType
    {
        RmuInstall,
        RmuMove,
    }
}
