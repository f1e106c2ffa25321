using CymeVik.Business.Services;
using CymeVik.Business.Services.Locator;
using CymeVik.Common.Core.Enums;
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
            ServiceLocator<IUserServices>.Instance.DeleteFavorite(favoritePageId);
        }

        [CymeVikAuthorize(UserPermission.Administrator)]
        [Route("customers/{customerId:int}/users/{userId:int}/favorite-pages")]
        public IEnumerable<FavoritePageModel> GetList(int customerId, int userId)
        {
            // Deferred projection; models are created when the response is enumerated.
            return ServiceLocator<IUserServices>.Instance.GetFavoritePages(userId).Select(f => new FavoritePageModel(f));
        }

        [CymeVikAuthorize(UserPermission.Administrator)]
        [Route("customers/{customerId:int}/users/{userId:int}/favorite-pages")]
        public FavoritePageModel Post(int customerId, int userId, FavoritePageModel model)
        {
            // Post passes 0 as the favorite page id where Put passes the route id; Save handles
            // both.
            var f = model.ToBusinessObject(userId, customerId, 0);
            ServiceLocator<IUserServices>.Instance.Save(f);
            return new FavoritePageModel(f);
        }

        [CymeVikAuthorize(UserPermission.Administrator)]
        [Route("customers/{customerId:int}/users/{userId:int}/favorite-pages/{favoritePageId:int}")]
        public FavoritePageModel Put(int customerId, int userId, int favoritePageId, FavoritePageModel model)
        {
            var f = model.ToBusinessObject(userId, customerId, favoritePageId);
            ServiceLocator<IUserServices>.Instance.Save(f);
            return new FavoritePageModel(f);
        }
    }
}
