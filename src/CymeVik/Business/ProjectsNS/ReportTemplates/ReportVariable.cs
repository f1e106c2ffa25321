using CymeVik.Common.Core.Enums;

namespace CymeVik.Business.ProjectsNS.ReportTemplates
{
    /// <summary>
    /// This is basically a fusion of business entity variable object and value box.
    /// It allows easy execution of client scripts on the protected implementation, 
    /// in addition to providing a common API to simplify repeat use.
    /// <summary />
    public class ReportVariable
    {
        public int VariableId { get; }
        public VariableDefinition Definition { get; set; }
        public VariableValue Value { get; set; }

        /// <summary>
        /// Lower-case members give scripts the same data under camel-case names.
        /// </summary>
        public int variableId
        {
            get { return this.VariableId; }
        }

        public VariableDefinition definition
        {
            get { return this.Definition; }
        }

        public VariableValue displayValue
        {
            get
            {
                // A missing-value code that holds a value is shown as an empty clone, so reports
                // don't print the code.
                if (this.Value.IsMissingValue && this.Value.HasValue)
                {
                    return Value.CreateCloneWithNoValue();
                }
                else
                {
                    return this.Value;
                }
            }
        }

        public string name
        {
            get { return this.displayValue.name; }
        }

        public string Name
        {
            get { return this.displayValue.name; }
        }

        public VariableValue value
        {
            get { return this.Value; }
        }

        public ReportVariable(int variableId, VariableDefinition definition, VariableValue value)
        {
            this.VariableId = variableId;
            this.Definition = definition;
            this.Value = value;
        }

        /// <summary>
        /// Builds an empty drop-down variable with id 0, used when a lookup fails.
        /// </summary>
        public static ReportVariable CreateNullReportVariable(string name = "", string picklistName = "")
        {
            return new ReportVariable(
                0,
                new VariableDefinition(name, name),
                new VariableValue(VariableType.DropDownList, picklistName, "", null, false, false));
        }

        /// <summary>
        /// Returns the current value of the displayValue as a string.
        /// <summary />
        public override string ToString()
        {
            return this.displayValue.ToString();
        }

        /// <summary>
        /// Determines whether the specified object instances are considered equal.
        /// <summary />
        public override bool Equals(object other)
        {
            var v = other as ReportVariable;
            // Equality goes only by VariableId; null or another type gives false.
            return v?.VariableId == this.VariableId;
        }

        /// <summary>
        /// Gets a hash code for the current object.
        /// <summary />
        public override int GetHashCode()
        {
            return this.VariableId;
        }
    }
}
