namespace Quavelio.Model.Status
{
    /// <summary>
    /// 재고 상태 (GoodsData.Stock_status)
    /// </summary>
    public enum Status
    {
        입고대기 = 1,
        재고 = 2,
        출고완료 = 3,
        출고보류 = 4,
        입고보류 = 5,
    }
}
