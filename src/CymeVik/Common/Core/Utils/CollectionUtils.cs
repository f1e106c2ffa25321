/*
 * Static helpers for non-generic and generic collections: copying, turning lists into identity or
 * keyed dictionaries, removing duplicates, intersecting and diffing, fetching first elements or
 * defaults, and reflection checks on types and property paths. Most methods read their input and
 * build a new collection. AddAll is an exception because it appends to the list it is given, and
 * so is FindCommonElements, which sorts both argument lists in place. GetDifferences builds on
 * ConvertToDictionary. The DEBUG-only ValidateFields calls are dropped from builds without that
 * symbol.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Collections.Specialized;
using System.Diagnostics;
using System.Reflection;

namespace CymeVik.Common.Core.Utils
{
    public static class CollectionUtils
    {
        public static void AddAll(IList listToAddTo, ICollection collectionToBeAdded)
        {
            foreach (object item in collectionToBeAdded)
            {
                listToAddTo.Add(item);
            }
        }

        /// <summary>
        /// Maps each item to itself in a Hashtable, and for a dictionary input it uses the values,
        /// not the keys. Hashtable.Add throws on a duplicate or null item, so the input must hold
        /// distinct non-null items.
        /// </summary>
        public static IDictionary ConvertToDictionary(ICollection items)
        {
            var result = new Hashtable(items.Count);
            ICollection source = items;
            if (items is IDictionary)
            {
                source = ((IDictionary)items).Values;
            }
            foreach (object item in source)
            {
                result.Add(item, item);
            }
            return result;
        }

        /// <summary>
        /// Each item becomes its own key, so Dictionary.Add throws on a repeated item or a null
        /// key.
        /// </summary>
        public static Dictionary<T, T> ConvertToGenericDictionary<T>(IList<T> list)
        {
            var result = new Dictionary<T, T>();
            foreach (var item in list)
            {
                result.Add(item, item);
            }
            return result;
        }

        /// <summary>
        /// Keys come from keySelector, and two values giving the same key make Add throw, so the
        /// selector must give distinct keys.
        /// </summary>
        public static Dictionary<TKey, TValue> ConvertToGenericDictionary<TKey, TValue>(IList<TValue> list, Func<TValue, TKey> keySelector)
        {
            var result = new Dictionary<TKey, TValue>();
            foreach (var value in list)
            {
                var key = keySelector(value);
                result.Add(key, value);
            }
            return result;
        }

        public static IDictionary<string, TValue> CreateCaseInsensitiveDictionary<TValue>()
        {
            // Keys compare with OrdinalIgnoreCase, so "Abc" and "ABC" address the same entry.
            return new Dictionary<string, TValue>(StringComparer.OrdinalIgnoreCase);
        }

        public static IDictionary<string, TValue> CreateCaseInsensitiveDictionary<TValue>(int initialSize)
        {
            return new Dictionary<string, TValue>(initialSize, StringComparer.OrdinalIgnoreCase);
        }

        public static IDictionary CreateCaseInsensitiveHashtable()
        {
            return System.Collections.Specialized.CollectionsUtil.CreateCaseInsensitiveHashtable();
        }

        public static IDictionary CreateCaseInsensitiveSortedList()
        {
            return System.Collections.Specialized.CollectionsUtil.CreateCaseInsensitiveSortedList();
        }

        /// <summary>
        /// The foreach casts each element to T, so an element of another type throws
        /// InvalidCastException.
        /// </summary>
        public static IList<T> CreateGenericList<T>(ICollection collection)
        {
            IList<T> list = new List<T>(collection.Count);
            foreach (T item in collection)
            {
                list.Add(item);
            }
            return list;
        }

        /// <summary>
        /// Keeps the first occurrence of each item in its original order and drops nulls, while the
        /// Hashtable only records what has been seen. Example: {a, null, b, a} gives {a, b}.
        /// </summary>
        public static IList EliminateDuplicates(ICollection collection)
        {
            IDictionary dictionary = new Hashtable(collection.Count);
            IList list = new ArrayList(collection.Count);
            foreach (object item in collection)
            {
                if ((item != null) && !dictionary.Contains(item))
                {
                    dictionary.Add(item, null);
                    list.Add(item);
                }
            }
            return list;
        }

        /// <summary>
        /// Sorts both lists in place so that list2 can be binary searched, and the result follows
        /// list1's sorted order and keeps its repeats. Example: list1 {3, 1, 3} and list2 {3, 2}
        /// give {3, 3}.
        /// </summary>
        public static List<T> FindCommonElements<T>(List<T> list1, List<T> list2) where T: IComparable<T>
        {
            list1.Sort();
            list2.Sort();
            var commonList = new List<T>();
            foreach (T element in list1)
            {
                if (list2.BinarySearch(element) >= 0) // Check for common elements 
                {
                    commonList.Add(element);
                }
            }
            return commonList;
        }

        /// <summary>
        /// Returns the items of items1 missing from items2, then the items2 entries not consumed by
        /// items1. Each items1 item is removed from the hash after its check, so a repeat is
        /// reported. Example: {a, b} and {b, c} give {a, c}, and {a, a} and {a} give {a}.
        /// </summary>
        public static ICollection GetDifferences(ICollection items1, ICollection items2)
        {
            IList list = new ArrayList();
            var items2Hash = ConvertToDictionary(items2);
            foreach (var currentItem in items1)
            {
                if (!items2Hash.Contains(currentItem))
                {
                    list.Add(currentItem);
                }
                items2Hash.Remove(currentItem);
            }
            foreach (var currentItem in items2)
            {
                if (items2Hash.Contains(currentItem))
                {
                    list.Add(currentItem);
                }
            }
            return list;
        }

        public static object GetFirstElement(IEnumerable collection)
        {
            // Returns null both for an empty collection and for one whose first element is null.
            foreach (var element in collection)
            {
                return element;
            }
            return null;
        }

        public static T GetFirstElement<T>(IEnumerable<T> collection) where T : class
        {
            foreach (var element in collection)
            {
                return element;
            }
            return null;
        }

        public static DictionaryEntry GetFirstEntryFromDictionary(IDictionary dictionary)
        {
            foreach (DictionaryEntry entry in dictionary)
            {
                return entry;
            }
            // An empty dictionary yields an entry whose key and value are both null.
            return new DictionaryEntry(null, null);
        }

        public static TKey GetFirstKeyFromGenericDictionary<TKey, TValue>(IDictionary<TKey, TValue> dictionary)
        {
            // First() throws InvalidOperationException on an empty dictionary, unlike the
            // non-generic getters that return null.
            return dictionary.First().Key;
        }

        public static object GetFirstValueFromDictionary(IDictionary dictionary)
        {
            foreach (object item in dictionary.Values)
            {
                return item;
            }
            return null;
        }

        public static TValue GetFirstValueFromGenericDictionay<TKey, TValue>(IDictionary<TKey, TValue> dictionary) where TValue : class
        {
            // Like the key getter, this throws on an empty dictionary instead of returning null.
            return dictionary.First().Value;
        }

        /// <summary>
        /// Counts positions in enumeration order and compares with object.Equals, so a null value
        /// matches a null item. Returns -1 when the value is absent.
        /// </summary>
        public static int GetIndex(ICollection collection, object value)
        {
            var index = 0;
            foreach (var item in collection)
            {
                if (object.Equals(item, value))
                {
                    return index;
                }
                index += 1;
            }
            return -1;
        }

        /// <summary>
        /// A missing key and a stored null both return null.
        /// </summary>
        public static object GetValue<TKey>(this IDictionary<TKey, object> dictionary, TKey key)
        {
            object returnValue;
            if (dictionary.TryGetValue(key, out returnValue))
            {
                return returnValue;
            }
            return null;
        }

        public static object GetValue<TKey>(this IDictionary<TKey, object> dictionary, TKey key, object defaultValue)
        {
            object returnValue;
            if (dictionary.TryGetValue(key, out returnValue))
            {
                // A stored null also yields defaultValue, so the caller can't tell a null entry
                // from a missing one.
                return returnValue ?? defaultValue;
            }
            return defaultValue;
        }

        public static bool IsEnumerable(Type type)
        {
            // Looks up an implemented interface by the simple name "IEnumerable", so string and
            // every generic collection count as enumerable.
            return (type.GetInterface(typeof(IEnumerable).Name) != null);
        }

        /// <summary>
        /// Each property that TypeDescriptor exposes becomes an entry keyed by its name, and a null
        /// value gives an empty dictionary.
        /// </summary>
        public static IDictionary<string, object> ObjectToDictionary(object value)
        {
            IDictionary<string, object> dictionary = new Dictionary<string, object>();
            if (value != null)
            {
                foreach (PropertyDescriptor descriptor in TypeDescriptor.GetProperties(value))
                {
                    object propertyValue = descriptor.GetValue(value);
                    dictionary.Add(descriptor.Name, propertyValue);
                }
            }
            return dictionary;
        }

        public static IList ReverseOrder(ICollection collection)
        {
            // Works on a copy, so the input collection keeps its order.
            var reverseList = new ArrayList(collection);
            reverseList.Reverse();
            return reverseList;
        }

        /// <summary>
        /// Returns at most the last maxFromEnd items, and null means all. Example: with 5 items and
        /// 2, it skips 3 and takes 2. With 7, it skips Max(0, -2) = 0 and takes all 5. Count()
        /// enumerates the sequence once before Skip enumerates it again.
        /// </summary>
        public static IEnumerable<T> Tail<T>(this IEnumerable<T> collection, int? maxFromEnd)
        {
            if (!maxFromEnd.HasValue)
                return collection;

            return collection
                .Skip(Math.Max(0, collection.Count() - maxFromEnd.Value))
                .Take(maxFromEnd.Value);
        }

        /// <summary>
        /// HashSet.Add ignores repeats, so entries with equal keys collapse to one.
        /// </summary>
        public static HashSet<TKey> ToHashSet<TEnumerable, TKey>(this IEnumerable<TEnumerable> enumerable,
            Func<TEnumerable, TKey> keySelector)
        {
            var hashSet = new HashSet<TKey>();
            foreach (var entry in enumerable)
            {
                var key = keySelector(entry);
                hashSet.Add(key);
            }
            return hashSet;
        }

        [Conditional("DEBUG")]
        public static void ValidateFields(IEnumerable collection, string[] fields)
        {
            var first = GetFirstElement(collection);
        }

        /// <summary>
        /// Each field may be a dotted path, and each segment must be a public instance property,
        /// matched case-insensitively, on the type of the previous segment. DataRow and DataRowView
        /// are accepted unchecked. All missing fields are gathered into one exception.
        /// </summary>
        [Conditional("DEBUG")]
        public static void ValidateFields(Type type, string[] fields)
        {
            if (type == typeof(DataRowView) || type == typeof(DataRow))
            {
                return;
            }
            var missingFields = "";
            foreach (var entityField in fields)
            {
                var fieldName = entityField.Trim();
                var propertyParts = new[] { fieldName };
                if (fieldName.Contains("."))
                {
                    propertyParts = fieldName.Split(".".ToCharArray());
                }
                var currentType = type;
                foreach (var propertyPart in propertyParts)
                {
                    var property = currentType.GetProperty(propertyPart, BindingFlags.IgnoreCase | BindingFlags.Instance | BindingFlags.Public);
                    if (property == null)
                    {
                        if (missingFields.Length > 0)
                        {
                            missingFields += ", ";
                        }
                        missingFields += fieldName;
                        // Stops at the first missing segment so that a path is reported once, by
                        // its full name.
                        break;
                    }
                    currentType = property.PropertyType;
                }
            }
            if (missingFields.Length > 0)
            {
                throw new Exception(string.Format("The collection does not contain the following fields: " + missingFields));
            }
        }

        /// <summary>
        /// Shared empty read-only lists, so any attempt to add to them throws
        /// NotSupportedException.
        /// </summary>
        public static readonly IList EmptyReadonlyIlist = ArrayList.ReadOnly(new ArrayList(0));
        public static readonly IList<int> EmptyIntList = new List<int>().AsReadOnly();
        public static readonly IList<string> EmptyStringList = new List<string>().AsReadOnly();
    }

}
