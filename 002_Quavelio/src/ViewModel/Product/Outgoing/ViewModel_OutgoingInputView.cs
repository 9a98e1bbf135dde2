/*
 * Backs the outgoing input panel, holding only a reference to the shared ViewModel_OutgoingBase so
 * the panel works with the same statements, selection and totals as the list and search panels.
 */
using Quavelio.Base;
using Quavelio.Common;
using Quavelio.Model.Bill;
using Quavelio.Model.Product;
using Quavelio.View.Common;
using Quavelio.View.Global;
using System.Windows;

namespace Quavelio.ViewModel.Product.Outgoing
{
    public class ViewModel_OutgoingInputView : Quavelio.Base.ViewModelBase
    {
        private ViewModel_OutgoingBase outgoingBase;

        public ViewModel_OutgoingBase OutgoingBase
        {
            get { return outgoingBase; }
            set { SetProperty(ref outgoingBase, value); }
        }

        public ViewModel_OutgoingInputView(ViewModel_OutgoingBase outgoingbase)
        {
            OutgoingBase = outgoingbase;
        }
    }
}
