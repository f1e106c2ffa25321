// Stand-in for ClearScript (namespace Microsoft.ClearScript): the script engine base that the V8 and
// Windows engine classes share. It runs the scripts through the Jint interpreter (NuGet Jint 2.10.4),
// since ClearScript's native V8 package is x64 only. Written for this project from the calls its code
// makes; it is not the vendor's code.
using System;
using System.Dynamic;
using Jint;
using Jint.Native;
using Jint.Parser;
using Jint.Runtime;
using Jint.Runtime.Debugger;
using Jint.Runtime.Interop;

namespace Microsoft.ClearScript
{
    /// <summary>
    /// One global scope: host objects, host types and code executed earlier stay visible to later
    /// calls. Script objects handed to host methods arrive as DynamicObject, as the callers expect.
    /// </summary>
    public abstract class ScriptEngine : IDisposable
    {
        private readonly Engine _engine;
        private int _documentCount;
        private volatile bool _running;
        private volatile bool _interrupted;

        protected ScriptEngine()
        {
            // Debug mode gives a step callback before each statement; Interrupt uses it to stop a run.
            _engine = new Engine(options => options.DebugMode());
            _engine.Step += (sender, info) =>
            {
                if (_interrupted)
                    throw new ScriptInterruptedException();
                return StepMode.Into;
            };
            _engine.ClrTypeConverter = new HostTypeConverter(_engine.ClrTypeConverter);
            Script = new ScriptGlobals(this);
        }

        /// <summary>The script's global variables, read and written by name.</summary>
        public ScriptGlobals Script { get; private set; }

        public void AddHostObject(string itemName, object target)
        {
            _engine.SetValue(itemName, target);
        }

        /// <summary>Exposes the type's constructors and static members under the name.</summary>
        public void AddHostType(string itemName, Type type)
        {
            _engine.SetValue(itemName, TypeReference.CreateTypeReference(_engine, type));
        }

        public void Execute(string code)
        {
            Run(code);
        }

        /// <summary>Returns the value of the code's last statement; Undefined.Value when it has none.</summary>
        public object Evaluate(string code)
        {
            return ToHost(Run(code));
        }

        /// <summary>Stops the code running now, which then throws ScriptInterruptedException. Does nothing when no code runs.</summary>
        public void Interrupt()
        {
            if (_running)
                _interrupted = true;
        }

        public void Dispose()
        {
            Interrupt();
        }

        internal object GetGlobal(string name)
        {
            return ToHost(_engine.GetValue(name));
        }

        internal void SetGlobal(string name, object value)
        {
            _engine.SetValue(name, value);
        }

        private JsValue Run(string code)
        {
            var documentName = "Script [" + (++_documentCount) + "]";
            _interrupted = false;
            _running = true;
            try
            {
                return _engine.Execute(code).GetCompletionValue();
            }
            catch (ScriptInterruptedException)
            {
                throw;
            }
            catch (ParserException ex)
            {
                throw new ScriptEngineException(ex.Description, Details("SyntaxError: " + ex.Description, documentName, ex.LineNumber, ex.Column, code), ex);
            }
            catch (JavaScriptException ex)
            {
                throw new ScriptEngineException(ex.Message, Details(ex.Error.ToString(), documentName, ex.LineNumber, ex.Column, code), ex);
            }
            catch (Exception ex)
            {
                throw new ScriptEngineException(ex.Message, Details("Error: " + ex.Message, documentName, 0, 0, code), ex);
            }
            finally
            {
                _running = false;
                _interrupted = false;
            }
        }

        /// <summary>The message, then where it happened: "at Script [n]:line:column -> source line".</summary>
        private static string Details(string message, string documentName, int line, int column, string code)
        {
            var lines = (code ?? "").Split('\n');
            var sourceLine = line >= 1 && line <= lines.Length ? lines[line - 1].Trim() : "";
            return message + "\n    at " + documentName + ":" + line + ":" + column + " -> " + sourceLine;
        }

        private static object ToHost(JsValue value)
        {
            if (value.IsUndefined())
                return Undefined.Value;
            return HostTypeConverter.Wrap(value.ToObject());
        }

        /// <summary>Hands script objects to host code as DynamicObject instead of ExpandoObject.</summary>
        private sealed class HostTypeConverter : ITypeConverter
        {
            private readonly ITypeConverter _inner;

            public HostTypeConverter(ITypeConverter inner)
            {
                _inner = inner;
            }

            public object Convert(object value, Type type, IFormatProvider formatProvider)
            {
                if (value is ExpandoObject && type.IsAssignableFrom(typeof(ScriptItem)))
                    return Wrap(value);
                return _inner.Convert(value, type, formatProvider);
            }

            public bool TryConvert(object value, Type type, IFormatProvider formatProvider, out object converted)
            {
                if (value is ExpandoObject && type.IsAssignableFrom(typeof(ScriptItem)))
                {
                    converted = Wrap(value);
                    return true;
                }
                return _inner.TryConvert(value, type, formatProvider, out converted);
            }

            internal static object Wrap(object value)
            {
                var expando = value as ExpandoObject;
                return expando != null ? new ScriptItem(expando) : value;
            }
        }
    }
}
