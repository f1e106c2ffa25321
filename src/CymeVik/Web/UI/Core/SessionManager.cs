/*
 * Per-user objects live in ASP.NET session state under fixed keys. Each getter reads its key,
 * creates and stores a new object on the first access, and returns the stored one after that.
 * UserPreference is built from UserPreferences, which loads preferences for the current principal
 * and falls back to a dummy when that load fails.
 */
using CymeVik.Business.UserNS;
using CymeVik.Web.UI.Core.CachedData;
using CymeVik.Web.UI.FileUpload;
using CymeVik.Web.UI.Security;
using System.Web;
using System.Web.SessionState;

namespace CymeVik.Web.UI.Core
{
    public class SessionManager
    {
        #region Private fields

        /// <summary>
        /// Session keys; changing one orphans data already stored under the old key for existing
        /// sessions.
        /// </summary>
        private const string DataCacheKey = "DataCache";
        private const string PageHistoryKey = "PageHistory";
        private const string UserPreferenceKey = "UserPreference";
        private const string FileUploadCollectionKey = "FileUploadCollection";

        #endregion

        #region Public properties

        public DataCache DataCache
        {
            get
            {
                // Only this getter checks for a missing session before indexing it.
                if (Session == null)
                {
                    throw new System.Exception("Attempt to get DataCache from Session, but no " + "'HttpContext.Current.Session' exists");
                }
                var dataCache = (DataCache)Session[DataCacheKey];
                if (dataCache == null)
                {
                    dataCache = new DataCache();
                    Session[DataCacheKey] = dataCache;
                }
                return dataCache;
            }
        }

        public FileUploadCollection FileUploadCollection
        {
            get
            {
                if (Session[FileUploadCollectionKey] == null)
                {
                    Session[FileUploadCollectionKey] = new FileUploadCollection();
                }
                return (FileUploadCollection)Session[FileUploadCollectionKey];
            }
        }

        public PageHistory PageHistory
        {
            get
            {
                var pageHistory = (PageHistory) Session[PageHistoryKey];
                if (pageHistory == null)
                {
                    pageHistory = new PageHistory();
                    Session[PageHistoryKey] = pageHistory;
                }
                return pageHistory;
            }
        }

        public UserPreference UserPreference
        {
            get
            {
                var userPreference = (UserPreference) Session[UserPreferenceKey];
                if (userPreference == null)
                {
                    // The first access per session triggers a preference load; later reads reuse
                    // the stored object until the setter replaces it.
                    userPreference = new UserPreference(UserPreferences);
                    Session[UserPreferenceKey] = userPreference;
                }
                return userPreference;
            }
            set
            {
                // Setting null makes the next read build a fresh instance.
                Session[UserPreferenceKey] = value;
            }
        }
        public IUserPreferences UserPreferences
        {
            get
            {
                IUserPreferences userPreferences;
                // Any exception, for example from a null principal before sign-in, yields the
                // dummy preferences instead of propagating.
                try
                {
                    var principal = CymeVikPrincipal.Current;
                    userPreferences = UserPreferenceManager.SelectUserPreferences(principal.Session.CustomerId, principal.UserId);
                }
                catch (System.Exception)
                {
                    //This exception occurs before user authentication
                    userPreferences = new DummyUserPreferences();
                }
                return userPreferences;
            }

        }

        protected HttpSessionState Session
        {
            // Read fresh on every access, so it always refers to the current request's session.
            get { return HttpContext.Current.Session; }
        }

        #endregion
    }
}
