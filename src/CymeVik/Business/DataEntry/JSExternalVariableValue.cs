/*
 * Read-only JavaScript view of a DataEntryVariableValue that exposes VariableId as id and Value as
 * value. It has no setters and an empty Apply, so scripts can read these values but not change
 * them.
 */
using System;
using CymeVik.Business.JSAdapters;
using CymeVik.Business.VariableGroups;

namespace CymeVik.Business.DataEntry
{
    public class JSExternalVariableValue : IJSEntityAdapter<DataEntryVariableValue>
    {
        #region IJSEntityAdapter implementation

        /// <summary>
        /// No constructor sets Entity, so id and value throw until Entity is assigned.
        /// </summary>
        public DataEntryVariableValue Entity { get; set; }
        public Int32 id { get { return this.Entity.VariableId; } }
        public Object value { get { return this.Entity.Value; } }

        public void Apply()
        {
        }

        #endregion
    }
}
