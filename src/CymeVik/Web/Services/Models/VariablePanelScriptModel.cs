/*
 * Carries the parts of a variable panel script: the initialization script text and the dependent
 * variables, both taken from one ExpressionGenerator, with the project, interval and encounter
 * strings passed through unchanged.
 */
using System;
using System.Collections.Generic;

using CymeVik.Web.UI.VariablePanel;
using DependentVariableModel = CymeVik.Web.Services.Models.DependentVariable;

namespace CymeVik.Web.Services.Models
{
    public class VariablePanelScriptModel
    {
        public String Initialize { get; set; }
        public string Project { get; set; }
        public string Interval { get; set; }
        public string Encounter { get; set; }

        public IList<DependentVariableModel> DependentVariables { get; set; }

        /// <summary>
        /// Leaves every property null.
        /// </summary>
        public VariablePanelScriptModel() { }

        public VariablePanelScriptModel(ExpressionGenerator generator, string project, string interval, string encounter)
        {
            this.Initialize = generator.Script;
            this.Project = project;
            this.Interval = interval;
            this.Encounter = encounter;

            // Built from the same generator that supplied Initialize.
            this.DependentVariables = DependentVariableModel.FromDictionary(generator);
        }
    }
}
