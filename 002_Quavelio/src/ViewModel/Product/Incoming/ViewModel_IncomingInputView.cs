/*
 * Keeps a reference to the shared ViewModel_IncomingBase so the input view can reach the receiving
 * screen's common state; it adds no commands or logic of its own.
 */
using Quavelio.Base;
using Quavelio.Common;
using Quavelio.View.Global;
using Quavelio.Model.Product;
using System.Windows;
using Quavelio.View.Common;

namespace Quavelio.ViewModel.Product.Incoming
{
    public class ViewModel_IncomingInputView : ViewModelBase
    {
        private ViewModel_IncomingBase incomingBase;
        public ViewModel_IncomingBase IncomingBase
        {
            get { return this.incomingBase; }
            set { this.SetProperty(ref this.incomingBase, value, "IncomingBase"); }
        }

        public ViewModel_IncomingInputView(ViewModel_IncomingBase incomingbase)
        {
            this.IncomingBase = incomingbase;
        }
    }
}
