/*
 * Binds the should-disconnect dialog view. All showing and hiding, with the 5000 ms default delay,
 * comes from DialogViewModelBase.
 */
using SolnoNex.Core;
using SolnoNex.Dialog.Base;
using ElleVex.Bluetooth.Manager;
using ElleVex.Dialog.Interface;
using static Android.Resource;

namespace SolnoNex.Dialog.Implementation
{
    public class ShouldDisconnectOtherPhone : DialogViewModelBase
    {
        public ShouldDisconnectOtherPhone() : base(Resource.Id.dialog_ShouldDisconnect)
        {
            
        }
    }
}
