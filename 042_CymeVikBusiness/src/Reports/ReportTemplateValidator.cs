/*
 * Checks a report template and collects every problem as an error instead of stopping at the
 * first. Validate runs metadata checks first and then the common-interval check on the template's
 * references. Next come alias checks on each executable expression, then script-block and
 * execution checks on each raw part and its executable form. Execution runs the script in a
 * scripting engine against one sample encounter and one sample medication. Script failures are
 * mapped back to a component and line through the line numberer.
 */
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

namespace CymeVik.Business.Reports
{
	public class ReportTemplateValidator
	{
		/// <summary>
		/// Static, so each construction replaces the value for all instances, and Validate reads it
		/// from here.
		/// </summary>
		public static IEnumerable<string> ServerScripts { get; set; }

		public ReportTemplateValidator( IEnumerable<string> serverScripts )
		{
			ServerScripts = serverScripts;
		}

		public List<CymeVikError> Validate( ReportTemplate template )
		{
			var errors = ValidateReportTemplateMetadata( template );

			var referenceData = template.References;
			ValidateReportHasCommonIntervals( referenceData, errors );

			var executableData = template.ExecutableTemplate;
			// A null expression, such as one for a missing header, yields no alias errors.
			errors.AddRange( ValidateAliases( executableData.AliasProvider, executableData.HeaderExpression ) );
			errors.AddRange( ValidateAliases( executableData.AliasProvider, executableData.BodyExpression ) );
			errors.AddRange( ValidateAliases( executableData.AliasProvider, executableData.FooterExpression ) );

			errors.AddRange( ValidateTemplate( template.Template.Header, executableData.Header, ServerScripts ) );
			errors.AddRange( ValidateTemplate( template.Template.Body, executableData.Body, ServerScripts ) );
			errors.AddRange( ValidateTemplate( template.Template.Footer, executableData.Footer, ServerScripts ) );

			return errors;
		}

		/// <summary>
		/// Each definition, plain alias and reference alias the provider cannot resolve becomes an
		/// error, so an alias that appears in two of these lists is reported twice. A reference
		/// alias that resolves to a variable outside the encounter category gets an
		/// encounter-collection error instead.
		/// </summary>
		public static List<CymeVikError> ValidateAliases( VariableAliasProvider provider, VariableExpression variableExpression )
		{
			var errors = new List<CymeVikError>();
			if ( variableExpression == null )
			{
				return errors;
			}
			foreach ( var alias in variableExpression.GetVariableAliasDefinitions() )
			{
				var aliasVariable = provider.GetVariableFromAlias( alias );
				if ( aliasVariable == null )
				{
					AddInvalidAliasError( alias, variableExpression.ExecutableExpression, errors );
				}
			}
			foreach ( var alias in variableExpression.GetAliases() )
			{
				var aliasVariable = provider.GetVariableFromAlias( alias );
				if ( aliasVariable == null )
				{
					AddInvalidAliasError( alias, variableExpression.ExecutableExpression, errors );
				}
			}
			foreach ( string alias in variableExpression.GetVariableReferenceAliases() )
			{
				var aliasVariable = provider.GetVariableFromAlias( alias );
				if ( aliasVariable == null )
				{
					AddInvalidAliasError( alias, variableExpression.ExecutableExpression, errors );
				}
				else if ( aliasVariable.Category != VariableGroupCategory.Encounter )
				{
					AddInvalidAliasInEncounterCollectionError(alias, aliasVariable.VariableId, variableExpression.ExecutableExpression, errors );
				}
			}
			return errors;
		}

		public static List<CymeVikError> ValidateExecutableExpression( string executableTemplate, IEnumerable<string> scriptUrls )
		{
			// The template is rewritten by CreateScriptForValidation before it runs against the
			// fixed sample data and an empty variable dictionary.
			executableTemplate = SubjectReportTemplateUtils.CreateScriptForValidation(executableTemplate);

			var reportData = new SubjectReportData( EncounterCollectionForValidation, MedicationCollectionForValidation,
			                                        new Dictionary<int, ReportVariable>() );
			var scriptVariables = new SubjectReportVariables( reportData );

			var errors = new List<CymeVikError>();
			var scriptingEngine = new ScriptingEngine();
			scriptingEngine.AddScript( scriptUrls );
			scriptingEngine.AddVariables( scriptVariables );
			try
			{
				scriptingEngine.Execute( executableTemplate );
			}
			catch ( ScriptingEngineExecutionException e )
			{
				// The failure is traced to its template part. With no location the error is
				// generic, with a component that does not report line numbers it has no line, and
				// otherwise it names both the component and the line.
				ReportTemplateScriptLineNumberer.Location location =
					ReportTemplateScriptLineNumberer.GetOriginalLocation( e.Script, e.LineNumber, e.ColumnNumber );
				if ( location == null )
				{
					errors.Add( ErrorDefinition.Expression.JavaScriptValidationErrorGeneric.ToError( e.Message ) );
				}
				else if ( !location.Component.ReportLineNumber )
				{
					errors.Add( ErrorDefinition.Expression.JavaScriptValidationErrorNoLine.ToError( e.Message, location.Component.ToInt() ) );
				}
				else
				{
					errors.Add( ErrorDefinition.Expression.JavaScriptValidationError.ToError( e.Message, location.Component.ToInt(),
																							  location.LineNumber ) );
				}
			}
			catch ( System.Exception e )
			{
				// Any other exception also becomes a generic error carrying its message, so script
				// failures end up in the list instead of leaving this method.
				errors.Add( ErrorDefinition.Expression.JavaScriptValidationErrorGeneric.ToError( e.Message ) );
			}
			return errors;
		}

		private static void AddInvalidAliasError( string invalidAlias, string script, IList<CymeVikError> errors)
		{
			var location = ReportTemplateScriptLineNumberer.GetOriginalLocationOfInvalidAlias( invalidAlias, script );
			if ( location == null )
			{
				errors.Add( ErrorDefinition.ReportTemplate.InvalidCodeGeneric.ToError( invalidAlias ) );
				return;
			}

			if ( !location.Component.ReportLineNumber )
			{
				errors.Add( ErrorDefinition.ReportTemplate.InvalidCodeNoLine.ToError( invalidAlias, location.Component.ToInt() ) );
			}
			else
			{
				errors.Add( ErrorDefinition.ReportTemplate.InvalidCode.ToError( invalidAlias, location.Component.ToInt(),
																				location.LineNumber ) );
			}
		}

		private static void AddInvalidAliasInEncounterCollectionError( string invalidAlias, int variableId, string script, IList<CymeVikError> errors )
		{
			// The search finds the first .gvc call carrying the variable id and locates the error
			// from that point on. For example, variable 42 is looked up as .gvc('42'), and when
			// that text is absent the generic error is used.
			var aliasFunctionPart = string.Format(".gvc('{0}')", variableId);
			var indexOf = script.IndexOf( aliasFunctionPart, System.StringComparison.Ordinal );
			var collectionExpression = indexOf == -1 ? "" : script.Substring(indexOf);

			var location = indexOf == -1 ? null : ReportTemplateScriptLineNumberer.GetOriginalLocationInternal( collectionExpression );
			if ( location == null )
			{
				errors.Add( ErrorDefinition.ReportTemplate.InvalidEncounterCollectionAliasGeneric.ToError( invalidAlias ) );
				return;
			}

			if ( !location.Component.ReportLineNumber )
			{
				errors.Add( ErrorDefinition.ReportTemplate.InvalidEncounterCollectionAliasNoLine.ToError( invalidAlias, location.Component.ToInt() ) );
			}
			else
			{
				errors.Add( ErrorDefinition.ReportTemplate.InvalidEncounterCollectionAlias.ToError( invalidAlias, location.Component.ToInt(),
																								location.LineNumber ) );
			}
		}

		private static void ValidateReportHasCommonIntervals( ReportTemplateReferences references, IList<CymeVikError> errors )
		{
			// An error is added only when the template uses non-system encounter variables yet no
			// interval is common to all their groups.
			if ( !references.HasNonSystemEncounterVariables || references.CommonIntervalIds.Count != 0 )
			{
				return;
			}

			errors.Add( ErrorDefinition.ReportTemplate.EncounterVariablesWithoutCommonIntervals.ToError() );
		}

		private static List<CymeVikError> ValidateTemplate( string template, string executableTemplate,
			IEnumerable<string> scriptUrls )
		{
			var errors = new List<CymeVikError>();
			if ( string.IsNullOrEmpty( template ) )
			{
				return errors;
			}

			// A null URL list is treated as empty.
			scriptUrls = scriptUrls ?? new List<string>();

			// When script block tags do not match, the executable form of this part is not run and
			// only that error is returned.
			var scriptBlockMatchingError = SubjectReportTemplateUtils.ValidateScriptBlockTagsMatch( template );
			if ( scriptBlockMatchingError != null )
			{
				errors.Add( scriptBlockMatchingError );
				return errors;
			}

			errors.AddRange( ValidateExecutableExpression( executableTemplate, scriptUrls ) );
			return errors;
		}

		internal static List<CymeVikError> ValidateReportTemplateMetadata( ReportTemplate template )
		{
			var errors = new List<CymeVikError>();

			// All three models are checked whatever the earlier results, and their errors are
			// appended in the order template, content, layout.
			var reportTemplateErrors = ModelValidator.Validate( EntityType.ReportTemplate, template, new ReportTemplateMetadata() );
			var reportTemplateContentErrors = ModelValidator.Validate( EntityType.ReportTemplateContent, template.Template, new ReportTemplateContentMetadata() );
			var pageLayoutErrors = ModelValidator.Validate( EntityType.PageLayout, template.Layout, new PageLayoutMetadata() );

			if ( reportTemplateErrors.Count > 0 )
			{
				errors.AddRange( reportTemplateErrors );
			}

			if ( reportTemplateContentErrors.Count > 0 )
			{
				errors.AddRange( reportTemplateContentErrors );
			}

			if ( pageLayoutErrors.Count > 0 )
			{
				errors.AddRange( pageLayoutErrors );
			}

			return errors;
		}

		/// <summary>
		/// Each read builds a new collection holding one encounter dated ten days before today with
		/// no variables, so scripts that use ENCOUNTERS get a non-empty list.
		/// </summary>
		private static EncounterCollection EncounterCollectionForValidation
		{
			get
			{
				var encounters = new EncounterCollection();
				encounters.Add( new Encounter( System.DateTime.Today - System.TimeSpan.FromDays( 10 ), true, true, new Dictionary<int, ReportVariable>() ) );
				return encounters;
			}
		}

		/// <summary>
		/// Each read builds one sample medication with a date ten days before today.
		/// </summary>
		private static MedicationCollection MedicationCollectionForValidation
		{
			get
			{
				var medications = new MedicationCollection();
				medications.Add( new Medication( "TradeName", "GenericName", "Desc", "ind", System.DateTime.Today - System.TimeSpan.FromDays( 10 ),
					null, 2, "mg", 3, null, "note" ) );
				return medications;
			}
		}
	}
}
