using System;
using System.Collections.Generic;
using CymeVik.Common.Core.Enums;

namespace CymeVik.Business.Portals
{
    /// <summary>
    /// Represents a valid portal page function.
    /// </summary>
    public class PortalPageFunctionDefinition
    {
        /// <summary>
        /// Gets the function definition that represents the begin form function.
        /// </summary>
        public static PortalPageFunctionDefinition BeginForm;

        /// <summary>
        /// Gets the function definition that represents the include function.
        /// </summary>
        public static PortalPageFunctionDefinition Include;

        /// <summary>
        /// Gets the function definition that represents the URL function.
        /// </summary>
        public static PortalPageFunctionDefinition Url;

        /// <summary>
        /// Gets a dictionary of all of the valid function names.
        /// </summary>
        public static IDictionary<PortalPageFunctionName, PortalPageFunctionDefinition> ValidFunctions { get; private set; }

        /// <summary>
        /// Gets the function name.
        /// </summary>
        public PortalPageFunctionName Name { get; private set; }

        /// <summary>
        /// Gets the objects that describes the parameters of the function.
        /// </summary>
        public IList<PortalPageFunctionParameterDefinition> Parameters { get; private set; }

        /// <summary>
        /// Constructor
        /// </summary>
        static PortalPageFunctionDefinition()
        {
            // Every enum member gets a definition, so Get only returns null for values outside the
            // enum.
            ValidFunctions = new Dictionary<PortalPageFunctionName, PortalPageFunctionDefinition>();

            foreach (PortalPageFunctionName value in Enum.GetValues(typeof(PortalPageFunctionName)))
            {
                AddValidFunction(new PortalPageFunctionDefinition(value));
            }

            // These must be looked up before any parameters are added, because the additions below
            // go through these fields.
            BeginForm = ValidFunctions[PortalPageFunctionName.BeginForm];
            Include = ValidFunctions[PortalPageFunctionName.Include];
            Url = ValidFunctions[PortalPageFunctionName.Url];

            // Define parameters for function.
            BeginForm.Parameters.Add(PortalPageFunctionParameterDefinition.Create<PortalAction>(PortalPageFunctionParameterName.PortalAction, false));
            // The page parameters are page references but optional.
            BeginForm.Parameters.Add(PortalPageFunctionParameterDefinition.Create<string>(PortalPageFunctionParameterName.PageParam1, true, false));
            BeginForm.Parameters.Add(PortalPageFunctionParameterDefinition.Create<string>(PortalPageFunctionParameterName.PageParam2, true, false));
            BeginForm.Parameters.Add(PortalPageFunctionParameterDefinition.Create<string>(PortalPageFunctionParameterName.PageParam3, true, false));

            // Parameter order here is also the positional order used when parsing
            // "#function('p1','p2')".
            ValidFunctions[PortalPageFunctionName.Include].Parameters.Add(PortalPageFunctionParameterDefinition.Create<string>(PortalPageFunctionParameterName.PageCode, true));
            ValidFunctions[PortalPageFunctionName.RedirectAfterSave].Parameters.Add(PortalPageFunctionParameterDefinition.Create<PortalRedirectCondition>(PortalPageFunctionParameterName.BehaviorType, false));
            ValidFunctions[PortalPageFunctionName.RedirectAfterSave].Parameters.Add(PortalPageFunctionParameterDefinition.Create<string>(PortalPageFunctionParameterName.PageCode, true));
            ValidFunctions[PortalPageFunctionName.Url].Parameters.Add(PortalPageFunctionParameterDefinition.Create<string>(PortalPageFunctionParameterName.PageCode, true));
        }

        /// <summary>
        /// Gets the portal function given the name. 
        /// </summary>
        /// <returns>Null if it's not a function we recognize.</returns>
        public static PortalPageFunctionDefinition Get(PortalPageFunctionName functionName)
        {
            if(!ValidFunctions.ContainsKey(functionName))
            {
                return null;
            }
            return ValidFunctions[functionName];
        }

        public PortalPageFunctionDefinition(PortalPageFunctionName name)
        {
            Name = name;
            Parameters = new List<PortalPageFunctionParameterDefinition>();
        }

        private static void AddValidFunction(PortalPageFunctionDefinition function)
        {
            ValidFunctions.Add(function.Name, function);
        }
    }
}
