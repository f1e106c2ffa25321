/*
 * Holds one saved favorite page of a user, with its customer, optional project, display order and
 * four optional ids. Page has no field of its own: it is cast to and from PageId, so setting
 * either one changes the other. IsNew asks EntityIdManager whether Id belongs to a persisted
 * entity.
 */
using CymeVik.Common.Core.Entities;
using CymeVik.Common.Core.Enums;

namespace CymeVik.Business.Users {

    public class FavoritePage {
        public int Id { get; set; }
        public int UserId { get; set; }
        public string Name { get; set; }
        public int PageId { get; set; }
        public int? DisplayOrder { get; set; }
        public int CustomerId { get; set; }
        public int? ProjectId { get; set; }
        public int? Id1 { get; set; }
        public int? Id2 { get; set; }
        public int? Id3 { get; set; }
        public int? Id4 { get; set; }
        internal bool IsNew { get { return !EntityIdManager.IsIdForPersistedEntity(Id); } }
        public Page Page {
            get {
                return (Page)PageId;
            }
            set {
                PageId = (int)value;
            }
        }

        public FavoritePage() {
        }
        public FavoritePage(int userId, string name, Page page, int customerId) {
            UserId = userId;
            Name = name;
            this.Page = page;
            CustomerId = customerId;
        }
    }
}
