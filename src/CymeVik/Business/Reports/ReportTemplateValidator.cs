/*
 * Checks a report template and returns every problem as a list of errors. It does this in order:
 * metadata checks on the template, its content and its layout; a check that the encounter
 * variables used share an interval; alias checks on the header, body and footer expressions; and a
 * trial run of each non-empty part's executable script. Alias and runtime errors are traced back
 * through the line numbering markers to a component and source line. When that trace gives less, a
 * no-line or generic error is used instead. The trial run gets sample visit and medication data
 * built from the variables that each expression names.
 */
using System;
using System.Collections.Generic;
using CymeVik.Business.Metadata;
using CymeVik.Business.Metadata.Utils;
using CymeVik.Business.ProjectsNS.ReportTemplates;
using CymeVik.Business.Reports.Utils;
using CymeVik.Business.Variables;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Errors;
using CymeVik.Common.Core.Utils;
using CymeVik.Common.Scripting;
using ReportTemplateError = CymeVik.Common.Core.Errors.ErrorDefinition.ReportTemplate;
using ExpressionError = CymeVik.Common.Core.Errors.ErrorDefinition.Expression;
using VariableValue = CymeVik.Business.ProjectsNS.ReportTemplates.VariableValue;

namespace CymeVik.Business.Reports {

    /// <summary>
    /// This additionally validates the Metadata on the
    /// Report plus its two components
    /// </summary>
    public class ReportTemplateValidator {
        /// <summary>
        /// Static, so each new validator replaces the scripts used by every instance.
        /// </summary>
        public static IEnumerable<string> ServerScripts { get; set; }

        public ReportTemplateValidator(IEnumerable<string> serverScripts) {
            ServerScripts = serverScripts;
        }

        /// <summary>
        /// Errors come out in a fixed order: metadata, common intervals, then alias errors for
        /// header, body and footer, then script errors for header, body and footer.
        /// </summary>
        public List<CymeVikError> Validate(ReportTemplate template) {
            List<CymeVikError> errors = ValidateReportTemplateMetadata(template);
            // Needs template.References already built; reports encounter variables that share no
            // interval.
            ValidateReportHasCommonIntervals(template.References, errors);

            // Expects the executable content to be built; with an empty body its AliasProvider is
            // null.
            ReportTemplateExecutableContent content = template.ExecutableTemplate;
            // Every part is resolved against the one provider built for the transformed script, so
            // aliases are looked up as they appear in the executable content.
            errors.AddRange(ValidateAliases(content.AliasProvider, content.HeaderExpression));
            errors.AddRange(ValidateAliases(content.AliasProvider, content.BodyExpression));
            errors.AddRange(ValidateAliases(content.AliasProvider, content.FooterExpression));

            // Whether a part is checked depends on its source markup, but the string that actually
            // runs is the executable one; ServerScripts is passed through as the scripts loaded
            // before it.
            errors.AddRange(ValidateTemplate(content.AliasProvider, content.HeaderExpression, template.Template.Header, content.Header, ServerScripts));
            errors.AddRange(ValidateTemplate(content.AliasProvider, content.BodyExpression, template.Template.Body, content.Body, ServerScripts));
            errors.AddRange(ValidateTemplate(content.AliasProvider, content.FooterExpression, template.Template.Footer, content.Footer, ServerScripts));
            return errors;
        }

        /// <summary>
        /// A null expression gives no errors. One alias unknown in several lists yields one error
        /// per list.
        /// </summary>
        public static List<CymeVikError> ValidateAliases(VariableAliasProvider provider, VariableExpression variableExpression) {
            List<CymeVikError> errors = new List<CymeVikError>();
            if(variableExpression == null) {
                return errors;
            }

            // Definitions and plain aliases only need to resolve. Reference aliases, handled last,
            // must also belong to the interval category, matching the rows
            // ReportTemplateReferences keeps.
            foreach (var alias in variableExpression.GetVariableAliasDefinitions()) {
                if (provider.GetVariableFromAlias(alias) == null) {
                    AddInvalidAliasError(alias, variableExpression.ExecutableExpression, errors);
                }
            }
            foreach (var alias in variableExpression.GetAliases()) {
                if (provider.GetVariableFromAlias(alias) == null) {
                    AddInvalidAliasError(alias, variableExpression.ExecutableExpression, errors);
                }
            }
            foreach (var alias in variableExpression.GetVariableReferenceAliases()) {
                Variable variable = provider.GetVariableFromAlias(alias);
                if (variable == null) {
                    AddInvalidAliasError(alias, variableExpression.ExecutableExpression, errors);
                } else if(variable.Category != VariableGroupCategory.Interval) {
                    // A reference alias that resolves but is not an interval variable gets the
                    // encounter collection error, which is located by the variable's id rather
                    // than by the alias text.
                    AddInvalidAliasInEncounterCollectionError(alias, variable.VariableId, variableExpression.ExecutableExpression, errors);
                }
            }
            return errors;
        }

        private static void AddInvalidAliasError(string invalidAlias, string script,  IList<CymeVikError> errors) {
            // Null location gives the generic error; components not reporting lines give the
            // no-line form.
            var location = ReportTemplateScriptLineNumberer.GetOriginalLocationOfInvalidAlias(invalidAlias, script);
            if(location == null) {
                errors.Add(ReportTemplateError.InvalidCodeGeneric.ToError(invalidAlias));
                return;
            }
            if(!location.Component.ReportLineNumber) {
                errors.Add(ReportTemplateError.InvalidCodeNoLine.ToError(invalidAlias, location.Component.ToInt()));
                return;
            }

            errors.Add(ReportTemplateError.InvalidCode.ToError(invalidAlias, location.Component.ToInt(), location.LineNumber));
        }

        private static void AddInvalidAliasInEncounterCollectionError(string invalidAlias, int variableId, string script, IList<CymeVikError> errors) {
            // Finds the first collection call for this variable id and maps from there to a
            // location; if absent, the generic error is used.
            string collectionAlias = string.Format(".gvc('{0}')", variableId);
            // The search is ordinal and finds only the first call. For variable id 17 it looks for
            // .gvc('17'), and the closing quote keeps it from matching a call for id 170. The
            // location is then resolved from the text starting at that call.
            int collectionIndex = script.IndexOf(collectionAlias, StringComparison.Ordinal);
            string cleanedscript = collectionIndex == -1 ? "" : script.Substring(collectionIndex);
            var location = collectionIndex == -1 ? null : ReportTemplateScriptLineNumberer.GetOriginalLocationInternal(cleanedscript);
            if (location == null) {
                errors.Add(ReportTemplateError.InvalidEncounterCollectionAliasGeneric.ToError(invalidAlias));
                return;
            }
            if (!location.Component.ReportLineNumber) {
                errors.Add(ReportTemplateError.InvalidEncounterCollectionAliasNoLine.ToError(invalidAlias, location.Component.ToInt()));
                return;
            }

            errors.Add(ReportTemplateError.InvalidEncounterCollectionAlias.ToError(invalidAlias, location.Component.ToInt(), location.LineNumber));
        }

        /// <summary>
        /// Both values come from ReportTemplateReferences.
        /// </summary>
        private static void ValidateReportHasCommonIntervals(ReportTemplateReferences references, IList<CymeVikError> errors) {
            // CommonIntervalIds is also empty when no non-system encounter variables are used, so
            // the first test keeps that case from being an error. Groups with intervals {1,2} and
            // {3} intersect to nothing and give the error.
            if (references.HasNonSystemEncounterVariables && references.CommonIntervalIds.Count == 0) {
                errors.Add(ReportTemplateError.EncounterVariablesWithoutCommonIntervals.ToError());
            }
        }

        private static List<CymeVikError> ValidateTemplate(VariableAliasProvider provider, VariableExpression expression, string template, string executableTemplate, IEnumerable<string> scriptUrls) {
            List<CymeVikError> errors = new List<CymeVikError>();
            // Empty source parts are not validated.
            if (string.IsNullOrEmpty(template)) {
                return errors;
            }

            // A null list becomes empty, so the later AddScript call always receives a sequence.
            scriptUrls = scriptUrls ?? new List<string>();

            // Unbalanced script block tags stop this part, since running the script would only
            // give a less useful error.
            CymeVikError mismatchedScriptBlocksError = SubjectReportTemplateUtils.ValidateScriptBlockTagsMatch(template);
            // On a mismatch the part is neither given report variables nor run.
            if(mismatchedScriptBlocksError != null) {
                errors.Add(mismatchedScriptBlocksError);
                return errors;
            }

            // Sample values are built only for the variables this expression names, keyed by
            // variable id.
            IDictionary<int, ReportVariable> reportVariables = GetReportVariables(provider, expression);
            errors.AddRange(ValidateExecutableExpression(executableTemplate, scriptUrls, reportVariables));
            return errors;
        }

        /// <summary>
        /// Keyed by variable id, so one variable reached through several aliases or lists gives one
        /// entry, the last written.
        /// </summary>
        internal static IDictionary<int, ReportVariable> GetReportVariables(VariableAliasProvider provider, VariableExpression expression) {
            var variables = new Dictionary<int, ReportVariable>();
            if (expression == null) {
                return variables;
            }

            // Unresolved aliases are skipped here, since ValidateAliases already reports them.
            // Every list writes with the indexer, so a repeated id replaces its entry instead of
            // throwing as Add would.
            foreach (var variableAlias in expression.GetVariableAliasDefinitions()) {
                Variable variable = provider.GetVariableFromAlias(variableAlias);
                if (variable == null) {
                    continue;
                }
                VariableDefinition definition = new VariableDefinition(variable.Name, variable.Description);
                variables[variable.VariableId] = new ReportVariable(variable.VariableId, definition, VariableValue.CreateValueForValidation(variable.VariableType));
            }

            foreach (var variableAlias in expression.GetAliases()) {
                Variable variable = provider.GetVariableFromAlias(variableAlias);
                if (variable == null) {
                    continue;
                }
                VariableDefinition definition = new VariableDefinition(variable.Name, variable.Description);
                variables[variable.VariableId] = new ReportVariable(variable.VariableId, definition, VariableValue.CreateValueForValidation(variable.VariableType));
            }

            foreach (var variableAlias in expression.GetVariableReferenceAliases()) {
                Variable variable = provider.GetVariableFromAlias(variableAlias);
                if (variable == null) {
                    continue;
                }
                VariableDefinition definition = new VariableDefinition(variable.Name, variable.Description);
                variables[variable.VariableId] = new ReportVariable(variable.VariableId, definition, VariableValue.CreateValueForValidation(variable.VariableType));
            }

            return variables;
        }

        /// <summary>
        /// Runs the script once in V8 against one sample visit and one medication; only the first
        /// runtime error is reported.
        /// </summary>
        public static List<CymeVikError> ValidateExecutableExpression(string executableTemplate, IEnumerable<string> scriptUrls, IDictionary<int, ReportVariable> variableDictionary) {
            // The validation form of the script is what runs, so the engine's line and column
            // refer to it; the numbering markers carried in it are what trace them back to the
            // source.
            executableTemplate = SubjectReportTemplateUtils.CreateScriptForValidation(executableTemplate);

            // Both collections are new on every call: one visit holding every report variable, and
            // one medication, so scripts that read visits or medications have data to work on.
            var encounterCollection = GetEncounterCollectionForValidation(variableDictionary);
            var medicationCollection = MedicationCollectionForValidation;

            SubjectReportVariables testVariables = new SubjectReportVariables(new SubjectReportData(encounterCollection, medicationCollection, variableDictionary));
            List<CymeVikError> errors = new List<CymeVikError>();
            // The using block disposes the engine even when execution throws. Server scripts are
            // added first, then the test variables, and only then is the template executed.
            using (ScriptingEngine scriptEngine = new ScriptingEngine(useV8: true)) {
                scriptEngine.AddScript(scriptUrls);
                scriptEngine.AddVariables(testVariables);
                try {
                    // Execution stops at the first thrown error, so this method returns at most
                    // one error.
                    scriptEngine.Execute(executableTemplate);
                } catch (ScriptingEngineExecutionException runtimeError) {
                    // Maps the engine's line and column back to the component and source line
                    // using the numbering markers.
                    var location = ReportTemplateScriptLineNumberer.GetOriginalLocation(runtimeError.Script, runtimeError.LineNumber, runtimeError.ColumnNumber);
                    // The fallback has the same three levels as the alias errors: no location, a
                    // component that does not report lines, or both a component and a line number.
                    if(location == null) {
                        errors.Add(ExpressionError.JavaScriptValidationErrorGeneric.ToError(runtimeError.Message));
                    } else if (!location.Component.ReportLineNumber) {
                        errors.Add(ExpressionError.JavaScriptValidationErrorNoLine.ToError(runtimeError.Message, location.Component.ToInt()));
                    } else {
                        errors.Add(ExpressionError.JavaScriptValidationError.ToError(runtimeError.Message, location.Component.ToInt(), location.LineNumber));
                    }
                } catch (Exception error) {
                    // Any other failure becomes the generic error with its message, so a failed
                    // run is returned as an error instead of propagating.
                    errors.Add(ExpressionError.JavaScriptValidationErrorGeneric.ToError(error.Message));
                }
            }
            return errors;
        }

        private static EncounterCollection GetEncounterCollectionForValidation(IDictionary<int, ReportVariable> reportVariables) {
            // The visit uses a fixed interval type and the true flag, with reportVariables passed
            // straight through as its values.
            EncounterCollection encounterCollection = new EncounterCollection();
            // Sample visit ten days ago with every report variable set to a validation value.
            encounterCollection.Add(new Encounter(DateTime.Today - TimeSpan.FromDays(10), true, IntervalType.Fixed, reportVariables));
            return encounterCollection;
        }

        /// <summary>
        /// Built anew on each access, so one run cannot change another's data.
        /// </summary>
        private static MedicationCollection MedicationCollectionForValidation {
            get {
                var medicationCollection = new MedicationCollection();
                // Fixed sample values; the start date matches the sample visit ten days back, and
                // a null end date gives a medication with no end.
                medicationCollection.Add(new Medication(tradeName: "TradeName", 
                                                        genericName: "GenericName", 
                                                        description: "Desc", 
                                                        indication: "ind",
                                                        startDate: DateTime.Today - TimeSpan.FromDays(10),
                                                        endDate: null,
                                                        dose: 2,
                                                        unitOfMeasure: "mg",
                                                        timesPerDay: 3,
                                                        administrationRouteId: null,
                                                        note: "note"));
                return medicationCollection;
            }
        }

        /// <summary>
        /// Checks the template, its content and its layout against their metadata; the errors are
        /// combined in that order.
        /// </summary>
        internal static List<CymeVikError> ValidateReportTemplateMetadata(ReportTemplate template) {
            List<CymeVikError> errors = new List<CymeVikError>();
            // Each object is checked against its own metadata class, and all three checks run even
            // when an earlier one fails, so every metadata error is returned together.
            var templateErrors = ModelValidator.Validate(EntityType.ReportTemplate, template, new ReportTemplateMetadata());
            var templateContentErrors = ModelValidator.Validate(EntityType.ReportTemplateContent, template.Template, new ReportTemplateContentMetadata());
            var layoutErrors = ModelValidator.Validate(EntityType.PageLayout, template.Layout, new PageLayoutMetadata());
            // Appending in this order puts template errors before content errors, and content
            // errors before layout errors.
            if (templateErrors.Count > 0) {
                errors.AddRange(templateErrors);
            }
            if (templateContentErrors.Count > 0) {
                errors.AddRange(templateContentErrors);
            }
            if (layoutErrors.Count > 0) {
                errors.AddRange(layoutErrors);
            }
            return errors;
        }
    }
}
