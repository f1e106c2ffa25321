using System;

namespace CymeVik.Common.Scripting.Engines;

/// <summary>
/// IDisposable, so every engine instance must be disposed when it is no longer needed.
/// </summary>
public interface IJavaScriptEngine : IDisposable
{
	/// <summary>Let's you add a variable to a javascript engine.</summary>
	void AddVariable(string name, object value);

	void AddCode(string code);

	object Execute(string script);
}
