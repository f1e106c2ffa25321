/*
 * Event data with a block's running number and the estimated total number of blocks, both set only
 * by the constructor.
 */
using System;

namespace CymeVik.Silverlight.Client.Upload
{
    public class BlockAddedEventArgs : EventArgs
    {
        public int BlockNumber { get; private set; }

        public int TotalBlock { get; private set; }

        public BlockAddedEventArgs(int blockNumber, int totalblock)
        {
            BlockNumber = blockNumber;
            TotalBlock = totalblock;
        }
    }
}
