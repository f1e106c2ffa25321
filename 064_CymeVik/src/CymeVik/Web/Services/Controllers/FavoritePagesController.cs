/*
 * Administrator-only HTTP endpoints to list, create, update and delete one user's favorite pages
 * under a customer and user route. Each action reaches the user services through the service
 * locator. Delete and update first call ValidateOwner, which reloads the user's favorites and
 * rejects ids that don't belong to that user and customer.
 */
using CymeVik.Business.Services;
using CymeVik.Business.Services.Locator;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Errors;
using CymeVik.Web.Services.Core;
using CymeVik.Web.Services.Models;
using System.Collections.Generic;
using System.Linq;
using System.Web.Http;

namespace CymeVik.Web.Services.Controllers
{
    public class FavoritePagesController : ApiController
    {
        [CymeVikAuthorize(UserPermission.Administrator)]
        [Route("customers/{customerId:int}/users/{userId:int}/favorite-pages/{favoritePageId:int}")]
        public void Delete(int customerId, int userId, int favoritePageId)
        {
            ValidateOwner(customerId, userId, favoritePageId);
            ServiceLocator<IUserServices>.Instance.DeleteFavorite(favoritePageId);
        }

        [CymeVikAuthorize(UserPermission.Administrator)]
        [Route("customers/{customerId:int}/users/{userId:int}/favorite-pages")]
        public IEnumerable<FavoritePageModel> GetList(int customerId, int userId)
        {
            // Each business favorite found for userId is wrapped in a FavoritePageModel; Select is
            // deferred, so the wrapping runs when the response enumerates the sequence.
            return ServiceLocator<IUserServices>.Instance.GetFavoritePages(userId).Select(f => new FavoritePageModel(f));
        }

        [CymeVikAuthorize(UserPermission.Administrator)]
        [Route("customers/{customerId:int}/users/{userId:int}/favorite-pages")]
        public FavoritePageModel Post(int customerId, int userId, FavoritePageModel model)
        {
            // An id of 0 is passed for a new favorite, so there is nothing to check ownership
            // against; the returned model is built after Save, from the object's state at that
            // point.
            var f = model.ToBusinessObject(userId, customerId, 0);
            ServiceLocator<IUserServices>.Instance.Save(f);
            return new FavoritePageModel(f);
        }

        [CymeVikAuthorize(UserPermission.Administrator)]
        [Route("customers/{customerId:int}/users/{userId:int}/favorite-pages/{favoritePageId:int}")]
        public FavoritePageModel Put(int customerId, int userId, int favoritePageId, FavoritePageModel model)
        {
            // The check runs before the route id is applied, so a request can't overwrite a
            // favorite from another user or customer.
            ValidateOwner(customerId, userId, favoritePageId);
            var f = model.ToBusinessObject(userId, customerId, favoritePageId);
            ServiceLocator<IUserServices>.Instance.Save(f);
            return new FavoritePageModel(f);
        }

        private static void ValidateOwner(int customerId, int userId, int favoritePageId)
        {
            // A match needs both the id and the customer id; an empty list or any mismatch throws,
            // and the caller stops before changing anything.
            if (!ServiceLocator<IUserServices>.Instance.GetFavoritePages(userId).Any(f => f.Id == favoritePageId && f.CustomerId == customerId))
            {
                throw new WebApiException(ErrorDefinition.Legacy.Unauthorized.ToError());
            }
        }
    }
}
