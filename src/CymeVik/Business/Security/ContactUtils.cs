/*
 * Extension methods that narrow a contact sequence by whitespace-separated search terms and then
 * order it by a named column. FilterAndSort splits the query and turns an empty field name into
 * null, which FilterByAllFields reads as "search every field". The filtered sequence then goes to
 * Sort, which picks its key selectors from the same field names. The results are deferred LINQ
 * queries, so filtering and sorting run only when the caller enumerates them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CymeVik.Common.Core;

namespace CymeVik.Business.Security
{
	public static class ContactUtils
	{
		public static IEnumerable<Contact> FilterAndSort(this IEnumerable<Contact> contacts, string query, string queryField, PagingParameters pagingParameters)
		{
			// A null separator array splits on whitespace, and RemoveEmptyEntries drops the gaps,
			// so "  a  b " gives ["a","b"]. A query made only of spaces gives an empty array, and
			// FilterByAllFields then matches no contact.
			var terms = string.IsNullOrEmpty(query) ? null : query.Split((string[])null, StringSplitOptions.RemoveEmptyEntries);

			if (string.IsNullOrEmpty(queryField))
			{
				queryField = null;
			}

			// pagingParameters is dereferenced here without a null check.
			return FilterByAllFields(contacts, terms, queryField).Sort(pagingParameters.SortExpression, pagingParameters.SortReversed);
		}

		internal static IEnumerable<Contact> FilterByAllFields(this IEnumerable<Contact> contacts, string[] terms, string queryField)
		{
			if (terms == null)
			{
				return contacts;
			}

			// A queryField that matches none of the four names leaves every flag false, so no
			// contact matches any term.
			bool searchOnReferenceId = queryField == null || "ReferenceId".Equals(queryField, StringComparison.OrdinalIgnoreCase);
			bool searchOnSubjectsName = queryField == null || "SubjectsName".Equals(queryField, StringComparison.OrdinalIgnoreCase);
			bool searchOnUsersName = queryField == null || "UsersName".Equals(queryField, StringComparison.OrdinalIgnoreCase);
			bool searchOnUsername = queryField == null || "Username".Equals(queryField, StringComparison.OrdinalIgnoreCase);

			// Yields one (contact, term) pair for each term that hits at least one enabled field;
			// a term found in two fields still yields a single pair.
			var query = from c in contacts
						from t in terms
						where (searchOnReferenceId && c.ReferenceId?.IndexOf(t, StringComparison.OrdinalIgnoreCase) >= 0) ||
							(searchOnSubjectsName && c.SubjectsFirstName?.IndexOf(t, StringComparison.OrdinalIgnoreCase) >= 0) ||
							(searchOnSubjectsName && c.SubjectsLastName?.IndexOf(t, StringComparison.OrdinalIgnoreCase) >= 0) ||
							(searchOnUsersName && c.UsersFirstName?.IndexOf(t, StringComparison.OrdinalIgnoreCase) >= 0) ||
							(searchOnUsersName && c.UsersLastName?.IndexOf(t, StringComparison.OrdinalIgnoreCase) >= 0) ||
							(searchOnUsername && c.Username?.IndexOf(t, StringComparison.OrdinalIgnoreCase) >= 0)
						select new { c, t };
			// A UserId is kept only when its pair count equals the number of terms. With terms
			// "ann lee", a contact that matches both terms has a group of 2, which equals
			// terms.Length.
			var keys = query.GroupBy(a => a.c.UserId).Where(grouping => grouping.Count() == terms.Length).Select(grouping => grouping.Key);
			// keys is deferred and is re-run for each contact tested; the result keeps the input
			// order of contacts.
			return contacts.Where(c => keys.Contains(c.UserId));
		}

		internal static IEnumerable<Contact> Sort(this IEnumerable<Contact> contacts, string sortExpression, bool sortReversed)
		{
			// An empty or null sort expression leaves the filtered order unchanged.
			if (string.IsNullOrEmpty(sortExpression))
			{
				return contacts;
			}

			var orderedEnumerable = sortReversed ? contacts.OrderByDescending(InitialSortingKeySelector(sortExpression)) : contacts.OrderBy(InitialSortingKeySelector(sortExpression));

			// Only the two name columns get a second key, so equal first names are ordered by last
			// name; reversal applies to both keys.
			return sortExpression.Equals("SubjectsName", StringComparison.OrdinalIgnoreCase) || sortExpression.Equals("UsersName", StringComparison.OrdinalIgnoreCase)
				? sortReversed ? orderedEnumerable.ThenByDescending(SecondSortingKeySelector(sortExpression)) : orderedEnumerable.ThenBy(SecondSortingKeySelector(sortExpression))
				: orderedEnumerable;
		}

		/// <summary>
		/// Returns null for other expressions, but Sort calls it only for SubjectsName and
		/// UsersName.
		/// </summary>
		private static Func<Contact, string> SecondSortingKeySelector(string sortExpression)
		{
			return c =>
			{
				if (sortExpression.Equals("SubjectsName", StringComparison.OrdinalIgnoreCase)) return c.SubjectsLastName;
				return sortExpression.Equals("UsersName", StringComparison.OrdinalIgnoreCase) ? c.UsersLastName : null;
			};
		}

		/// <summary>
		/// The expression is compared case-insensitively inside the lambda, once per element. Any
		/// non-empty expression other than ReferenceId, SubjectsName or UsersName sorts by
		/// Username.
		/// </summary>
		private static Func<Contact, string> InitialSortingKeySelector(string sortExpression)
		{
			return c =>
			{
				if (sortExpression.Equals("ReferenceId", StringComparison.OrdinalIgnoreCase)) return c.ReferenceId;
				if (sortExpression.Equals("SubjectsName", StringComparison.OrdinalIgnoreCase)) return c.SubjectsFirstName;
				return sortExpression.Equals("UsersName", StringComparison.OrdinalIgnoreCase) ? c.UsersFirstName : c.Username;
			};
		}
	}
}
