/*
 * Finds which variable aliases a report template's header, body and footer use, and turns them
 * into alias rows and interval–variable-group rows in two public lists. The constructor runs three
 * steps in order. First it gathers alias names from the expressions into case-insensitive sets.
 * Next it creates alias rows from those sets. Last it finds the encounter variable groups and the
 * intervals they share. The last step reads the alias set filled by the first. CommonIntervalIds
 * and HasNonSystemEncounterVariables are left for the validator, which checks that encounter
 * variables share at least one interval.
 */
using System;
using System.Collections.Generic;
using System.Data.Linq;
using System.Linq;
using CymeVik.Business.IntervalsNS;
using CymeVik.Business.SubjectReports;
using CymeVik.Business.Variables;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Utils;

namespace CymeVik.Business.Reports
{
	public class ReportTemplateReferences
	{
		/// <summary>
		/// All three sets ignore letter case, so aliases that differ only in case count as one
		/// entry.
		/// </summary>
		private readonly HashSet<string> _aliasSet = new HashSet<string>( StringComparer.OrdinalIgnoreCase );
		private readonly HashSet<string> _aliasDefinitionSet = new HashSet<string>( StringComparer.OrdinalIgnoreCase );
		private readonly HashSet<string> _referenceAliases = new HashSet<string>( StringComparer.OrdinalIgnoreCase );

		public List<SubjectReportTemplateAlias> Aliases = new List<SubjectReportTemplateAlias>();
		public List<SubjectReportTemplateIntervalVariableGroup> IntervalVariableGroups = new List<SubjectReportTemplateIntervalVariableGroup>();

		#region Properties

		private HashSet<string> AliasSet { get { return _aliasSet; } }

		private HashSet<string> AliasDefinitionSet { get { return _aliasDefinitionSet; } }

		internal HashSet<string> ReferenceAliases { get { return _referenceAliases; } }

		/// <summary>
		/// Interval ids shared by the encounter variable groups the template uses; empty when no
		/// such variable exists or the groups share none.
		/// </summary>
		internal List<int> CommonIntervalIds { get; private set; }

		internal bool HasNonSystemEncounterVariables { get; private set; }

		#endregion

		#region Constructors

		public ReportTemplateReferences( VariableAliasProvider aliasProvider, VariableExpression headerExpression,
			VariableExpression bodyExpression, VariableExpression footerExpression )
		{
			CommonIntervalIds = new List<int>();
			Initialize( aliasProvider, headerExpression, bodyExpression, footerExpression );
		}

		#endregion

		#region Utilities

		private void Initialize( VariableAliasProvider aliasProvider, VariableExpression headerExpression,
			VariableExpression bodyExpression, VariableExpression footerExpression )
		{
			SetAliasesAndReferenceAliases( headerExpression, bodyExpression, footerExpression );
			SetAliasDataForPersistence( aliasProvider );
			SetIntervalVariableGroupRows( aliasProvider );
		}

		/// <summary>
		/// Only resolvable, non-system variables in the encounter category count, and each group id
		/// is kept once in first-seen order. If none qualify, no intervals are looked up and no
		/// rows are added.
		/// </summary>
		private void SetIntervalVariableGroupRows( VariableAliasProvider aliasProvider )
		{
			IList<int> variableGroupIds = new List<int>();
			foreach ( var singleAlias in AliasSet )
			{
				var aliasVariable = aliasProvider.GetVariableFromAlias( singleAlias );
				if ( aliasVariable == null || aliasVariable.IsSystemVariable ||
					 aliasVariable.CategoryId != (int)VariableGroupCategory.Encounter )
				{
					continue;
				}

				HasNonSystemEncounterVariables = true;

				int variableGroupId = aliasVariable.VariableGroupId;
				if ( !variableGroupIds.Contains( variableGroupId ) )
				{
					variableGroupIds.Add( variableGroupId );
				}
			}

			if ( !HasNonSystemEncounterVariables )
			{
				return;
			}

			SetCommonIntervalIds( aliasProvider );

			// One row is added for each pair of group and common interval. For example, groups 3
			// and 8 with common intervals 1 and 2 give four rows.
			foreach ( int variableGroupId in variableGroupIds )
			{
				AddIntervalVariableGroupRows( variableGroupId, CommonIntervalIds );
			}
		}

		private void AddIntervalVariableGroupRows( int variableGroupId, IEnumerable<int> intervalIds )
		{
			foreach ( var intervalId in intervalIds )
			{
				var intervalVariableGroup = new SubjectReportTemplateIntervalVariableGroup();
				intervalVariableGroup.IntervalId = intervalId;
				intervalVariableGroup.VariableGroupId = variableGroupId;
				IntervalVariableGroups.Add( intervalVariableGroup );
			}
		}

		/// <summary>
		/// Plain aliases come first. Definitions already in the alias set are skipped so they get
		/// no second row, and reference aliases come last, flagged as encounter-collection members.
		/// A name that is both a plain alias and a reference alias therefore gets two rows, one for
		/// each flag.
		/// </summary>
		private void SetAliasDataForPersistence( VariableAliasProvider aliasProvider )
		{
			foreach ( string singleAlias in AliasSet )
			{
				var aliasVariable = aliasProvider.GetVariableFromAlias( singleAlias );
				AddNewAliasRow( singleAlias, aliasVariable , false);
			}

			foreach ( var singleAlias in AliasDefinitionSet )
			{
				if ( AliasSet.Contains( singleAlias ) )
				{
					continue;
				}
				var aliasVariable = aliasProvider.GetVariableFromAlias( singleAlias );
				AddNewAliasRow( singleAlias, aliasVariable, false );
			}

			foreach ( string singleAlias in ReferenceAliases )
			{
				var aliasVariable = aliasProvider.GetVariableFromAlias( singleAlias );
				AddNewAliasRow( singleAlias, aliasVariable, true );
			}
		}

		/// <summary>
		/// Aliases the provider cannot resolve are dropped, as are reference aliases whose variable
		/// lies outside the encounter category. The variable id goes into SystemVariableId or
		/// VariableId depending on the system flag, and numeric calculations are marked as
		/// intermediate.
		/// </summary>
		private void AddNewAliasRow( string alias, Variable aliasVariable, bool isPartOfEncounterCollection)
		{
			if ( aliasVariable == null )
			{
				return;
			}

			if (isPartOfEncounterCollection && aliasVariable.Category != VariableGroupCategory.Encounter )
			{
				return;
			}

			var aliasRow = new SubjectReportTemplateAlias();
			if ( aliasVariable.IsSystemVariable )
			{
				aliasRow.SystemVariableId = aliasVariable.VariableId;
			}
			else
			{
				aliasRow.VariableId = aliasVariable.VariableId;
			}
			aliasRow.IsIntermediateVariable = aliasVariable.VariableType == VariableType.NumericCalculation;
			aliasRow.IsPartOfEncounterCollection = isPartOfEncounterCollection;
			aliasRow.VariableAlias = alias;

			Aliases.Add( aliasRow );
		}

		private void SetAliasesAndReferenceAliases( VariableExpression headerExpression,
			VariableExpression bodyExpression, VariableExpression footerExpression )
		{
			// Body, header and footer feed the same three sets, and any expression that is null is
			// skipped.
			if( bodyExpression != null )
			{
				AliasSet.UnionWith( bodyExpression.GetAliases() );
				AliasDefinitionSet.UnionWith( bodyExpression.GetVariableAliasDefinitions() );
				ReferenceAliases.UnionWith( bodyExpression.GetVariableReferenceAliases() );
			}

			if ( headerExpression != null )
			{
				AliasSet.UnionWith( headerExpression.GetAliases() );
				AliasDefinitionSet.UnionWith( headerExpression.GetVariableAliasDefinitions() );
				ReferenceAliases.UnionWith( headerExpression.GetVariableReferenceAliases() );
			}

			if ( footerExpression != null )
			{
				AliasSet.UnionWith( footerExpression.GetAliases() );
				AliasDefinitionSet.UnionWith( footerExpression.GetVariableAliasDefinitions() );
				ReferenceAliases.UnionWith( footerExpression.GetVariableReferenceAliases() );
			}
		}

		/// <summary>
		/// The first group's intervals seed the list, and each later group narrows it through
		/// CollectionUtils.FindCommonElements. Dictionary enumeration order decides which group
		/// seeds it.
		/// </summary>
		private void SetCommonIntervalIds( VariableAliasProvider aliasProvider )
		{
			var intervalsByVariableGroup = GetIntervalsByVariableGroup( aliasProvider );
			bool isFirstGroup = true;
			foreach ( var intervalIds in intervalsByVariableGroup.Values )
			{
				if ( isFirstGroup )
				{
					CommonIntervalIds.AddRange( intervalIds );
					isFirstGroup = false;
				}
				else
				{
					CommonIntervalIds = CollectionUtils.FindCommonElements( CommonIntervalIds,
						new List<int>( intervalIds ) );
				}
			}
		}

		/// <summary>
		/// Each qualifying group's intervals are fetched from IntervalManager once, even when
		/// several aliases belong to that group.
		/// </summary>
		private IDictionary<int, List<int>> GetIntervalsByVariableGroup( VariableAliasProvider aliasProvider )
		{
			var intervalsByVariableGroup = new Dictionary<int, List<int>>();
			foreach ( var singleAlias in AliasSet )
			{
				var aliasVariable = aliasProvider.GetVariableFromAlias( singleAlias );
				if ( aliasVariable == null || aliasVariable.IsSystemVariable ||
					 aliasVariable.CategoryId != (int)VariableGroupCategory.Encounter )
				{
					continue;
				}

				int variableGroupId = aliasVariable.VariableGroupId;
				if ( !intervalsByVariableGroup.ContainsKey( variableGroupId ) )
				{
					var intervals = IntervalManager.SelectIntervalsForVariableGroup( variableGroupId );
					intervalsByVariableGroup.Add( variableGroupId, intervals );
				}
			}
			return intervalsByVariableGroup;
		}
		#endregion
	}
}
