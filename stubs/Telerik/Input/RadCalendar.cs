// Stand-in for Telerik's calendar (Telerik.Web.UI, Telerik.Web.UI.Calendar), written from the
// project's calls; not the vendor's code. It renders the current month as a table, painting the
// special days with their item style.

using System;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Globalization;
using System.Web.UI;
using System.Web.UI.WebControls;
using Telerik.Web.UI.Calendar;

namespace Telerik.Web.UI.Calendar
{
    /// <summary>The special days of a calendar.</summary>
    public class CalendarDayCollection : Collection<RadCalendarDay>
    {
    }
}

namespace Telerik.Web.UI
{
    /// <summary>A day of a calendar drawn in its own style.</summary>
    public class RadCalendarDay
    {
        private readonly TableItemStyle _itemStyle = new TableItemStyle();

        public RadCalendarDay(RadCalendar owner)
        {
            Owner = owner;
            IsSelectable = true;
        }

        internal RadCalendar Owner { get; private set; }

        public DateTime Date { get; set; }

        public TableItemStyle ItemStyle
        {
            get { return _itemStyle; }
        }

        public bool IsSelectable { get; set; }

        public bool IsSelected { get; set; }
    }

    public class RadCalendar : WebControl
    {
        private readonly CalendarDayCollection _specialDays = new CalendarDayCollection();

        public RadCalendar() : base(HtmlTextWriterTag.Table)
        {
        }

        public CalendarDayCollection SpecialDays
        {
            get { return _specialDays; }
        }

        // The special days are kept across postbacks as date, back colour and flags.
        protected override object SaveViewState()
        {
            var days = new object[SpecialDays.Count];
            for (int i = 0; i < days.Length; i++)
            {
                RadCalendarDay d = SpecialDays[i];
                days[i] = new object[] { d.Date, d.ItemStyle.BackColor, d.IsSelectable, d.IsSelected };
            }
            return new Pair(base.SaveViewState(), days);
        }

        protected override void LoadViewState(object savedState)
        {
            var pair = savedState as Pair;
            if (pair == null)
            {
                base.LoadViewState(savedState);
                return;
            }
            base.LoadViewState(pair.First);
            SpecialDays.Clear();
            foreach (object[] d in (object[])pair.Second)
            {
                var day = new RadCalendarDay(this) { Date = (DateTime)d[0], IsSelectable = (bool)d[2], IsSelected = (bool)d[3] };
                day.ItemStyle.BackColor = (Color)d[1];
                SpecialDays.Add(day);
            }
        }

        private RadCalendarDay FindSpecialDay(DateTime date)
        {
            foreach (RadCalendarDay day in SpecialDays)
            {
                if (day.Date.Date == date)
                {
                    return day;
                }
            }
            return null;
        }

        protected override void RenderContents(HtmlTextWriter writer)
        {
            DateTimeFormatInfo format = CultureInfo.CurrentCulture.DateTimeFormat;
            // This stub always draws the month that holds today, with no navigation and no
            // clickable days, so IsSelectable changes nothing here; Telerik's calendar instead
            // shows the month of its FocusedDate, lets the user page between months and select
            // days, and a day marked not selectable cannot be picked there.
            DateTime first = new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1);

            writer.RenderBeginTag(HtmlTextWriterTag.Caption);
            writer.WriteEncodedText(first.ToString("Y", format));
            writer.RenderEndTag();

            writer.RenderBeginTag(HtmlTextWriterTag.Tr);
            for (int i = 0; i < 7; i++)
            {
                writer.RenderBeginTag(HtmlTextWriterTag.Th);
                writer.WriteEncodedText(format.AbbreviatedDayNames[((int)format.FirstDayOfWeek + i) % 7]);
                writer.RenderEndTag();
            }
            writer.RenderEndTag();

            int offset = ((int)first.DayOfWeek - (int)format.FirstDayOfWeek + 7) % 7;
            DateTime date = first.AddDays(-offset);
            do
            {
                writer.RenderBeginTag(HtmlTextWriterTag.Tr);
                for (int i = 0; i < 7; i++, date = date.AddDays(1))
                {
                    RadCalendarDay special = FindSpecialDay(date);
                    if (special != null)
                    {
                        special.ItemStyle.AddAttributesToRender(writer);
                        if (special.IsSelected)
                        {
                            writer.AddAttribute(HtmlTextWriterAttribute.Class, "rcSelected");
                        }
                    }
                    writer.RenderBeginTag(HtmlTextWriterTag.Td);
                    if (date.Month == first.Month)
                    {
                        writer.Write(date.Day);
                    }
                    writer.RenderEndTag();
                }
                writer.RenderEndTag();
            }
            while (date.Month == first.Month);
        }
    }
}
