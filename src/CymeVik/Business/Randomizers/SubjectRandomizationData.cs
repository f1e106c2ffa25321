/*
 * Holds a subject randomization setup and tracks progress through permuted blocks for one
 * subgroup. SubjectRandomizationData parses its comma-separated block sizes and builds
 * randomization ids from a template. SubGroupBlockSizeHistory records, in sequence order, each
 * block size used for a subgroup. PermutedBlockData splits each block into per-treatment target
 * counts by weight. It then compares the treatment groups' assigned counts against those targets
 * to find the block still being filled. From that it derives working summaries whose counts are
 * relative to that block, or signals that a new block size must be added.
 */
using System;
using System.Collections.Generic;
using CymeVik.Business.SubjectsNS;
using CymeVik.Common.Core.Utils;

namespace CymeVik.Business.Randomizers
{
    public class SubjectRandomizationData
    {
        private int[] _blockSizes;

        public BlindingMethod BlindingMethod { get; }

        public string BlockSizeList { get; set; }

        public bool IsSiteSpecific { get; }

        public int NextRandomizationSequence { get; set; }

        public RandomizationMethod RandomizationMethod { get; }

        public int? RandomizationSeed { get; }

        public string RandomizationIdTemplate { get; }

        public string TemplatePrefixList { get; }


        public int[] BlockSizes
        {
            get
            {
                // Parsed once and cached; setting BlockSizeList later does not refresh the array.
                // Empty entries are skipped, e.g. "4,6,,8" gives [4, 6, 8], while a non-numeric
                // entry makes int.Parse throw.
                if (_blockSizes == null)
                {
                    string[] sizes = BlockSizeList.Split(',');

                    List<int> blockSizes =
                        new List<int>();

                    foreach (string size in sizes)
                    {
                        if (!StringUtils.IsEmpty(size))
                        {
                            blockSizes.Add(int.Parse(size));
                        }
                    }

                    _blockSizes = blockSizes.ToArray();
                }

                return _blockSizes;
            }
        }


        public SubjectRandomizationData(
            BlindingMethod blindingMethod,
            string blockSizeList,
            bool isSiteSpecific,
            int nextRandomizationSequence,
            RandomizationMethod randomizationMethod,
            int? randomizationSeed,
            string randomizationIdTemplate,
            string templatePrefixList)
        {
            BlindingMethod = blindingMethod;
            BlockSizeList = blockSizeList;
            IsSiteSpecific = isSiteSpecific;
            NextRandomizationSequence = nextRandomizationSequence;
            RandomizationMethod = randomizationMethod;
            RandomizationSeed = randomizationSeed;
            RandomizationIdTemplate = randomizationIdTemplate;
            TemplatePrefixList = templatePrefixList;
        }

        public string CreateRandomizationId(string siteCode)
        {
            string template = RandomizationIdTemplate;

            if (StringUtils.IsEmpty(RandomizationIdTemplate))
            {
                // Used when the stored template is empty.
                template = "RI-{SiteCode}-{Seq:0000}";
            }

            // NextRandomizationSequence is passed as it stands and is not advanced here.
            return IdGenerationUtils.CreateSubjectId(
                template, NextRandomizationSequence, TemplatePrefixList, siteCode);
        }
    }

    public sealed class SubGroupBlockSizeHistory : IComparable<SubGroupBlockSizeHistory>
    {
        public int SubGroupBlockSizeHistoryId { get; set; }

        public int SubGroupId { get; set; }

        public int BlockSize { get; set; }

        public int SequenceNumber { get; set; }


        public SubGroupBlockSizeHistory(
            int subGroupBlockSizeHistoryId,
            int subGroupId,
            int blockSize,
            int sequenceNumber)
        {
            SubGroupBlockSizeHistoryId = subGroupBlockSizeHistoryId;
            SubGroupId = subGroupId;
            BlockSize = blockSize;
            SequenceNumber = sequenceNumber;
        }


        /// <summary>
        /// Orders records by SequenceNumber alone; other fields are ignored, and a null other
        /// throws.
        /// </summary>
        public int CompareTo(SubGroupBlockSizeHistory other)
        {
            if (SequenceNumber < other.SequenceNumber)
            {
                return -1;
            }
            else if (SequenceNumber > other.SequenceNumber)
            {
                return 1;
            }
            else
            {
                return 0;
            }
        }
    }

    public sealed class PermutedBlockData
    {
        /// <summary>
        /// The caller's list itself; AddNewBlockSize appends to it.
        /// </summary>
        private readonly List<SubGroupBlockSizeHistory> _blockSizeHistory;
        private SubGroupBlockSizeHistory _newBlockSizeRecord;
        private readonly int _subGroupId;
        /// <summary>
        /// Kept as passed, while _treatmentGroupSummaries holds new objects built by Initialize
        /// whose counts may be reduced to the current block.
        /// </summary>
        private readonly IList<TreatmentGroupSummary> _originalTreatmentGroupSummaries;
        private IList<TreatmentGroupSummary> _treatmentGroupSummaries;


        public PermutedBlockData(
            int subGroupId,
            List<SubGroupBlockSizeHistory> blockSizeHistory,
            IList<TreatmentGroupSummary> treatmentGroupSummaries)
        {
            _subGroupId = subGroupId;
            _originalTreatmentGroupSummaries = treatmentGroupSummaries;
            _blockSizeHistory = blockSizeHistory;

            // Must run last, since it reads the history and original summaries assigned above.
            Initialize();
        }

        public List<SubGroupBlockSizeHistory> BlockSizeHistory
        {
            get
            {
                return _blockSizeHistory;
            }
        }

        public SubGroupBlockSizeHistory CurrentBlockSizeRecord
        {
            get
            {
                // When there is no current block the index is int.MinValue and indexing throws, so
                // check ShouldAssignNewBlockSize first.
                int currentBlockSizeIndex = GetCurrentBlockSizeIndex();

                return _blockSizeHistory[currentBlockSizeIndex];
            }
        }

        internal void AddNewBlockSize(int blockSize)
        {
            // Sequence numbers are 1-based and follow the list length; the int.MinValue id marks a
            // record not yet given a real id.
            int sequenceNumber = _blockSizeHistory.Count + 1;

            SubGroupBlockSizeHistory newBlockSizeRecord =
                new SubGroupBlockSizeHistory(
                    int.MinValue,
                    _subGroupId,
                    blockSize,
                    sequenceNumber);

            _blockSizeHistory.Add(newBlockSizeRecord);

            _newBlockSizeRecord = newBlockSizeRecord;

            // Counts on the working summaries restart at zero for the new block; the original
            // summaries are left as they were.
            foreach (TreatmentGroupSummary summary in TreatmentGroupSummaries)
            {
                summary.Count = 0;
            }
        }

        public SubGroupBlockSizeHistory NewBlockSizeRecord
        {
            get
            {
                return _newBlockSizeRecord;
            }
        }

        public IList<TreatmentGroupSummary> OriginalTreatmentGroupSummaries
        {
            get { return _originalTreatmentGroupSummaries; }
        }

        public bool ShouldAssignNewBlockSize
        {
            get
            {
                return (GetCurrentBlockSizeIndex() == int.MinValue);
            }
        }

        public int SubGroupId
        {
            get { return _subGroupId; }
        }

        public IList<TreatmentGroupSummary> TreatmentGroupSummaries
        {
            get { return _treatmentGroupSummaries; }
        }

        /// <summary>
        /// Gets a dictionary mapping TreatmentGroupId to an IList.
        /// The IList will be sized the same as the number of
        /// SubGroupBlockSizeRecords.
        /// 
        /// Each IList element will be the target block size
        /// for the respective sequential BlockSize entry.
        /// </summary>
        public IDictionary<int, IList<int>> GetTargetBlockSizes()
        {
            // Example: weights 1 and 2 give a sum of 3, and history sizes [6, 9] give targets [2,
            // 3] and [4, 6].
            int treatmentWeightSum = 0;
            foreach (TreatmentGroupSummary summary in _originalTreatmentGroupSummaries)
            {
                treatmentWeightSum += summary.TreatmentWeight;
            }

            IDictionary<int, IList<int>> blockSizeLists =
                new Dictionary<int, IList<int>>();

            foreach (SubGroupBlockSizeHistory subGroupBlockSizeRecord in _blockSizeHistory)
            {
                foreach (TreatmentGroupSummary summary in _originalTreatmentGroupSummaries)
                {
                    int treatmentGroupId = summary.TreatmentGroupId;

                    IList<int> list;

                    if (!blockSizeLists.TryGetValue(treatmentGroupId, out list))
                    {
                        list = new List<int>();
                        blockSizeLists[treatmentGroupId] = list;
                    }

                    int targetSize = GetTargetSize(
                        subGroupBlockSizeRecord.BlockSize,
                        summary,
                        treatmentWeightSum);

                    list.Add(targetSize);
                }
            }

            return blockSizeLists;
        }

        /// <summary>
        /// Walks each group's count through its per-block targets in history order. The result is
        /// the lowest block index at which any group goes short, or int.MinValue when every block
        /// is full or the history is empty. Example with targets A [2, 3] and B [4, 6]: counts A=1,
        /// B=4 give 0; counts A=3, B=4 give 1; counts A=5, B=10 give int.MinValue.
        /// </summary>
        public int GetCurrentBlockSizeIndex()
        {
            if (_blockSizeHistory.Count == 0)
            {
                return int.MinValue;
            }

            IDictionary<int, IList<int>> blockSizeLists =
                GetTargetBlockSizes();

            // Starts at the last block, so only a shortfall in an earlier block lowers the index.
            int blockSizeIndex = _blockSizeHistory.Count - 1;

            bool foundFullBlockSize = false;
            foreach (TreatmentGroupSummary summary in _originalTreatmentGroupSummaries)
            {
                IList<int> blockSizeList =
                    blockSizeLists[summary.TreatmentGroupId];

                int remainingSize = summary.Count;

                for (int idx = 0; idx < blockSizeList.Count; idx++)
                {
                    int blockSize = blockSizeList[idx];

                    remainingSize -= blockSize;

                    if (remainingSize < 0 &&
                        idx < blockSizeIndex)
                    {
                        blockSizeIndex = idx;
                    }
                    else if (remainingSize < 0)
                    {
                        // The last block always lands here when a group is short, so this flag is
                        // true exactly when some group's count is below the sum of all its
                        // targets.
                        foundFullBlockSize = true;
                    }
                }
            }

            if (foundFullBlockSize)
            {
                return blockSizeIndex;
            }
            else
            {
                return int.MinValue;
            }
        }

        private void Initialize()
        {
            // With a current block, the new summaries have every earlier block's targets
            // subtracted. Example: A count 3, targets [2, 3], current index 1, so its working
            // count becomes 1. Otherwise they keep the original counts.
            int applicableBlockSizeIndex = GetCurrentBlockSizeIndex();

            if (applicableBlockSizeIndex != int.MinValue)
            {
                _treatmentGroupSummaries = new List<TreatmentGroupSummary>();

                foreach (TreatmentGroupSummary originalSummary in _originalTreatmentGroupSummaries)
                {
                    TreatmentGroupSummary summary =
                        new TreatmentGroupSummary(originalSummary);

                    _treatmentGroupSummaries.Add(summary);
                }

                // The same weight sum GetTargetBlockSizes uses, so the subtracted targets match
                // the ones it compares against.
                int treatmentWeightSum = 0;
                foreach (TreatmentGroupSummary summary in _originalTreatmentGroupSummaries)
                {
                    treatmentWeightSum += summary.TreatmentWeight;
                }

                for (int idx = 0; idx < applicableBlockSizeIndex; idx++)
                {
                    int blockSize = _blockSizeHistory[idx].BlockSize;

                    foreach (TreatmentGroupSummary summary in _treatmentGroupSummaries)
                    {
                        int targetSize = GetTargetSize(
                            blockSize,
                            summary,
                            treatmentWeightSum);

                        summary.Count -= targetSize;
                    }
                }
            }
            else
            {
                _treatmentGroupSummaries = new List<TreatmentGroupSummary>();

                foreach (TreatmentGroupSummary originalSummary in _originalTreatmentGroupSummaries)
                {
                    TreatmentGroupSummary summary =
                        new TreatmentGroupSummary(originalSummary);

                    _treatmentGroupSummaries.Add(summary);
                }
            }
        }

        private static int GetTargetSize(int blockSize, TreatmentGroupSummary summary, int treatmentWeightSum)
        {
            int treatmentWeight = summary.TreatmentWeight;

            // Divides before multiplying, in integers: block 10 with weights 1 and 2 gives 10/3=3,
            // so targets are 3 and 6 (total 9). A zero weight sum throws DivideByZeroException.
            return (blockSize / treatmentWeightSum) * treatmentWeight;
        }
    }
}
