namespace Quavelio.ViewModel.Main
{
    /// <summary>
    /// 대화상자를 닫은 뒤 보이는 화면 새로고침 (입고/출고/상품상세 창이 부름).
    /// 매입/재고/출고 화면이 빌드에 들어오면 그 조회를 다시 실행하는 ViewModel_MainBase.Goods.cs의 RefreshList가 대신하므로 이 파일은 지운다.
    /// </summary>
    public partial class ViewModel_MainBase
    {
        /// <summary>
        /// 보이는 화면을 새로 만든다
        /// </summary>
        public void RefreshList()
        {
            if (SelectedSubMenu != null)
                MainFrame = GetScreen(SelectedSubMenu.State);
        }
    }
}
