/*
 * Runs data-entry scripts in the V8 engine inherited from ClearScriptExecutor. The constructor
 * executes a library source once: the text passed in, or else text built from underscore.js and
 * the core enums, utils and dataEntry folders. Run then wraps the caller's scripts, variable
 * groups, statuses and external values in collection adapters and exposes them as parameters. It
 * builds a ScriptManager in JavaScript, runs all scripts and calls apply on the status collection.
 */
using System.Collections.Generic;
using System.Web.UI.WebControls;
using CymeVik.Business.JSAdapters;
using CymeVik.Business.Expressions;
using CymeVik.Business.VariableGroups;
using CymeVik.Common.Core.Enums;

namespace CymeVik.Business.DataEntry
{
	public class DataEntryScriptManager: ClearScriptExecutor
	{
        private string _librarySrc;
        public string LibrarySrc
        {
			get
			{
                // Null and empty both trigger a rebuild, so passing either to the constructor
                // makes this getter read the files from disk. The built text is kept in
                // _librarySrc for later reads.
                if (string.IsNullOrEmpty(_librarySrc))
                {
					System.Console.WriteLine("Loading LibrarySrc");

					var builder = new System.Text.StringBuilder();

					// underscore.js is appended before the app folders, so it comes first in the
					// combined script.
					GetSrc("Scripts", "underscore.js", builder);

					GetSrc(@"apps\core\enums", "*.js", builder);
					GetSrc(@"apps\core\utils", "*.js", builder);
					GetSrc(@"apps\core\dataEntry", "*.js", builder);

                    _librarySrc = builder.ToString();
                }

                return _librarySrc;

			}
            set
			{
                _librarySrc = value;
			}
        }

        public DataEntryScriptManager(string jsSrcDir, string librarySrc = null) : base(jsSrcDir)
		{
            LibrarySrc = librarySrc;

            // The library is executed once per instance, at construction, before any Run call.
            LoadSrc(LibrarySrc);
		}

		public void Run(string globalScript
			          , List<DataEntryScript> externalScripts
			          , List<DataEntryVariableGroupDefinition> variableGroups
			          , List<DataEntryVariableGroupStatus> variableGroupStatuses
			          , List<DataEntryVariableValue> externalVariableValues
					 )
		{
			var parameters = new
			{
				globalScript = globalScript
				, externalScripts = new JSCollectionAdapter<JSDataEntryScript, Expressions.DataEntryScript>(externalScripts)
				, variableGroups = new JSCollectionAdapter<JSVariableGroup, DataEntryVariableGroupDefinition>(variableGroups)
				, variableGroupStatuses = new JSCollectionAdapter<JSVariableGroupStatus, DataEntryVariableGroupStatus>(variableGroupStatuses)
				, externalVariableValues = new JSCollectionAdapter<JSExternalVariableValue, DataEntryVariableValue>(externalVariableValues)
			};

			// The anonymous object's property names are the names the script reads as
			// parameters.globalScript, parameters.externalScripts and so on.
			Engine.AddHostObject("parameters", parameters);

			// For debugging purposes...
			Engine.AddHostType("Console", typeof(System.Console));

			// runAllScripts comes before apply on the status collection, so apply sees whatever
			// state the scripts left behind.
			Engine.Execute(
			@"
				var window = {};
				var manager = new ScriptManager(true, 
					parameters.globalScript, 
					parameters.externalScripts, 
					parameters.variableGroups, 
					parameters.variableGroupStatuses, 
					parameters.externalVariableValues);

				manager.runAllScripts();
				parameters.variableGroupStatuses.apply();
"
			);
		}
    }
}
