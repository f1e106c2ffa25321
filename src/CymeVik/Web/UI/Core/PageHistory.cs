/*
 * Keeps a stack of visited URLs so pages can go back. Add skips a URL equal to the top entry,
 * while AddCurrent pushes the request URL unconditionally.
 */
using System.Collections.Generic;
using System.Web;
using CymeVik.Common.Core;
using CymeVik.Business.Config;
using CymeVik.Web.UI.Navigation;

namespace CymeVik.Web.UI.Core
{
	public class PageHistory
	{
		private readonly Stack<string> _history = new Stack<string>();

		public void Add(string url)
		{
			// Only the top entry is compared, so A, B, A is kept as three entries.
			if (_history.Count == 0 || _history.Peek() != url)
			{
				_history.Push(url);
			}
		}

		public void AddCurrent()
		{
			_history.Push(HttpContext.Current.Request.Url.ToString());
		}

		public void Clear()
		{
			_history.Clear();
		}

		public string CurrentPage
		{
			get
			{
				if (_history.Count > 0)
				{
					return _history.Peek();
				}

				// An empty string means no page is recorded.
				return "";
			}
		}

		public void RemoveCurrent()
		{
			// Throws InvalidOperationException when the history is empty.
			_history.Pop();
		}

		public void ToCurrentPage()
		{
			HttpContext.Current.Response.Redirect(CurrentPage);
		}

		public void ToPreviousPage()
		{
			// Removes both the current and the previous entry, so at least two entries are needed
			// or Pop throws. The redirected page has to add itself again.
			_history.Pop();
			string previousPage = _history.Pop(); ;
			HttpContext.Current.Response.Redirect(previousPage);
		}

        public UrlCreator GetPreviousPage()
		{
			// Like ToPreviousPage, it removes both entries, and it returns a UrlCreator for the
			// previous page instead of redirecting.
			_history.Pop();
            var previousPage = _history.Pop();
            return new UrlCreator("", previousPage, new ParameterCollection(ApplicationContext.CymeVikSettings.EncryptParameters));
		}
	}
}
