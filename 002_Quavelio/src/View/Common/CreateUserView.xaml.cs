/*
 * Window for creating a user: the caller's program base is handed to a new view model, which
 * becomes the data context for the XAML bindings.
 */
using System.Windows;
using System.Windows.Controls;
using Quavelio.Base;
using Quavelio.ViewModel.Setting.Program;

namespace Quavelio.View.Common
{
    /// <summary>
    /// CreateUserView.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class CreateUserView : WindowBase
    {
        public CreateUserView(ViewModel_ProgramBase programbase)
        {
            InitializeComponent();
            DataContext = new Quavelio.ViewModel.Common.ViewModel_CreateUserView(programbase);
        }
    }
}
