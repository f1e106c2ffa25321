// Stand-in for Telerik's date and time pickers (Telerik.Web.UI), written from the project's calls;
// not the vendor's code. Each picker renders one plain HTML5 <input> whose posted value is parsed
// back into SelectedDate.

using System;
using System.Collections.Specialized;
using System.Globalization;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Telerik.Web.UI
{
    /// <summary>
    /// Common part of the date and time pickers: a nullable SelectedDate kept in view state and
    /// posted through one input named by the control's UniqueID.
    /// </summary>
    [ValidationProperty("SelectedDate")]
    public abstract class RadPickerBase : WebControl, IPostBackDataHandler
    {
        protected RadPickerBase() : base(HtmlTextWriterTag.Input)
        {
        }

        /// <summary>The value of the input's type attribute ("date", "time").</summary>
        protected abstract string InputType { get; }

        /// <summary>The format the input posts and shows its value in.</summary>
        protected abstract string ValueFormat { get; }

        public DateTime? SelectedDate
        {
            get { return (DateTime?)ViewState["SelectedDate"]; }
            set { ViewState["SelectedDate"] = value; }
        }

        /// <summary>Turns the posted text into a date; an empty text clears the selection.</summary>
        protected virtual DateTime? ParsePostedValue(string text)
        {
            DateTime value;
            if (DateTime.TryParseExact(text, ValueFormat, CultureInfo.InvariantCulture, DateTimeStyles.None, out value))
            {
                return value;
            }
            return null;
        }

        protected override void AddAttributesToRender(HtmlTextWriter writer)
        {
            writer.AddAttribute(HtmlTextWriterAttribute.Type, InputType);
            writer.AddAttribute(HtmlTextWriterAttribute.Name, UniqueID);
            if (SelectedDate.HasValue)
            {
                writer.AddAttribute(HtmlTextWriterAttribute.Value, SelectedDate.Value.ToString(ValueFormat, CultureInfo.InvariantCulture));
            }
            base.AddAttributesToRender(writer);
        }

        /// <summary>An input has no content, so child controls are not rendered inside it.</summary>
        protected override void RenderContents(HtmlTextWriter writer)
        {
        }

        public bool LoadPostData(string postDataKey, NameValueCollection postCollection)
        {
            string text = (postCollection[postDataKey] ?? "").Trim();
            DateTime? posted = text.Length == 0 ? null : ParsePostedValue(text);
            if (posted == SelectedDate)
            {
                return false;
            }
            SelectedDate = posted;
            return true;
        }

        public void RaisePostDataChangedEvent()
        {
        }
    }

    /// <summary>Client script hooks of a date picker.</summary>
    public class DatePickerClientEvents
    {
        /// <summary>
        /// Name of a client function for the vendor's client object model; kept but not attached,
        /// since the plain input has no such client object.
        /// </summary>
        public string OnDateSelected { get; set; }
    }

    /// <summary>A date picker rendered as &lt;input type="date"&gt; limited to MinDate..MaxDate.</summary>
    public class RadDatePicker : RadPickerBase
    {
        private readonly DatePickerClientEvents _clientEvents = new DatePickerClientEvents();

        protected override string InputType
        {
            get { return "date"; }
        }

        protected override string ValueFormat
        {
            get { return "yyyy-MM-dd"; }
        }

        public DateTime MinDate
        {
            get { return (DateTime)(ViewState["MinDate"] ?? DateTime.MinValue); }
            set { ViewState["MinDate"] = value; }
        }

        public DateTime MaxDate
        {
            get { return (DateTime)(ViewState["MaxDate"] ?? DateTime.MaxValue); }
            set { ViewState["MaxDate"] = value; }
        }

        public DatePickerClientEvents ClientEvents
        {
            get { return _clientEvents; }
        }

        /// <summary>A posted date outside MinDate..MaxDate is not taken.</summary>
        protected override DateTime? ParsePostedValue(string text)
        {
            DateTime? value = base.ParsePostedValue(text);
            if (value.HasValue && (value.Value < MinDate.Date || value.Value > MaxDate))
            {
                return SelectedDate;
            }
            return value;
        }

        protected override void AddAttributesToRender(HtmlTextWriter writer)
        {
            writer.AddAttribute("min", MinDate.ToString(ValueFormat, CultureInfo.InvariantCulture));
            writer.AddAttribute("max", MaxDate.ToString(ValueFormat, CultureInfo.InvariantCulture));
            base.AddAttributesToRender(writer);
        }
    }

    /// <summary>
    /// A time picker rendered as &lt;input type="time"&gt;. The posted time is put on the date
    /// already selected, or on today when none is.
    /// </summary>
    public class RadTimePicker : RadPickerBase
    {
        protected override string InputType
        {
            get { return "time"; }
        }

        protected override string ValueFormat
        {
            get { return "HH:mm"; }
        }

        protected override DateTime? ParsePostedValue(string text)
        {
            DateTime time;
            if (!DateTime.TryParseExact(text, new[] { "HH:mm", "HH:mm:ss" }, CultureInfo.InvariantCulture, DateTimeStyles.None, out time))
            {
                return null;
            }
            DateTime day = SelectedDate.HasValue ? SelectedDate.Value.Date : DateTime.Today;
            return day + time.TimeOfDay;
        }
    }
}
