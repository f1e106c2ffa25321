/*
 * Exposes encounter queries from EncounterManager and EncounterDataEntryManager as static Function
 * delegates, including a nullable first argument for the data-entry holder lookup.
 */
using CymeVik.Business.IntervalsNS;
using CymeVik.Common.Core.FunctionInvoker;

namespace CymeVik.Web.UI.DataLoaders
{
    public static class EncounterDataLoaders
    {
        public static Function<int, int, bool> DoesSubjectHaveSecondaryEncounter = EncounterManager.DoesSubjectHaveSecondaryEncounter;
        public static Function<int, int, bool, Encounter> Encounter = EncounterManager.SelectData;
        public static Function<int?, int, int, bool, bool, EncounterHolder> EncounterHolder = EncounterDataEntryManager.SelectDataForUpdate;
    }
}
