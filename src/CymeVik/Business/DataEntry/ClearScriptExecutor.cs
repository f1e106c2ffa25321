/*
 * Wraps a ClearScript V8 engine rooted at a JavaScript source directory. GetSrc joins the text of
 * matching files under a subdirectory, and LoadFiles runs that text in one Execute call. The
 * constructor creates one engine, every later load shares it, and Dispose releases it.
 */
using System;
using System.IO;
using System.Text;
using Microsoft.ClearScript.V8;
using CymeVik.Common.Core.Utils;

namespace CymeVik.Business.DataEntry
{
    public class ClearScriptExecutor : IDisposable
    {
        protected V8ScriptEngine Engine { get; set; }
        private string JsSrcDir { get; set; }

        public ClearScriptExecutor(string jsSrcDir)
        {
            JsSrcDir = jsSrcDir;
            Engine = new V8ScriptEngine();
        }

        public void LoadFiles(string relativeDirectory, string pattern)
		{
            StringBuilder builder = new StringBuilder();
			GetSrc(relativeDirectory, pattern, builder);

			LoadSrc(builder.ToString());
		}

		public void LoadSrc(string src)
		{
			Engine.Execute(src);
		}

		public void GetSrc(string relativeDirectory, string pattern, StringBuilder builder)
		{
			var dir = new DirectoryInfo(Path.Combine(JsSrcDir, relativeDirectory));

			// The search is recursive, so matching files in nested folders are included too.
			foreach (var f in dir.GetFiles(pattern, SearchOption.AllDirectories))
			{
                // Files ending in .spec.js are skipped, so a broad pattern such as *.js does not
                // pull specs into the engine.
                if (f.Name.EndsWith(".spec.js")) continue;

				var src = FileUtils.GetFileText(f.FullName);

                builder.Append(src);
                // The semicolon after each file keeps one file's last statement from running into
                // the next file's first when all are executed as one script.
                builder.Append(";");
			}
		}

		public void Dispose()
		{
			Engine.Dispose();
		}
	}
}
