using Quavelio.Base;
using System;

namespace Quavelio.Model.Product
{
    /// <summary>
    /// 단가가 입력된 날짜 한 개 (resp.days)
    /// </summary>
    public class DateData : ViewModelBase
    {
        public DateTime Day { get; set; }
    }
}
