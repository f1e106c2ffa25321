using System.Collections.Generic;
using CymeVik.Business.IntervalsNS;
using CymeVik.Common.Core.FunctionInvoker;
using CymeVik.Data.Xsd;

namespace CymeVik.Web.UI.DataLoaders
{
    /// <summary>
    /// All encounter loaders for the presentation layer.
    /// </summary>
    public static class EncounterDataLoaders
    {
        #region EncounterList
        /// <summary>
        /// The encounter list function.
        /// </summary>
        public static Function<int, int, List<EncounterDataSet.EncounterRow>> EncounterList =
            new Function<int, int, List<EncounterDataSet.EncounterRow>>(EncounterManager.SelectListData);
        #endregion

        #region Encounter
        /// <summary>
        /// The encounter function.
        /// </summary>
        public static Function<int, int, bool, Encounter> Encounter = new Function<int, int, bool, Encounter>(EncounterManager.SelectData);
        #endregion

        #region EncounterHolderForAdd
        /// <summary>
        /// The encounter holder function for adding.
        /// </summary>
        public static Function<int, int, int, bool, EncounterHolder> EncounterHolderForAdd =
            new Function<int, int, int, bool, EncounterHolder>(EncounterDataEntryManager.SelectDataForAdd);
        #endregion

        #region EncounterHolder
        /// <summary>
        /// The encounter holder function.
        /// </summary>
        public static Function<int, int, bool, EncounterHolder> EncounterHolder =
            new Function<int, int, bool, EncounterHolder>(EncounterDataEntryManager.SelectDataForUpdate);
        #endregion

        #region DoesSubjectHaveSecondaryEncounter
        /// <summary>
        /// Wraps EncounterManager.DoesSubjectHaveSecondaryEncounter. Like the other fields in this
        /// class, it is a shared static delegate over a manager method, so reassigning it changes
        /// the loader for every page in the application domain.
        /// </summary>
        public static Function<int, int, bool> DoesSubjectHaveSecondaryEncounter =
            new Function<int, int, bool>(EncounterManager.DoesSubjectHaveSecondaryEncounter);
        #endregion
    }
}
