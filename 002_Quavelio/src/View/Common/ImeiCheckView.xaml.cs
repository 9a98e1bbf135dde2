/*
 * Window that loads its XAML and binds it to a view model built from the login data, site data and
 * goods collection supplied by the caller.
 */
using Quavelio.Base;
using Quavelio.Common;
using Quavelio.Model.Login;
using Quavelio.Model.Product;
using Quavelio.ViewModel.Common;
using System.Collections.ObjectModel;

namespace Quavelio.View.Common
{
    /// <summary>
    /// ImeiCheckView.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class ImeiCheckView : WindowBase
    {
        public ImeiCheckView(LoginData logindata, SiteData sitedata, ObservableCollection<GoodsData> list)
        {
            InitializeComponent();
            // Set after InitializeComponent so the markup's bindings resolve against this view
            // model.
            DataContext = new ViewModel_ImeiCheckView(logindata, sitedata, list);
        }
    }
}
