/*
 * Captures the SynchronizationContext of the constructing thread and routes every collection and
 * property change notification through it, so bound views get events on that thread even when
 * items are added from a background callback.
 */
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Threading;

namespace Quavelio.Common
{
    /// <summary>
    /// 다른 스레드(RestSharp 콜백)에서 채워도 되는 ObservableCollection
    /// </summary>
    /// <remarks>
    /// 변경 알림을 컬렉션을 만든 스레드(UI)의 SynchronizationContext로 넘깁니다.
    /// </remarks>
    public class AsyncObservableCollection<T> : ObservableCollection<T>
    {
        private readonly SynchronizationContext context = SynchronizationContext.Current;

        protected override void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
        {
            // Send blocks the caller until the handler has run; when no context was captured,
            // notifications are raised inline on whatever thread changed the collection.
            if (context == null || SynchronizationContext.Current == context)
                base.OnCollectionChanged(e);
            else
                context.Send(_ => base.OnCollectionChanged(e), null);
        }

        protected override void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            if (context == null || SynchronizationContext.Current == context)
                base.OnPropertyChanged(e);
            else
                context.Send(_ => base.OnPropertyChanged(e), null);
        }
    }
}
