using Updater.ViewModel;

namespace Updater.View
{
    /// <summary>
    /// 업데이트 확인과 새 버전 다운로드 창
    /// </summary>
    public partial class UpdateView
    {
        public UpdateView()
        {
            InitializeComponent();
            this.DataContext = new ViewModel_UpdateView();
        }
    }
}
