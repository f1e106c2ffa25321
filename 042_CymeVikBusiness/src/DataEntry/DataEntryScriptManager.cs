/*
 * Runs data-entry JavaScript inside a V8 engine hosted by ClearScript. ClearScriptExecutor owns
 * the engine and turns a folder of .js files into one source string, which it executes in a single
 * call. DataEntryScriptManager loads a fixed library of scripts into the engine when it is
 * constructed. Its Run method then hands the global script, external scripts, variable groups,
 * statuses and external values to a JavaScript ScriptManager through adapter objects. The JS
 * classes at the bottom are those adapters: each wraps one entity and exposes lowercase properties
 * to script code. Dispose releases the engine.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using CymeVik.Common.Core.Utils;
using Microsoft.ClearScript;
using Microsoft.ClearScript.Windows;
using CymeVik.Business.VariableGroups;
using CymeVik.Business.Expressions;
using Microsoft.ClearScript.V8;
using CymeVik.Business.JSAdapters;

namespace CymeVik.Business.DataEntry
{
    public class ClearScriptExecutor : IDisposable
    {
        /// <summary>
        /// Created once per executor and shared by every LoadSrc and Run call, so globals defined
        /// by earlier scripts stay visible to later ones until Dispose.
        /// </summary>
        protected V8ScriptEngine Engine { get; set; }
        string JsSrcDir { get; set; }

        public ClearScriptExecutor(string jsSrcDir)
        {
            JsSrcDir = jsSrcDir;
            Engine = new V8ScriptEngine();
        }
        /// <summary>
        /// Collects every matching file under the directory into one string and executes it in a
        /// single Execute call, so all those files share one global scope.
        /// </summary>
        public void LoadFiles(string relativeDirectory, string pattern)
        {
            var builder = new StringBuilder();
            GetSrc(relativeDirectory, pattern, builder);
            LoadSrc(builder.ToString());
        }

        public void LoadSrc(string src)
        {
            Engine.Execute(src);
        }

        /// <summary>
        /// Searches relativeDirectory under JsSrcDir and all its subdirectories. It appends to the
        /// caller's builder, so several calls can build one combined script.
        /// </summary>
        public void GetSrc(string relativeDirectory, string pattern, StringBuilder builder)
        {
            var directory = new DirectoryInfo(Path.Combine(JsSrcDir, relativeDirectory));
            var fileInfos = directory.GetFiles(pattern, SearchOption.AllDirectories);

            foreach (var file in fileInfos)
            {
                //Ignore the spec files in case a directory somehow becomes polluted with these and they blow up the clearscript execution.
                if (file.Name.EndsWith(".spec.js")) continue;
                var src = FileUtils.GetFileText(file.FullName);
                builder.Append(src);
                // The separator keeps a file that ends without a semicolon from running into the
                // first statement of the next file.
                builder.Append(";");
            }
        }

        public void Dispose()
        {
            Engine.Dispose();
        }
    }


    public class DataEntryScriptManager : ClearScriptExecutor
    {
        #region Public Properties
        string _librarySrc;
        public string LibrarySrc
        {
            get
            {
                // The source is rebuilt only while the cached value is null or empty. A non-empty
                // source supplied by the caller skips every file read.
                if (string.IsNullOrEmpty(_librarySrc))
                {
                    Console.WriteLine("Loading LibrarySrc");
                    var builder = new StringBuilder();
                    // Sources are appended in this order, and the combined string runs top to
                    // bottom. So underscore.js and the enums and utils folders execute before the
                    // dataEntry folder.
                    GetSrc("Scripts", "underscore.js", builder);
                    GetSrc(@"apps\core\enums", "*.js", builder);
                    GetSrc(@"apps\core\utils", "*.js", builder);
                    GetSrc(@"apps\core\dataEntry", "*.js", builder);
                    _librarySrc = builder.ToString();
                }
                return _librarySrc;
            }
            set { _librarySrc = value; }
        }
        #endregion

        public DataEntryScriptManager(string jsSrcDir, string librarySrc = null) : base(jsSrcDir)
        {
            // The argument is stored first and then the property is read, so a null librarySrc
            // falls through to the file-based build in the getter.
            this.LibrarySrc = librarySrc;
            LoadSrc(LibrarySrc);

        }

        public void Run(string globalScript, List<DataEntryScript> externalScripts, List<DataEntryVariableGroupDefinition> variableGroups
                , List<DataEntryVariableGroupStatus> variableGroupStatuses, List<DataEntryExternalVariableValue> externalVariableValues)
        {

            // Each list is wrapped in a JSCollectionAdapter paired with its JS entity type, so the
            // script sees adapter objects rather than the raw entities.
            var parameters = new
            {
                globalScript = globalScript,
                externalScripts = new JSCollectionAdapter<JSDataEntryScript, DataEntryScript>(externalScripts),
                variableGroups = new JSCollectionAdapter<JSVariableGroup, DataEntryVariableGroupDefinition>(variableGroups),
                variableGroupStatuses = new JSCollectionAdapter<JSVariableGroupStatus, DataEntryVariableGroupStatus>(variableGroupStatuses),
                externalVariableValues = new JSCollectionAdapter<JSExternalVariableValue, DataEntryExternalVariableValue>(externalVariableValues),
            };

            // Both names become globals in the engine. The script body below reads parameters, and
            // scripts may call Console.
            Engine.AddHostObject("parameters", parameters);
            Engine.AddHostType("Console", typeof(Console));

            // V8 provides no browser globals, so window is declared as an empty object before the
            // ScriptManager from the loaded library is built. apply on the status collection is
            // called only after runAllScripts has finished.
            Engine.Execute(@"
				var window = {};
				var manager = new ScriptManager(true, 
					parameters.globalScript, 
					parameters.externalScripts, 
					parameters.variableGroups, 
					parameters.variableGroupStatuses, 
					parameters.externalVariableValues);

				manager.runAllScripts();
				parameters.variableGroupStatuses.apply();
");


        }
    }

    /// <summary>
    /// Read-only view of one external variable value. Entity must be set before id or value is
    /// read. Apply is empty, so applying this adapter leaves the entity untouched.
    /// </summary>
    public class JSExternalVariableValue : IJSEntityAdapter<DataEntryExternalVariableValue>
    {
        public DataEntryExternalVariableValue Entity { get; set; }
        public int id { get { return Entity.VariableId; } }
        public object value { get { return Entity.Value; } }

        public void Apply() { }
    }

    public class JSDataEntryScript : IJSEntityAdapter<DataEntryScript>
    {
        public string expression { get { return Entity.Expression; } }
        public string script { get { return Entity.UserDefinedFunctions; } }
        /// <summary>
        /// A plain slot that script code may set and read; no C# code here uses it.
        /// </summary>
        public object sandbox { get; set; }

        /// <summary>
        /// Gives the adapter an empty DataEntryScript, so expression and script can be read without
        /// a null entity.
        /// </summary>
        public JSDataEntryScript()
        {
            this.Entity = new DataEntryScript();
        }
        public JSDataEntryScript(DataEntryScript script)
        {
            this.Entity = script;
        }

        public DataEntryScript Entity { get; set; }

        public void Apply() { }
    }

    public class JSVariable : IJSEntityAdapter<DataEntryVariableDefinition>
    {
        public int variableGroupId { get { return Entity.VariableGroupId; } }
        public int id { get { return Entity.VariableId; } }
        /// <summary>
        /// Enums are cast to int so script code receives plain numbers.
        /// </summary>
        public int requiredType { get { return (int)Entity.RequiredType; } }
        public int type { get { return (int)Entity.VariableType.Id; } }

        /// <summary>
        /// Leaves Entity null; it must be assigned before any property is read.
        /// </summary>
        public JSVariable()
        {
        }
        public JSVariable(DataEntryVariableDefinition variable)
        {
            this.Entity = variable;
        }
        public DataEntryVariableDefinition Entity { get; set; }

        public void Apply() { }
    }
}
