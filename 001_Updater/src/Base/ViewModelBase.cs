using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace Updater.Base
{
    /// <summary>
    /// 기본 ViewModel
    /// </summary>
    /// <remarks>
    /// 속성 변경 알림과 창 닫기 요청(RequestClose)을 제공
    /// </remarks>
    public class ViewModelBase : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// WindowBase가 연결하는 창 닫기 요청
        /// </summary>
        public Action RequestClose { get; set; }

        protected bool SetProperty<T>(ref T field, T value, [CallerMemberName] string propertyName = null)
        {
            if (EqualityComparer<T>.Default.Equals(field, value))
                return false;
            field = value;
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
            return true;
        }
    }
}
