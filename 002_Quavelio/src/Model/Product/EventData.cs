/*
 * Two view models for a stock item's history. EventData is one row of the event list, with setters
 * going through SetProperty. EventDetailData holds one event's type, time and raw JSON payload.
 * Each has a copy constructor that copies all of its properties.
 */
using Quavelio.Base;
using Newtonsoft.Json.Linq;
using System;

namespace Quavelio.Model.Product
{
    /// <summary>
    /// 상품 이력 한 줄 (resp.events). Cmd_id로 상세를 조회한다.
    /// </summary>
    public class EventData : ViewModelBase
    {
        private string cmd_id;
        private DateTime? created_at;
        private string event_text1;
        private string event_text2;
        private string event_text3;

        public string Cmd_id { get => cmd_id; set => SetProperty(ref cmd_id, value); }
        public DateTime? Created_at { get => created_at; set => SetProperty(ref created_at, value); }
        //이력명
        public string Event_text1 { get => event_text1; set => SetProperty(ref event_text1, value); }
        //내용
        public string Event_text2 { get => event_text2; set => SetProperty(ref event_text2, value); }
        //거래처
        public string Event_text3 { get => event_text3; set => SetProperty(ref event_text3, value); }

        public EventData() { }

        //복사생성자
        public EventData(EventData data)
        {
            // Copies through the property setters, so each assignment passes through SetProperty
            // like any other edit.
            Cmd_id = data.Cmd_id;
            Created_at = data.Created_at;
            Event_text1 = data.Event_text1;
            Event_text2 = data.Event_text2;
            Event_text3 = data.Event_text3;
        }
    }

    /// <summary>
    /// 이력 상세 (resp 전체): 이력 종류와 그때 보낸 payload
    /// </summary>
    public class EventDetailData : ViewModelBase
    {
        public string Cmd_id { get; set; }
        public int Event_type { get; set; }
        public DateTime? Created_at { get; set; }
        public JObject Payload { get; set; }

        public EventDetailData() { }

        //복사생성자
        public EventDetailData(EventDetailData data)
        {
            Cmd_id = data.Cmd_id;
            Event_type = data.Event_type;
            Created_at = data.Created_at;
            // Only the reference is copied, so the copy and the source share one JObject, and
            // changes to its contents show up in both.
            Payload = data.Payload;
        }
    }
}
