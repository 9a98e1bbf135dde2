/*
 * Shows the program settings screen, bound to a new ViewModel_ProgramBase built from the main view
 * model the caller passes in.
 */
using Quavelio.Base;
using Quavelio.ViewModel.Main;
using Quavelio.ViewModel.Setting.Program;

namespace Quavelio.View.Setting.Program
{
    /// <summary>
    /// ProgramView.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class ProgramView : UserControlBase
    {
        public ProgramView(ViewModel_MainBase mainbase)
        {
            InitializeComponent();
            DataContext = new ViewModel_ProgramBase(mainbase);
        }
    }
}
