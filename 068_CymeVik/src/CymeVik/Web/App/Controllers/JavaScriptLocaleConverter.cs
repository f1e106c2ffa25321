/*
 * Translates a JavaScript locale file into another language with the Google Translate v2 REST API.
 * Run takes the object literal assigned to LS_DEFAULT from the input file and parses it. It then
 * hands the result to ConvertDictionary, which walks nested dictionaries and arrays together with
 * ConvertArray and sends each string to Translate. Translate makes one HTTP GET per non-empty
 * string through the shared WebClient and reads the first translation from the reply. The rebuilt
 * tree is serialized and written out as LS_LANG.
 */
using System;
using System.Collections;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using CymeVik.Common.Core.Utils;
using CymeVik.Web.UI.Utils;

namespace CymeVik.Web.App.Controllers
{
	public class JavaScriptLocaleConverter
	{
		#region Constants

		private const string ApiKey = "YOUR_GOOGLE_API_KEY";

		#endregion Constants

		#region Properties

		private readonly WebClient _client = new WebClient();
		private string TranslateUrl = "https://www.googleapis.com/language/translate/v2?key={3}&source={1}&target={2}&q={0}";

		#endregion Properties

		#region Constructors

		public JavaScriptLocaleConverter()
		{
			// Makes DownloadString decode the response body as UTF-8, so non-ASCII translations
			// are read correctly.
			_client.Encoding = Encoding.UTF8;
		}

		#endregion Constructors

		#region Methods

		public void Run(string inputFilePath, string outputFilePath, string toLanguage)
		{
			// Singleline lets the dot span line breaks, and the greedy match runs to the last '};'
			// in the file. For var LS_DEFAULT = {"a":"Hi"}; the json group is {"a":"Hi"}.
			string pattern = "var LS_DEFAULT = (?<json>{.*});";
			string content = FileUtils.GetFileText(inputFilePath);
			var matches = Regex.Match(content, pattern, RegexOptions.Singleline);
			string json = matches.Groups["json"].Value;
			IDictionary dictionary = (IDictionary)JsonUtilsOld.FromJson(json);
			// The source language is fixed to English here; only the target comes from the caller.
			IDictionary newDictionary = ConvertDictionary(dictionary, "en", toLanguage);
			string newJson = JsonUtilsOld.CreateJson(newDictionary);
			string newFile = string.Format("var LS_LANG = {0};", newJson);
			FileUtils.WriteNewFile(outputFilePath, newFile);
		}

		private IDictionary ConvertDictionary(IDictionary dictionary, string fromLanguage, string toLanguage)
		{
			Hashtable newDictionary = new Hashtable();
			foreach (var key in dictionary.Keys)
			{
				var value = dictionary[key];
				// The languages entry is skipped and does not appear in the output. Values that
				// are not a string, a dictionary or an object array are also left out of the
				// result.
				if (key.ToString() == "languages")
				{
					continue;
				}
				if (value is string)
				{
					newDictionary[key] = Translate((string)value, fromLanguage, toLanguage);
				}
				else if (value is IDictionary)
				{
					newDictionary[key] = ConvertDictionary((IDictionary)value, fromLanguage, toLanguage);
				}
				else if (value is object[])
				{
					newDictionary[key] = ConvertArray((object[])value, fromLanguage, toLanguage);
				}
			}
			return newDictionary;
		}

		private object[] ConvertArray(object[] array, string fromLanguage, string toLanguage)
		{
			// The new array has the same length as the input, and elements that are neither
			// strings, dictionaries nor arrays stay null at their index.
			var newArray = new object[array.Length];
			for (int i = 0; i < array.Length; i++)
			{
				var value = array[i];
				if (value is string)
				{
					newArray[i] = Translate((string)array[i], fromLanguage, toLanguage);
				}
				else if (value is IDictionary)
				{
					newArray[i] = ConvertDictionary((IDictionary)value, fromLanguage, toLanguage);
				}
				else if (value is object[])
				{
					newArray[i] = ConvertArray((object[])value, fromLanguage, toLanguage);
				}
			}
			return newArray;
		}

		private string Translate(string value, string fromLanguage, string toLanguage)
		{
			if (string.IsNullOrEmpty(value))
			{
				return value;
			}
			// The placeholders take {0} as the escaped text, {1} as the source language, {2} as
			// the target language and {3} as the key.
			var newUrl = string.Format(TranslateUrl, Uri.EscapeDataString(value), fromLanguage, toLanguage, ApiKey);
			var returnValue = _client.DownloadString(newUrl);
			var response = JsonUtils.FromJson<GoogleTranslateResult>(returnValue, true);
			return response.data.translations[0].translatedText;
		}

		#endregion Methods

		#region Nested Types

		public class GoogleTranslateResult
		{
			#region Properties

			public TranslatedData data { get; set; }

			#endregion Properties

			public class Translated
			{
				#region Properties

				public string translatedText { get; set; }

				#endregion Properties
			}

			public class TranslatedData
			{
				#region Properties

				public Translated[] translations { get; set; }

				#endregion Properties
			}
		}

		#endregion Nested Types
	}
}
