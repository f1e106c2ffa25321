using System;
using System.Collections.Generic;
using System.Text;
using CymeVik.Business.SubjectsNS;
using CymeVik.Common.Core.Encryption;
using CymeVik.Common.Core.Errors;
using CymeVik.Common.Core.Utils;
using CymeVik.Business.Config;
using CymeVik.Business.Services;
using CymeVik.Business.Services.Locator;

namespace CymeVik.Business.Portals
{
    /// <summary>
    /// Represents a portal function in a portal page.
    /// 
    /// Portal functions are:
    /// 
    /// #function
    /// #function('p1')
    /// #function('p1','p2')
    /// #function('p1','p2','p3')
    /// 
    /// Where function is an enum value in CymeVik.Business.Portals.PortalPageFunctionName and p1, p2, p3 are string parameter values.
    /// </summary>
    public class PortalPageFunction
    {
        /// <summary>
        /// Gets the function definition for a function if it is known.
        /// </summary>
        public PortalPageFunctionDefinition Definition { get; private set; }

        /// <summary>
        /// Gets the name of the function
        /// </summary>
        public string Name { get; private set; }

        /// <summary>
        /// Gets or sets a dictionary of all possible parameters for a function.
        /// </summary>
        public IDictionary<PortalPageFunctionParameterName, PortalPageFunctionParameter> ParameterDictionary { get; set; }

        /// <summary>
        /// Gets or sets a list of the parameter values.
        /// </summary>
        public IList<PortalPageFunctionParameter> Parameters { get; set; }

        /// <summary>
        /// Gets the page that contains this function.
        /// </summary>
        public PortalPage Page { get; set; }

        /// <summary>
        /// When the function is constructed from text in a portal page, then this stores the original parameters as an array.
        /// </summary>
        private string[] OriginalParameterValues { get; set; }

        /// <summary>
        /// Creates a portal page function from a function name and some parameters.  The manner in which these values are determined depends upon the specific portal page function.
        /// </summary>
        internal static PortalPageFunction Create(PortalPage page, string functionName, string functionParameters)
        {
            // An unknown or misspelled name leaves the definition null. Validate then reports it
            // as an invalid function instead of throwing here.
            PortalPageFunctionDefinition definition = null;
            try
            {
                // Dotted names such as Page.Code map to the enum members that use underscores, for
                // example Page_Code.
                functionName = functionName.Replace(".", "_");
                definition = PortalPageFunctionDefinition.Get((PortalPageFunctionName) Enum.Parse(typeof (PortalPageFunctionName), functionName, true));
            }
                // ReSharper disable once EmptyGeneralCatchClause
            catch
            {
                // ignored
            }

            var function = new PortalPageFunction(page, definition, functionName);

            if (definition != null && !string.IsNullOrEmpty(functionParameters))
            {
                // This is a plain comma split with no quoting, so a value that contains a comma is
                // split into two parameters.
                function.OriginalParameterValues = functionParameters.Split(',');
                var parameterCount = function.OriginalParameterValues.Length;
                // Extra values beyond the definition are dropped here, but they stay in
                // OriginalParameterValues so Validate can report too many parameters. For example,
                // 4 values against 3 definitions fills 3.
                parameterCount = parameterCount > definition.Parameters.Count ? definition.Parameters.Count : parameterCount;
                for (var i = 0; i < parameterCount; i++)
                {
                    var name = definition.Parameters[i].Name;
                    var parameter = function.ParameterDictionary[name];
                    parameter.Value = function.OriginalParameterValues[i].Trim();
                    // The literal null, in any case, is stored as an empty string, so a required
                    // parameter given as null fails validation.
                    parameter.Value = parameter.Value.ToLower() == "null" ? "" : parameter.Value;
                }
            }

            return function;
        }

        /// <summary>
        /// This constructor takes an enum name, so the definition is always found.
        /// </summary>
        internal PortalPageFunction(PortalPage page, PortalPageFunctionName name)
        {
            Page = page;
            Definition = PortalPageFunctionDefinition.Get(name);
            Name = name.ToString();
            InitializeParameters(Definition);
        }

        /// <summary>
        /// Creates a Portal page function for testing purposes.  This might contain data that is not pass validation and therefore would not be creatable by the user.
        /// </summary>
        internal static PortalPageFunction CreateForTest(PortalPage page, string name)
        {
            // Given the name, find the function definition, if it exists.
            var function = new PortalPageFunction(page, PortalPageFunctionName.Body) {Definition = null};
            try
            {
                var functionName = (PortalPageFunctionName) Enum.Parse(typeof (PortalPageFunctionName), name, true);
                function.Definition = PortalPageFunctionDefinition.Get(functionName);
            }
                // ReSharper disable once EmptyGeneralCatchClause
            catch
            {
                // ignored
            }
            function.Name = name;
            function.InitializeParameters(function.Definition);

            return function;
        }

        /// <summary>
        /// This constructor accepts a null definition, which leaves Parameters and
        /// ParameterDictionary null.
        /// </summary>
        private PortalPageFunction(PortalPage page, PortalPageFunctionDefinition functionDefinition, string name)
        {
            Page = page;
            Definition = functionDefinition;
            Name = name;
            InitializeParameters(Definition);
        }

        /// <summary>
        /// Validates the portal page function.
        /// </summary>
        public IList<CymeVikError> Validate()
        {
            var errors = new List<CymeVikError>();
            if (Definition == null)
            {
                errors.Add(ErrorDefinition.PortalPage.InvalidFunction.ToError(Page.Name, Name));
            }
            else
            {
                // This is checked only for text-built functions, because only they record the
                // original values.
                if (OriginalParameterValues != null && OriginalParameterValues.Length > Definition.Parameters.Count)
                {
                    errors.Add(ErrorDefinition.PortalPage.FunctionHasTooManyParameters.ToError(Page.Name, Name,
                        Definition.Parameters.Count));
                }
                // Get the error from parameters.
                foreach (var parameter in Parameters)
                {
                    var error = parameter.Validate(Name);
                    if (error != null)
                    {
                        errors.Add(error);
                    }
                }
            }
            return errors;
        }

        /// <summary>
        /// Returns the portal page function as a string.
        /// </summary>
        /// <returns>A string.</returns>
        public override string ToString()
        {
            var stringer = new StringBuilder();
            foreach (var parameter in Parameters ?? new List<PortalPageFunctionParameter>())
            {
                // Output stops at the first unset value, so later parameters are not written even
                // if they are set.
                if (parameter.Value == null)
                {
                    break;
                }
                if (stringer.Length > 0)
                {
                    stringer.Append(", ");
                }
                stringer.Append(parameter.Value);
            }
            // Parentheses are written only when the definition has parameters. A function with
            // none is written as #Name.
            if (ParameterDictionary != null && ParameterDictionary.Count > 0)
            {
                stringer.Insert(0, "(");
            }
            stringer.Insert(0, Name);
            stringer.Insert(0, "#");
            if (ParameterDictionary != null && ParameterDictionary.Count > 0)
            {
                stringer.Append(")");
            }
            return stringer.ToString();
        }

        private void InitializeParameters(PortalPageFunctionDefinition functionDefinition)
        {
            // This checks the property rather than the argument. With no definition the
            // collections stay null, which ToString and Validate allow for.
            if (Definition != null)
            {
                Parameters = new List<PortalPageFunctionParameter>();
                ParameterDictionary = new Dictionary<PortalPageFunctionParameterName, PortalPageFunctionParameter>();

                var pageCode = Page == null ? null : Page.Code;
                foreach (var paraDef in functionDefinition.Parameters)
                {
                    var parameter = new PortalPageFunctionParameter(paraDef, pageCode);
                    Parameters.Add(parameter);
                    ParameterDictionary.Add(paraDef.Name, parameter);
                }
            }
        }
    }
}
