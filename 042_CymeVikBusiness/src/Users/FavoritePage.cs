/*
 * Describes a page that a user saved as a favorite: its page, name, customer, optional project,
 * optional display order and up to four optional ids.
 */
using System;
using CymeVik.Common.Core.Entities;
using CymeVik.Common.Core.Enums;

namespace CymeVik.Business.Users
{
	public class FavoritePage
    {
        public FavoritePage()
        {
        }

        public FavoritePage(Int32 userId, String name, Page page, Int32 customerId)
        {
            UserId = userId;
            Name = name;
            Page = page;
            CustomerId = customerId;
        }

        public Int32 Id { get; set; }
        public Int32 UserId { get; set; }
        public String Name { get; set; }
        public Int32 PageId { get; set; }
        public Int32? DisplayOrder { get; set; }

        public Int32 CustomerId { get; set; }
        public Int32? ProjectId { get; set; }

        public Int32? Id1 { get; set; }
        public Int32? Id2 { get; set; }
        public Int32? Id3 { get; set; }
        public Int32? Id4 { get; set; }
		
		/// <summary>
		/// True when EntityIdManager does not recognize Id as belonging to a persisted entity, so a
		/// new favorite is told apart by its Id alone.
		/// </summary>
		internal Boolean IsNew
		{
			get { return !EntityIdManager.IsIdForPersistedEntity(Id); }
		}

		/// <summary>
		/// Page and PageId share one stored integer. The cast does not check that the number is a
		/// defined Page member.
		/// </summary>
		public Page Page
		{
			get => (Page)PageId;
			set => PageId = (int)value;
		}
    }
}
