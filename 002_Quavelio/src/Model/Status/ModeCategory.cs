namespace Quavelio.Model.Status
{
    /// <summary>
    /// 입고 화면(InputView) 모드
    /// </summary>
    public enum ModeCategory
    {
        입고모드 = 0,
        보류모드 = 1,
        출고모드 = 2,
    }
}
