/*
 * Static helpers for non-generic and generic collections. They turn lists into dictionaries or
 * sets keyed by their items, pick first elements, drop duplicates, find intersections and
 * symmetric differences, and create case-insensitive dictionaries. They also read object
 * properties into a dictionary and, in debug builds, check that property paths exist on a type.
 * Most helpers build a fresh collection; AddAll adds to its target, and FindCommonElements sorts
 * both inputs in place. ConvertToDictionary and both ConvertToGenericDictionary overloads use Add,
 * so a duplicate key throws, while EliminateDuplicates and ToHashSet skip repeats.
 */
namespace CymeVik.Common.Core.Utils
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Collections.Specialized;
    using System.ComponentModel;
    using System.Data;
    using System.Diagnostics;
    using System.Linq;
    using System.Reflection;

    public static class CollectionUtils
    {
        /// <summary>
        /// These empties are shared read-only instances; adding to any of them throws
        /// NotSupportedException.
        /// </summary>
        public static readonly IList EmptyReadonlyIlist = ArrayList.ReadOnly(new ArrayList(0));

        public static readonly IList<int> EmptyIntList = new List<int>().AsReadOnly();
        public static readonly IList<string> EmptyStringList = new List<string>().AsReadOnly();

        public static void AddAll(IList listToAddTo, ICollection collectionToBeAdded)
        {
            foreach (object obj in collectionToBeAdded)
            {
                listToAddTo.Add(obj);
            }
        }

        /// <summary>
        /// Converts the collection into a dictionary, the key and value of the dictionary being the object.
        /// </summary>
        /// <param name="items">The items to be converted.</param>
        public static IDictionary ConvertToDictionary(ICollection items)
        {
            IDictionary results = new Hashtable(items.Count);
            ICollection itemsToBeIterated = items;
            // For a dictionary input, its values, not its DictionaryEntry pairs, become both keys
            // and values of the result. Duplicate or null items make Hashtable.Add throw.
            if (items is IDictionary)
            {
                itemsToBeIterated = ((IDictionary)items).Values;
            }
            foreach (object item in itemsToBeIterated)
            {
                results.Add(item, item);
            }
            return results;
        }

        public static Dictionary<T, T> ConvertToGenericDictionary<T>(IList<T> list)
        {
            Dictionary<T, T> dictionary = new Dictionary<T, T>();
            foreach (T item in list)
            {
                // Each item is its own key, so a repeated item throws ArgumentException.
                dictionary.Add(item, item);
            }
            return dictionary;
        }

        /// <summary>
        /// Each item is stored under the key the selector returns. For example, a selector
        /// returning an id maps 7 to the item with id 7, and two items with the same id make Add
        /// throw.
        /// </summary>
        public static Dictionary<TKey, TValue> ConvertToGenericDictionary<TKey,TValue>(IList<TValue> list, Func<TValue, TKey> keySelector)
        {
            Dictionary<TKey,TValue> dictionary = new Dictionary<TKey,TValue>();
            foreach (TValue item in list)
            {
                TKey key = keySelector(item);
                dictionary.Add(key, item);
            }
            return dictionary;
        }

        /// <summary>
        /// IDictionary this[string key], where string key 
        /// will be compared in case insensitive manner
        /// 
        /// this is just shortcut method
        /// Very useful for web properties
        /// </summary>
        public static IDictionary<string, TValue> CreateCaseInsensitiveDictionary<TValue>()
        {
            // OrdinalIgnoreCase makes "Name" and "NAME" the same key without culture rules.
            return new Dictionary<string, TValue>(StringComparer.OrdinalIgnoreCase);
        }

        /// <summary>
        /// IDictionary this[string key], where string key 
        /// will be compared in case insensitive manner
        /// 
        /// this is just shortcut method, very useful for web properties
        /// 
        /// in Web services we can specify a list of fields, which will be compared with range
        /// of columns in snapshot so, keeping that in mind size of this
        /// dictionary can be set to that number
        /// </summary>
        public static IDictionary<string, TValue> CreateCaseInsensitiveDictionary<TValue>(int initialSize)
        {
            return new Dictionary<string, TValue>(initialSize, StringComparer.OrdinalIgnoreCase);
        }

        public static IDictionary CreateCaseInsensitiveHashtable()
        {
            return CollectionsUtil.CreateCaseInsensitiveHashtable();
        }

        public static IDictionary CreateCaseInsensitiveSortedList()
        {
            return CollectionsUtil.CreateCaseInsensitiveSortedList();
        }

        public static IList<T> CreateGenericList<T>(ICollection collection)
        {
            IList<T> genericList = new List<T>(collection.Count);
            foreach (T t in collection)
            {
                genericList.Add(t);
            }
            return genericList;
        }

        public static IList EliminateDuplicates(ICollection collection)
        {
            // The Hashtable records the items already taken, so each first occurrence keeps its
            // position and nulls are dropped: [a, null, b, a] gives [a, b].
            IDictionary dictionary = new Hashtable(collection.Count);
            IList results = new ArrayList(collection.Count);
            foreach (object item in collection)
            {
                if (item != null && !dictionary.Contains(item))
                {
                    dictionary.Add(item, null);
                    results.Add(item);
                }
            }
            return results;
        }

        public static List<T> FindCommonElements<T>(List<T> list1, List<T> list2)
            where T : IComparable<T>
        {
            // Both lists are sorted in place, which BinarySearch on list2 needs, so the callers'
            // lists come back reordered. Repeats in list1 repeat in the result: [2, 2, 3] and [2]
            // give [2, 2].
            list1.Sort();
            list2.Sort();
            
            List<T> commonElements = new List<T>();
            foreach (T item in list1)
            {
                if (list2.BinarySearch(item) >= 0)
                {
                    commonElements.Add(item);
                }
            }
            return commonElements;
        }

        public static ICollection GetDifferences(ICollection items1, ICollection items2)
        {
            IList result = new ArrayList();
            // Returns the symmetric difference. Items of items1 missing from items2 are added, and
            // every items1 item is removed from the lookup, so what remains is in items2 only. For
            // example, [1, 2] and [2, 3] give [1, 3].
            IDictionary dictionary2 = ConvertToDictionary(items2);
            foreach (object item in items1)
            {
                if (!dictionary2.Contains(item))
                {
                    result.Add(item);
                }
                dictionary2.Remove(item);
            }
            foreach (object item in items2)
            {
                if (dictionary2.Contains(item))
                {
                    result.Add(item);
                }
            }
            return result;
        }

        public static object GetFirstElement(IEnumerable collection)
        {
            // Returns the first item or null, so an empty sequence and a null first item look the
            // same.
            foreach (object key in collection)
            {
                return key;
            }
            return null;
        }

        public static T GetFirstElement<T>(IEnumerable<T> collection)
            where T : class
        {
            foreach (T key in collection)
            {
                return key;
            }
            return null;
        }

        public static DictionaryEntry GetFirstEntryFromDictionary(IDictionary dictionary)
        {
            foreach (DictionaryEntry key in dictionary)
            {
                return key;
            }
            // An empty dictionary gives an entry whose key and value are both null.
            return new DictionaryEntry(null, null);
        }

        public static TKey GetFirstKeyFromGenericDictionary<TKey,TValue>(IDictionary<TKey, TValue> dictionary)
        {
            // Unlike the non-generic helpers, First throws InvalidOperationException on an empty
            // dictionary.
            return dictionary.First().Key;
        }

        public static object GetFirstValueFromDictionary(IDictionary dictionary)
        {
            foreach (object value in dictionary.Values)
            {
                return value;
            }
            return null;
        }

        public static TValue GetFirstValueFromGenericDictionay<TKey,TValue>(IDictionary<TKey, TValue> dictionary)
            where TValue : class
        {
            // Also throws on an empty dictionary rather than returning null.
            return dictionary.First().Value;
        }

        public static int GetIndex(ICollection collection, object value)
        {
            int count = 0;
            foreach (object obj in collection)
            {
                // Object.Equals handles null on either side and uses the type's own Equals
                // override; -1 means no match.
                if (Object.Equals(obj, value))
                {
                    return count;
                }
                count++;
            }
            return -1;
        }

        public static object GetValue<TKey>(this IDictionary<TKey, object> dictionary, TKey key)
        {
            object value;
            if(!dictionary.TryGetValue(key, out value))
            {
                return null;
            }
            return value;
        }

        public static object GetValue<TKey>(this IDictionary<TKey, object> dictionary, 
            TKey key, object defaultValue)
        {
            object value;
            if (!dictionary.TryGetValue(key, out value))
            {
                return defaultValue;
            }
            // A key that is present but holds null also yields defaultValue.
            return value ?? defaultValue;
        }

        public static bool IsEnumerable(Type type)
        {
            // The interface is found by its simple name, so string and every array type count as
            // enumerable.
            if (type.GetInterface(typeof(IEnumerable).Name) == null)
            {
                return false;
            }
            return true;
        }

        public static IDictionary<string,object> ObjectToDictionary(object value)
        {
            IDictionary<string, object> dictionary = new Dictionary<string, object>();
            if (value != null)
            {
                // Each descriptor TypeDescriptor reports for the object is read once and stored
                // under its name; a null object gives an empty dictionary.
                foreach (PropertyDescriptor property in TypeDescriptor.GetProperties(value))
                {
                    var propertyValue = property.GetValue(value);
                    dictionary.Add(property.Name, propertyValue);
                }
            }
            return dictionary;
        }

        public static IList ReverseOrder(ICollection collection)
        {
            // The input is copied first, so it keeps its own order.
            ArrayList reversedArray = new ArrayList(collection);
            reversedArray.Reverse();
            return reversedArray;
        }

        public static IEnumerable<T> Tail<T>(this IEnumerable<T> collection, int? maxFromEnd)
        {
            if (!maxFromEnd.HasValue) return collection;

            // Keeps at most the last maxFromEnd items. With 5 items, maxFromEnd 2 skips 3 and
            // takes 2, while 8 skips Max(0, -3) = 0 and returns all 5. A null maxFromEnd returns
            // the sequence as is; otherwise Count enumerates the source before Skip does.
            return collection.Skip(Math.Max(0, collection.Count() - maxFromEnd.Value)).Take(maxFromEnd.Value);
        }

        public static HashSet<TKey> ToHashSet<TItem, TKey>(this IEnumerable<TItem> enumerable, Func<TItem, TKey> keySelector)
        {
            // HashSet.Add ignores a key it already holds, so items sharing a key collapse to one
            // entry.
            var hashSet = new HashSet<TKey>();
            foreach (TItem item in enumerable)
            {
                var key = keySelector(item);
                hashSet.Add(key);
            }
            return hashSet;
        }

        [Conditional("DEBUG")]
        public static void ValidateFields(IEnumerable collection, string[] fields)
        {
            object firstRow = GetFirstElement(collection);
        }

        /// <summary>
        /// [Conditional("DEBUG")] removes calls to this method from non-DEBUG builds, so the check
        /// runs only in debug.
        /// </summary>
        [Conditional("DEBUG")]
        public static void ValidateFields(Type type, string[] fields)
        {
            // DataRow and DataRowView expose fields as columns rather than properties, so they are
            // not checked.
            if (type == typeof(DataRowView) || type == typeof(DataRow))
            {
                return;
            }

            string nonExistantFields = "";
            foreach (string field in fields)
            {
                string f = field.Trim();
                string[] path = new string[] { f };
                // A dotted field is followed one property at a time, ignoring case: "Owner.Name"
                // checks Owner on type and then Name on Owner's property type.
                if (f.Contains("."))
                {
                    path = f.Split(".".ToCharArray());
                }
                Type currentType = type;

                for (int i = 0; i < path.Length; i++)
                {
                    PropertyInfo p = currentType.GetProperty(path[i], BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase);
                    if (p == null)
                    {
                        if (nonExistantFields.Length > 0)
                        {
                            nonExistantFields += ", ";
                        }
                        // The whole field, not just the missing segment, is recorded, and its walk
                        // stops there.
                        nonExistantFields += f;
                        break;
                    }
                    currentType = p.PropertyType;
                }
            }
            if (nonExistantFields.Length > 0)
            {
                // All missing fields are reported together in one comma-separated exception.
                throw new Exception(string.Format("The collection does not contain the following fields: " + nonExistantFields));
            }
        }
    }
}
