// Stand-in for the Microsoft Script Control (COM, msscript.ocx, namespace MSScriptControl): the members
// the rule code calls (UseSafeSubset, Language, AddCode, Run), running the JavaScript with Jint.
using System;
using Jint;
using Jint.Native;

namespace MSScriptControl
{
    public class ScriptControl
    {
        private Engine _engine;
        private string _language = "";

        /// <summary>
        /// Jint gives scripts no access to .NET or to the machine, which is what the safe subset asks.
        /// </summary>
        public bool UseSafeSubset { get; set; }

        /// <summary>
        /// Setting the language starts a new, empty script engine.
        /// </summary>
        public string Language
        {
            get { return _language; }
            set
            {
                if (!string.Equals(value, "JavaScript", StringComparison.OrdinalIgnoreCase)
                    && !string.Equals(value, "JScript", StringComparison.OrdinalIgnoreCase))
                    throw new NotSupportedException("script language " + value);
                _language = value;
                _engine = new Engine();
            }
        }

        public void AddCode(string code)
        {
            if (_engine == null)
                throw new InvalidOperationException("Language is not set");
            _engine.Execute(code);
        }

        /// <summary>
        /// Calls the global function; undefined and null come back as null.
        /// </summary>
        public object Run(string procedureName, ref object[] parameters)
        {
            if (_engine == null)
                throw new InvalidOperationException("Language is not set");
            JsValue[] args = new JsValue[parameters == null ? 0 : parameters.Length];
            for (int i = 0; i < args.Length; i++)
                args[i] = JsValue.FromObject(_engine, parameters[i]);
            JsValue ret = _engine.Invoke(procedureName, args);
            if (ret.IsUndefined() || ret.IsNull())
                return null;
            return ret.ToObject();
        }
    }

    /// <summary>
    /// The control's creatable class.
    /// </summary>
    public class ScriptControlClass : ScriptControl
    {
    }
}
