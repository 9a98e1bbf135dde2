/*
 * Backs a goods-picking dialog: the constructor stores a mode and a goods list in change-notifying
 * properties and wires two commands that take the dialog window as their parameter. Select hands
 * the window the current selection and sets DialogResult true before closing, while Close only
 * closes.
 */
using System.Collections.ObjectModel;
using Quavelio.Base;
using Quavelio.Model.Product;

namespace Quavelio.ViewModel.Common
{
    public class ViewModel_GoodsListView : ViewModelBase
    {
        private ObservableCollection<GoodsData> goodsList;
        public ObservableCollection<GoodsData> GoodsList
        {
            set { SetProperty(ref goodsList, value); }
            get { return goodsList; }
        }

        private GoodsData selectedGoods;
        public GoodsData SelectedGoods
        {
            set { SetProperty(ref selectedGoods, value); }
            get { return selectedGoods; }
        }

        /// <summary>
        /// Mode is stored and raised here but never read within this class.
        /// </summary>
        private int mode;
        public int Mode
        {
            set { SetProperty(ref mode, value); }
            get { return mode; }
        }

        public Quavelio.Common.DelegateCommand Cmd_CloseClick { get; set; }
        public Quavelio.Common.DelegateCommand Cmd_SelectClick { get; set; }

        private void CloseClick(object parameter)
        {
            (parameter as View.Common.GoodsListView).Close();
        }

        /// <summary>
        /// The parameter must be a GoodsListView, since a null or other object makes each cast
        /// yield null and the member access throw. If nothing is selected, goods becomes null while
        /// DialogResult is still true.
        /// </summary>
        private void SelectClick(object parameter)
        {
            (parameter as View.Common.GoodsListView).goods = SelectedGoods;
            (parameter as View.Common.GoodsListView).DialogResult = true;
            (parameter as View.Common.GoodsListView).Close();
        }

        public ViewModel_GoodsListView(int mode, ObservableCollection<GoodsData> goodslist)
        {
            Mode = mode;
            GoodsList = goodslist;

            Cmd_CloseClick = new Quavelio.Common.DelegateCommand(CloseClick);
            Cmd_SelectClick = new Quavelio.Common.DelegateCommand(SelectClick);
        }
    }
}
