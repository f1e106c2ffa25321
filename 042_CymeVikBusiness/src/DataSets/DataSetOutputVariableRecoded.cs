/*
 * Models a dataset output variable that recodes exactly one source variable. The four-argument
 * constructor builds a new one: it loads the source variable, sets the expression to the alias
 * "V1", and adds one input variable under that alias. CreateExpressionAndUserDefinedFunction later
 * replaces that expression with a generated VB function built from the current recoded values. The
 * source variable is loaded once and cached in _variableObject. Category and VariableId read the
 * first input variable, so they expect the input list to hold at least one entry.
 */
#region Using Statements

using System.Collections.Generic;
using System.Linq;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Exceptions;
using CymeVik.Common.Core.Validation;
using CymeVik.Business.Variables;
using CymeVik.Data.Xsd;

#endregion

namespace CymeVik.Business.DataSets {
  public sealed class DataSetOutputVariableRecoded : DataSetOutputVariableCalculatedRecodedBase {

    #region Private Fields
    /// <summary>
    /// Cached source variable. It stays null until first loaded, and once set this class never
    /// reloads it.
    /// </summary>
    private Variable _variableObject;
    #endregion

    #region Public Properties
    public VariableGroupCategory Category {
      get {
        // Reads the first input variable only, because a recoded variable has a single source.
        return ((VariableGroupCategory)OutputVariable.DataSetInputVariableList[0].CategoryId);
      }
    }

    public Variable Variable {
      get {
        // Lazy load. GetVariableFromDatabase either fills the cache or throws, so this getter does
        // not return null.
        if (_variableObject == null) {
          GetVariableFromDatabase(VariableId);
        }
        return _variableObject;
      }
    }
    public int VariableId {
      get {
        // System variables have only SystemVariableId set, so that id is used for them.
        var inputVariable = OutputVariable.DataSetInputVariableList[0];
        // Round-trips the sign-based choice made in the constructor. For example, VariableId null
        // and SystemVariableId -5 returns -5.
        return inputVariable.VariableId.HasValue
          ? inputVariable.VariableId.Value
          : (int)inputVariable.SystemVariableId;
      }
    }

    public VariableType VariableType {
      get {
        // Triggers the lazy load of the source variable on first access.
        return Variable.VariableType;
      }
    }
    #endregion

    #region Constructors

    /// <summary>
    /// Wraps an existing output variable without loading anything. The source variable is fetched
    /// on first use.
    /// </summary>
    internal DataSetOutputVariableRecoded(DataSetOutputVariable outputVariable,
                                          int projectId, bool usesOutputIntervals)
      : base(outputVariable, projectId, usesOutputIntervals) {
    }

    internal DataSetOutputVariableRecoded(int projectId, int variableId,
                                          int displayOrder, bool usesOutputIntervals)
      : base(projectId, displayOrder, usesOutputIntervals, OutputVariableType.Recoded) {
      // Must run before the lines below, which all read the loaded variable. Throws if the
      // variable no longer exists.
      GetVariableFromDatabase(variableId);

      // Expects the source variable to have a category; .Value throws when CategoryId is null.
      var category = (VariableGroupCategory)(Variable.CategoryId.Value);

      // Outcome variables are applied per subject and interval, all other categories per subject
      // only.
      OutputVariable.ApplyIntervalsMethod = (category == VariableGroupCategory.Outcome)
        ? ApplyIntervalsMethod.SubjectAndInterval
        : ApplyIntervalsMethod.SubjectOnly;

      OutputVariable.DisplayName = _variableObject.VariableName;
      OutputVariable.Description = _variableObject.Description;
      // Refers to the alias given to the single input variable below, so the output starts as that
      // input's value.
      OutputVariable.Expression = "V1";
      OutputVariable.ScriptLanguage = ScriptLanguage.Vb;

      var inputVariable = new DataSetInputVariable();
      OutputVariable.DataSetInputVariableList.Add(inputVariable);
      inputVariable.VariableType = _variableObject.VariableType;
      inputVariable.Category = category;
      // Negative ids are stored as SystemVariableId, zero and positive ids as VariableId. For
      // example, -5 sets SystemVariableId and 12 sets VariableId.
      if (variableId < 0) {
        inputVariable.SystemVariableId = variableId;
      } else {
        inputVariable.VariableId = variableId;
      }

      inputVariable.DataSetVariableAlias = "V1";
      inputVariable.IsInCalculation = true;
    }
    #endregion

    #region Public Methods

    /// <summary>
    /// The generator receives this object, so the script reflects the recoded values present at
    /// call time. The expression then calls the generated function by its name, so the two strings
    /// must match.
    /// </summary>
    public void CreateExpressionAndUserDefinedFunction() {
      string functionDefinition =
        VbScriptFunctionGenerator.GenerateRecodedVariableScript("RecodePickListElement", this);

      OutputVariable.Expression = "RecodePickListElement";
      OutputVariable.UserDefinedFunctions = functionDefinition;
    }

    /// <summary>
    /// Closed-range overlap test that returns the first recoded value with an overlapping element,
    /// or null. An existing 10–20 against a new 20–30 gives 10&lt;=30 and 20&gt;=20, so they
    /// overlap. Against 21–30, 20&gt;=21 fails, so they do not.
    /// </summary>
    public RecodedVariableValue DoesNumericRecodedValueExist(decimal beginValue, decimal endValue) {
      foreach (RecodedVariableValue recodedVariableValue in OutputVariable.RecodedVariableValueList) {
        foreach (RecodedVariableValueElement element in recodedVariableValue.RecodedVariableValueElementList) {
          if (element.BeginValue <= endValue &&
              element.EndValue >= beginValue) {
            return recodedVariableValue;
          }
        }
      }

      return null;
    }

    public List<VariablePickListElementDataSet.VariablePickListElementRow> GetAvailablePickListElements() {

      // Collects pick-list ids already assigned to some recoded value. Expects every element to
      // carry a pick-list id, since .Value throws on null. The HashSet absorbs duplicates.
      var selectedPickListElements = new HashSet<int>();
      foreach (RecodedVariableValue recodedVariableValue in OutputVariable.RecodedVariableValueList) {
        foreach (RecodedVariableValueElement element in recodedVariableValue.RecodedVariableValueElementList) {
          selectedPickListElements.Add(element.VariablePickListElementId.Value);
        }
      }

      var elements = new List<VariablePickListElementDataSet.VariablePickListElementRow>();
      // Keeps the source table's order and returns only elements not yet assigned.
      foreach (var element in Variable.VariablePickListElementTable) {
        if (!selectedPickListElements.Contains(element.VariablePickListElementId)) {
          elements.Add(element);
        }
      }

      return elements;
    }

    public VariablePickListElement GetPickListElement(int pickListElementId) {
      
      // Linear search that returns null when no element has the id.
      foreach (VariablePickListElement element in Variable.PickListElements) {
        if (element.PickListElementId == pickListElementId) {
          return (element);
        }
      }

      return null;
    }
    public RecodedVariableValue GetRecodedVariableValueByValue(decimal recodedVariableValue) {

      // Exact decimal match: returns the first recoded value with that number, or null.
      return OutputVariable.RecodedVariableValueList.FirstOrDefault(
        r => r.RecodedVariableValueMember == recodedVariableValue);
    }

    /// <summary>
    /// The clone wraps a copied OutputVariable. The cached source variable is not carried over, so
    /// the clone reloads it on first access.
    /// </summary>
    internal DataSetOutputVariableRecoded Clone() {
      return new DataSetOutputVariableRecoded(OutputVariable.Clone(), _projectId,
        UsesOutputIntervals);
    }
    #endregion

    #region Protected Methods

    protected override void AdjustCalculatedVariableType() {
      //nothing to do here
    }
    #endregion

    #region Private Methods
    /// <summary>
    /// Loads only when nothing is cached. If a variable is already cached, the variableId argument
    /// is ignored.
    /// </summary>
    private void GetVariableFromDatabase(int variableId) {
      if (_variableObject == null) {
        _variableObject = VariableManager.SelectCurrentWithChildData(int.MinValue, variableId);
        if (_variableObject == null) {
          var message = new ValidationMessage("Concurrency.VariableDoesNotExist");
          var exceptionMessage = string.Format("This variable no longer exists. VariableId: {0}", variableId);
          // Carries both a log message with the id and a validation key for the caller to display.
          throw new CymeVikException(exceptionMessage, message);
        }
      }
    }
    #endregion
  }
}
