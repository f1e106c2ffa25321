/*
 * Records a user's visit to a page for a customer, with an optional project and up to four
 * optional ids. Both constructors start Visible as true, and Page is a typed view over the stored
 * PageId integer.
 */
using CymeVik.Common.Core.Enums;
using System;

namespace CymeVik.Business.Users
{
    public class PageVisit
    {
        public PageVisit()
        {
            Visible = true;
        }

        public PageVisit(Int32 userId, Page page, Int32 customerId)
        {
            UserId = userId;
            Page = page;
            Visible = true;
            CustomerId = customerId;
        }
        
        public Int32 UserId { get; set; }
        public DateTime? VisitDate { get; set; }
        public Int32 PageId { get; set; }
        public Boolean Visible { get; set; }
        public Int32 CustomerId { get; set; }
        public Int32? ProjectId { get; set; }
        public Int32? Id1 { get; set; }
        public Int32? Id2 { get; set; }
        public Int32? Id3 { get; set; }
        public Int32? Id4 { get; set; }

		/// <summary>
		/// Depends only on VisitDate: null gives true, and any date gives false.
		/// </summary>
		public bool IsInsert
		{
			get { return VisitDate == null; }
		}

		public Page Page
		{
			get => (Page)PageId;
			set => PageId = (int)value;
		}
    }
}
