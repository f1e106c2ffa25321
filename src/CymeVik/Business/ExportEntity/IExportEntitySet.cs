/*
 * Declares a set of export entries for variables, system variables, medications, medication doses,
 * medication groups and medication group doses, each with add, contains and remove operations.
 * Entries are added with display names but looked up and removed by numeric id alone, plus
 * interval id and category where that kind has them. The delegates mirror the add and remove
 * signatures of every kind except system variables.
 */
namespace CymeVik.Business.ExportEntity
{
    #region Usings

    using Common.Core.Enums;
    using CymeVik.Business.Variables;

    using System;
    using System.Data.SqlTypes;

    #endregion

    #region Method Delegates

    /// <summary>
    /// The add delegates carry a display name with each id, while the remove delegates below take
    /// only the key fields.
    /// </summary>
    public delegate void AddVariableDelegate(IVariable variable, SqlInt32 intervalId, String intervalName, VariableGroupCategory category);
    public delegate void AddMedicationDelegate(Int32 medicationId, String displayName);
    public delegate void AddMedicationDoseDelegate(Int32 medicationId, String displayName, SqlInt32 intervalId, String intervalName);
    public delegate void AddMedicationGroupDelegate(Int32 medicationGroupId, String displayName);
    public delegate void AddMedicationGroupDoseDelegate(Int32 medicationGroupId, String displayName, SqlInt32 intervalId, String intervalName);

    /// <summary>
    /// Each remove delegate's parameters match the key taken by the corresponding Contains method
    /// of the interface.
    /// </summary>
    public delegate void RemoveVariableDelegate(Int32 variableId, SqlInt32 intervalId, VariableGroupCategory category);
    public delegate void RemoveMedicationDelegate(Int32 medicationId);
    public delegate void RemoveMedicationDoseDelegate(Int32 medicationId, SqlInt32 intervalId);
    public delegate void RemoveMedicationGroupDelegate(Int32 medicationGroupId);
    public delegate void RemoveMedicationGroupDoseDelegate(Int32 medicationGroupId, SqlInt32 intervalId);

    #endregion

    public interface IExportEntitySet
    {
        void AddVariable(IVariable variable, SqlInt32 intervalId, String intervalName, VariableGroupCategory category);
        void AddSystemVariable(IVariable variable, SqlInt32 intervalId, String intervalName, VariableGroupCategory category);
        void AddMedication(Int32 medicationId, String name);
        void AddMedicationDose(Int32 medicationId, String name, SqlInt32 intervalId, String intervalName);
        void AddMedicationGroup(Int32 medicationGroupId, String name);
        void AddMedicationGroupDose(Int32 medicationGroupId, String name, SqlInt32 intervalId, String intervalName);
        
        /// <summary>
        /// A variable entry is keyed by variable id, interval id and category, and SqlInt32 lets
        /// the interval id be SqlInt32.Null.
        /// </summary>
        Boolean ContainsVariable(Int32 variableId, SqlInt32 intervalId, VariableGroupCategory category);
        Boolean ContainsSystemVariable(Int32 variableId, SqlInt32 intervalId, VariableGroupCategory category);
        Boolean ContainsMedication(int medicationId);
        /// <summary>
        /// Dose lookups take an id plus an interval id, while ContainsMedication and
        /// ContainsMedicationGroup take the id alone.
        /// </summary>
        Boolean ContainsMedicationDose(Int32 medicationId, SqlInt32 intervalId);
        Boolean ContainsMedicationGroup(Int32 medicationGroupId);
        Boolean ContainsMedicationGroupDose(Int32 medicationGroupId, SqlInt32 intervalId);

        void RemoveVariable(int variableId, SqlInt32 intervalId, VariableGroupCategory category);
        void RemoveSystemVariable(int variableId, SqlInt32 intervalId, VariableGroupCategory category);
        void RemoveMedication(Int32 medicationId);
        void RemoveMedicationDose(Int32 medicationId, SqlInt32 intervalId);
        void RemoveMedicationGroup(Int32 medicationGroupId);
        void RemoveMedicationGroupDose(Int32 medicationGroupId, SqlInt32 intervalId);
    }
}
