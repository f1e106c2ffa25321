/*
 * Keeps a stack of visited URLs, pushing a URL only when it differs from the one on top, and
 * redirects the current response to the top entry or to the entry under it.
 */
using System.Collections.Generic;
using System.Web;

namespace CymeVik.Web.UI.Core
{
    public class PageHistory
    {
        private readonly Stack<string> _history = new Stack<string>();

        public void Add(string url)
        {
            // Only the top entry is compared: Add("a"), Add("a"), Add("b"), Add("a") leaves three
            // entries, a, b, a.
            if (_history.Count == 0 || _history.Peek() != url)
            {
                _history.Push(url);
            }
        }

        public void Clear()
        {
            _history.Clear();
        }

        public string CurrentPage
        {
            get
            {
                // An empty history gives an empty string rather than null, so callers can test its
                // text without a null check.
                return _history.Count > 0 ? _history.Peek() : ""; 
            }
        }

        public void RemoveCurrent()
        {
            // Stack.Pop throws InvalidOperationException when the history is empty.
            _history.Pop();
        }

        public void ToCurrentPage()
        {
            HttpContext.Current.Response.Redirect(CurrentPage);
        }

        public void ToPreviousPage()
        {
            // Needs at least two entries. The first Pop drops the current page and the second
            // takes the previous one, which also leaves the stack.
            _history.Pop();
            string url = _history.Pop();
            HttpContext.Current.Response.Redirect(url);
        }
    }
}
