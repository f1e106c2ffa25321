/*
 * Reads a JavaScript file that assigns an object literal to LS_DEFAULT and translates every string
 * in it from English into a target language through the Google Translate v2 REST API. It then
 * writes a file that assigns the translated object to LS_LANG. Run extracts and parses the JSON,
 * ConvertDictionary and ConvertArray walk it recursively, and Translate makes one blocking HTTP
 * request per non-empty string through a shared WebClient.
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
		const string ApiKey = "YOUR_TRANSLATE_API_KEY";

		public void Run(string inputFilePath, string outputFilePath, string toLanguage)
		{
			// With Singleline the greedy .* spans line breaks, so the capture runs from the first
			// opening brace to the last closing brace that is followed by a semicolon.
			var regex = @"var LS_DEFAULT = (?<json>{.*});";

			var fileText = FileUtils.GetFileText(inputFilePath);

			var match = Regex.Match(fileText, regex, RegexOptions.Singleline);

			var json = match.Groups["json"].Value;

			var dictionary = (IDictionary)JsonUtilsOld.FromJson(json);

			// The source language is fixed to English, whatever the input file contains.
			var translated = ConvertDictionary(dictionary, "en", toLanguage);

			var translatedJson = JsonUtilsOld.CreateJson(translated);

			string newFile = "var LS_LANG = " + translatedJson + ";";

			FileUtils.WriteNewFile(outputFilePath, newFile);
		}

		/// <summary>
		/// Builds a new Hashtable rather than editing the parsed one, so the source is left
		/// untouched; keys named languages, and values that are not strings, dictionaries or object
		/// arrays, do not appear in the result.
		/// </summary>
		IDictionary ConvertDictionary(IDictionary dictionary, string fromLanguage, string toLanguage)
		{
			var result = new Hashtable();

			foreach (var key in dictionary.Keys)
			{
				var value = dictionary[key];

				if (key.ToString() == "languages")
				{
					continue;
				}

				if (value is string)
				{
					result[key] = Translate((string)value, fromLanguage, toLanguage);
				}
				else if (value is IDictionary)
				{
					result[key] = ConvertDictionary((IDictionary)value, fromLanguage, toLanguage);
				}
				else if (value is object[])
				{
					result[key] = ConvertArray((object[])value, fromLanguage, toLanguage);
				}
			}

			return result;
		}

		/// <summary>
		/// The result keeps the input length, and items of any other type stay null at their index.
		/// </summary>
		object[] ConvertArray(object[] array, string fromLanguage, string toLanguage)
		{
			var result = new object[array.Length];

			for (var i = 0; i < array.Length; i++)
			{
				var item = array[i];

				if (item is string)
				{
					result[i] = Translate((string)array[i], fromLanguage, toLanguage);
				}
				else if (item is IDictionary)
				{
					result[i] = ConvertDictionary((IDictionary)item, fromLanguage, toLanguage);
				}
				else if (item is object[])
				{
					result[i] = ConvertArray((object[])item, fromLanguage, toLanguage);
				}
			}

			return result;
		}

		private readonly WebClient _client = new WebClient();
		private string TranslateUrl = "https://www.googleapis.com/language/translate/v2?key={3}&source={1}&target={2}&q={0}";

		public class GoogleTranslateResult
		{
			public class Translated
			{
				public string translatedText { get; set; }
			}

			public class TranslatedData
			{
				public Translated[] translations { get; set; }
			}

			public TranslatedData data { get; set; }
		}

		public JavaScriptLocaleConverter()
		{
			_client.Encoding = Encoding.UTF8;
		}

		private string Translate(string value, string fromLanguage, string toLanguage)
		{
			if (string.IsNullOrEmpty(value)) return value;

			// The placeholders map {0} to the escaped text, {1} to the source, {2} to the target
			// and {3} to the key, so translating Save from en to fr sends
			// source=en&target=fr&q=Save.
			var url = string.Format(TranslateUrl, Uri.EscapeDataString(value), fromLanguage, toLanguage, ApiKey);

			var x = _client.DownloadString(url);
			var r = JsonUtils.FromJson<GoogleTranslateResult>(x, true);
			// Only the first translation in the response is used.
			string translation = r.data.translations[0].translatedText;

			return translation;
		}

	}
}
