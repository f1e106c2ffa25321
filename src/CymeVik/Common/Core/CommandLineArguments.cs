/*
 * Parses command-line tokens into a switch-to-value table once, at construction, and answers
 * lookups on it, stripping one leading '-' or '/' from each queried name. Callers separately
 * register switch descriptions and usage examples, which are used only to build help text. The
 * help properties read the parsed table to decide whether help was asked for. GetCommandLineInfo
 * then assembles the parameter list and the examples into framed sections.
 */
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Globalization;
using System.Text;
using CymeVik.Common.Core.Utils;

namespace CymeVik.Common.Core
{
	public class CommandLineArguments
	{
		#region Fields

		private const string ArgumentParametersText = "  Arument Parameters";
		private const string ExampleCommand = "examples";
		private const string ExampleDescription = "Prints the example uses.";
		private const string ExamplesText = "  Examples";
		public const string LineSeperator = "-------------------------------------------------------------------------------";
		/// <summary>
		/// Parsed switches, keyed without their prefix character; a value is null when the switch
		/// had no following value. Keys in this Hashtable are case-sensitive.
		/// </summary>
		private readonly IDictionary _arguments = new Hashtable();

		private readonly IDictionary _examples = new ListDictionary();

		private readonly IDictionary _registeredArguments = new ListDictionary();

		private bool _noArgsShouldPrintCommandLineInfo = true;

		#endregion

		#region Constructors

		public CommandLineArguments(IEnumerable<string> args)
		{
			Initialize(args);
		}

		#endregion

		#region Properties

		public int Count
		{
			get { return _arguments.Count; }
		}

		public bool NoArgsShouldPrintCommandLineInfo
		{
			get { return _noArgsShouldPrintCommandLineInfo; }
			set { _noArgsShouldPrintCommandLineInfo = value; }
		}

		public bool ShouldPrintCommandLineArguments
		{
			get
			{
				// True on -help or -?, or when nothing was parsed and the no-args flag is still
				// set, which it is by default.
				if (Contains("help") || Contains("?") || (NoArgsShouldPrintCommandLineInfo && _arguments.Count == 0))
					return true;

				return false;
			}
		}

		public bool ShouldPrintCommandLineInfo
		{
			get
			{
				if (ShouldPrintCommandLineArguments || Contains(ExampleCommand))
					return true;

				return false;
			}
		}

		public string this[string key]
		{
			get
			{
				// Only one prefix character is stripped, so '--x' looks up '-x'; a missing key
				// yields null rather than throwing.
				if (key.StartsWith("-") || key.StartsWith("/"))
					key = key.Substring(1);

				return (string) _arguments[key];
			}
		}

		#endregion

		#region Public Methods

		public void AddCommand(string command)
		{
			_arguments.Add(command, null);
		}

		public bool Contains(string argumentName, bool requireParameter = false)
		{
			if (argumentName.StartsWith("-") || argumentName.StartsWith("/"))
				argumentName = argumentName.Substring(1);

			// With requireParameter set, a switch given without a value is stored as null and so
			// counts as absent.
			if (requireParameter)
				return !string.IsNullOrEmpty((string) _arguments[argumentName]);

			return _arguments.Contains(argumentName);
		}

		public string GetArgument(string argumentName, string defaultValue = "")
		{
			if (!Contains(argumentName))
				return defaultValue;

			return this[argumentName];
		}

		public bool GetBool(string key)
		{
			var value = this[key];

			// A missing key gives null, which matches none of these strings, so an absent switch
			// reads as false.
			if (string.Compare(value, "t", true, CultureInfo.InvariantCulture) == 0 ||
			    string.Compare(value, "true", true, CultureInfo.InvariantCulture) == 0 ||
			    string.Compare(value, "y", true, CultureInfo.InvariantCulture) == 0 ||
			    string.Compare(value, "yes", true, CultureInfo.InvariantCulture) == 0)
				return true;

			return false;
		}

		public string GetCommandDescriptions()
		{
			var sortedKeys = new ArrayList(_registeredArguments.Keys);
			var longestParamLength = 0;

			// Width of the longest registered name; the examples line is padded against it but is
			// not counted in it.
			foreach (string key in sortedKeys)
			{
				if (key.Length > longestParamLength)
					longestParamLength = key.Length;
			}

			var builder = new StringBuilder();

			// force example param to be at the top
			if (_examples.Count > 0)
				AppendCommandLineArgument(builder, ExampleCommand, ExampleDescription, longestParamLength);

			foreach (string param in sortedKeys)
			{
				var description = (string) _registeredArguments[param];
				AppendCommandLineArgument(builder, param, description, longestParamLength);
			}

			return builder.ToString();
		}

		public string GetCommandLineInfo()
		{
			return GetCommandLineInfo(false);
		}

		public string GetCommandLineInfo(bool forceCommandLine)
		{
			var builder = new StringBuilder();

			// Since | binds tighter than &&, forceCommandLine overrides the help check but not the
			// need for at least one registered argument.
			if (_registeredArguments.Count > 0 && ShouldPrintCommandLineArguments | forceCommandLine)
			{
				builder.AppendLine();
				builder.AppendLine(LineSeperator);
				builder.AppendLine(ArgumentParametersText);
				builder.AppendLine(LineSeperator);
				builder.AppendLine(GetCommandDescriptions());
			}

			// The examples block appears only when the user passed the examples switch.
			if (_examples.Count > 0 && Contains(ExampleCommand))
			{
				builder.AppendLine();
				builder.AppendLine(LineSeperator);
				builder.AppendLine(ExamplesText);
				builder.AppendLine(LineSeperator);
				builder.AppendLine(GetExamples());
			}

			return builder.ToString();
		}

		public string GetExamples()
		{
			var argsKeys = new ArrayList(_examples.Keys);
			var builder = new StringBuilder();

			foreach (string key in argsKeys)
			{
				var value = (string) _examples[key];
				builder.AppendLine(key);
				builder.AppendLine(value);
				builder.AppendLine(LineSeperator);
			}

			return builder.ToString();
		}

		public int GetInt(string key)
		{
			// int.Parse throws on a missing (null) or non-numeric value.
			return int.Parse(this[key]);
		}

		public void RegisterCommand(string command, string description)
		{
			// ListDictionary.Add throws on a duplicate name, and RegisterExample likewise throws
			// on a repeated description.
			_registeredArguments.Add(command, description);
		}

		public void RegisterExample(string description, string example)
		{
			_examples.Add(description, example);
		}

		#endregion

		#region Private Methods

		private static void AppendCommandLineArgument(StringBuilder builder, string command, string description,
		                                              int longestParamLength)
		{
			builder.Append("-");
			builder.Append(command);
			// Worked case: with a longest name of 4 and the command 'in', longestParamLength
			// becomes 9 and the loop adds 8 spaces, so '-in' plus padding is 11 characters.
			// Continuation lines of a multi-line description are indented by 9 + 2 = 11, so they
			// line up with the first line.
			longestParamLength += 5;

			for (int i = command.Length; i <= longestParamLength; i++)
				builder.Append(" ");

			builder.Append(description.Replace("\r\n", "\r\n" + StringUtils.Repeat(" ", longestParamLength + 2)));
			builder.AppendLine();
			builder.AppendLine();
		}

		private void Initialize(IEnumerable<string> args)
		{
			// Pairs each switch with the next token when that token is not itself a switch. Trace:
			// '-a 1 -b -c x' stores a=1; '-c' arriving while '-b' is cached stores b=null; then
			// c=x is stored. A repeated switch makes Hashtable.Add throw ArgumentException.
			var cachedArg = "";

			foreach (var arg in args)
			{
				if (arg.StartsWith("-") || arg.StartsWith("/"))
				{
					if (!string.IsNullOrEmpty(cachedArg))
					{
						_arguments.Add(cachedArg.Substring(1), null);
						cachedArg = arg;
						continue;
					}
				}

				// Skip this check if it's the first argument
				if (!string.IsNullOrEmpty(cachedArg))
				{
					// Assign here, this will end up basically skipping everything that isn't an argument
					_arguments.Add(cachedArg.Substring(1), arg);
					cachedArg = ""; // Clear the cached value since we assigned it
				}
				else
					cachedArg = arg;
			}
			// If we have a cachedArg still (mis-formatted commands) it will assign null
			if (!string.IsNullOrEmpty(cachedArg))
				_arguments.Add(cachedArg.Substring(1), null);
		}

		#endregion
	}
}
