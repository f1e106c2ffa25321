/*
 * Typed access to the current ASP.NET session. The session is captured from HttpContext.Current
 * when the manager is built, so an instance reads the session of the request that created it.
 * DataCache, FileUploadCollection, PageHistory and UserPreference are created on their first read
 * and stored back, so later reads in the same session get the same object. AuthorizationContext is
 * a plain get and set.
 */
using System.Web;
using System.Web.SessionState;
using CymeVik.Business.UserNS;
using CymeVik.Web.UI.Core.CachedData;
using CymeVik.Web.UI.FileUpload;

namespace CymeVik.Web.UI.Core
{
    public class SessionManager
    {
        public const string AuthorizationContextKey = "AuthorizationContext";

        private const string DataCacheKey = "DataCache";

        private const string PageHistoryKey = "PageHistory";

        private const string UserPreferenceKey = "UserPreference";

        private const string FileUploadCollectionKey = "FileUploadCollection";

        private readonly HttpSessionState _session;

        public AuthorizationContext AuthorizationContext
        {
            // Returns null until a context has been stored.
            get { return (AuthorizationContext) _session[AuthorizationContextKey]; }
            set { _session[AuthorizationContextKey] = value; }
        }

        public DataCache DataCache
        {
            get
            {
                DataCache dataCache = (DataCache) Session[DataCacheKey];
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
                return (FileUploadCollection) Session[FileUploadCollectionKey];
            }
        }

        public PageHistory PageHistory
        {
            get
            {
                PageHistory pageHistory = (PageHistory) Session[PageHistoryKey];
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
                UserPreference preference = (UserPreference) _session[UserPreferenceKey];
                // On the first read, preferences are loaded for the signed-in user, and the
                // wrapped result is cached in session.
                if (preference == null)
                {
                    IUserPreferences preferences;
                    try
                    {
                        // Any exception falls back to DummyUserPreferences, including the null
                        // reference thrown when no AuthorizationContext is stored. That fallback
                        // is then cached and used for the rest of the session unless the setter
                        // replaces it.
                        preferences = UserPreferenceManager.SelectUserPreferences(AuthorizationContext.UserId);
                    }
                    catch
                    {
                        preferences = new DummyUserPreferences();
                    }

                    preference = new UserPreference(preferences);
                    _session[UserPreferenceKey] = preference;
                }

                return preference;
            }
            // Setting null makes the next read load preferences again.
            set { _session[UserPreferenceKey] = value; }
        }

        protected HttpSessionState Session
        {
            get { return _session; }
        }

        internal SessionManager()
        {
            // Requires HttpContext.Current to be set, since its Session is read here.
            _session = HttpContext.Current.Session;
        }
    }
}
