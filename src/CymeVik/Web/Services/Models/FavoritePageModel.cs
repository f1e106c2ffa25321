/*
 * Holds a user's favorite page and converts between it and the business FavoritePage. Reading
 * copies every field. Writing takes the user, customer and stored id from the caller instead of
 * from the model.
 */
using CymeVik.Business.Users;
using CymeVik.Common.Core.Enums;

namespace CymeVik.Web.Services.Models
{
    public class FavoritePageModel
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public Page Page { get; set; }
        public int? DisplayOrder { get; set; }
        public int? ProjectId { get; set; }
        /// <summary>
        /// These four nullable ids are passed through unchanged in both directions.
        /// </summary>
        public int? Id1 { get; set; }
        public int? Id2 { get; set; }
        public int? Id3 { get; set; }
        public int? Id4 { get; set; }

        public FavoritePageModel()
        { }

        public FavoritePageModel(FavoritePage favoritePage)
        {
            Id = favoritePage.Id;
            Name = favoritePage.Name;
            Page = favoritePage.Page;
            DisplayOrder = favoritePage.DisplayOrder;
            ProjectId = favoritePage.ProjectId;
            Id1 = favoritePage.Id1;
            Id2 = favoritePage.Id2;
            Id3 = favoritePage.Id3;
            Id4 = favoritePage.Id4;
        }

        /// <summary>
        /// The model's own Id is ignored. For example, ToBusinessObject(7, 3) gives a page for user
        /// 7 and customer 3 with Id 0, while an existing page keeps its id only if favoritePageId
        /// is passed.
        /// </summary>
        public FavoritePage ToBusinessObject(int userId, int customerId, int favoritePageId = 0)
        {
            return new FavoritePage(userId, Name, Page, customerId)
            {
                Id = favoritePageId,
                DisplayOrder = DisplayOrder,
                ProjectId = ProjectId,
                Id1 = Id1,
                Id2 = Id2,
                Id3 = Id3,
                Id4 = Id4
            };
        }

    }
}
