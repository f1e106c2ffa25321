/*
 * Popup form of UpdateEntityBasePage<T>. Its constructor turns off page-history reset, history
 * recording and cache reset, and the class implements IDoNotEnforcePageId.
 */
using CymeVik.Web.UI.Core.Pages;

namespace CymeVik.Web.UI.Core.Pages {
    public abstract class PopupUpdateEntityBasePage<T> : UpdateEntityBasePage<T>, IDoNotEnforcePageId {
        protected PopupUpdateEntityBasePage() {
            ResetPageHistory = false;
            AddToHistory = false;
            ResetCache = false;
        }
    }
}
