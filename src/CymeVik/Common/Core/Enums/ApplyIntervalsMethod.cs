/*
 * Chooses whether intervals are skipped or taken from the data set.
 */
namespace CymeVik.Common.Core.Enums
{
    public enum ApplyIntervalsMethod
    {
        DoNotApply,

        DataSetIntervals
    }
}
