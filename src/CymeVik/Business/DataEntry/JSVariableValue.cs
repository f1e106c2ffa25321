/*
 * Read-write adapter that lets scripts change a DataEntryVariableValue's value and its enabled and
 * hidden flags. Each setter writes straight to Entity, so changes show at once and the empty Apply
 * has nothing left to do.
 */
using System;
using CymeVik.Business.JSAdapters;
using CymeVik.Business.VariableGroups;

namespace CymeVik.Business.DataEntry
{
    public class JSVariableValue : IJSEntityAdapter<DataEntryVariableValue>
    {
        #region IJSEntityAdapter implementation

        public Object value { get { return Entity.Value; } set { Entity.Value = value; } }
        public Boolean enabled {  get { return Entity.Enabled; } set { Entity.Enabled = value; } }
        public Boolean hidden {  get { return Entity.Hidden; } set { Entity.Hidden = value; } }

        /// <summary>
        /// This is the only constructor, so Entity comes from the caller. A null argument makes
        /// every accessor throw.
        /// </summary>
        public JSVariableValue(DataEntryVariableValue variableValue)
        {
            Entity = variableValue;
        }

        public DataEntryVariableValue Entity { get; set; }

        public void Apply()
        {
        }

        #endregion
    }
}
