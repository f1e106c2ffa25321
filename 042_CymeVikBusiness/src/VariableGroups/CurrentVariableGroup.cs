/*
 * Maps rows of the dbo.CurrentVariableGroup table to a LINQ to SQL entity keyed by
 * VariableGroupId, with nullable Revision and VariableGroupIdentity and a required DisplayOrder.
 * Every property setter compares first and wraps the assignment in PersistenceBase's
 * OnPropertyChanging and OnPropertyChanged calls only on a real change. The nested ClassMetadata
 * singleton describes each column by name, flag, size and CLR type, and Metadata hands that one
 * shared instance to every entity.
 */
namespace CymeVik.Business.VariableGroups {
    using System;
    using System.Data;
    using System.Data.Linq;
    using System.Data.Linq.Mapping;
    using System.Diagnostics;
    using CymeVik.Business.Core;
    using CymeVik.Business.Type;
    using CymeVik.Business.Security;
    using CymeVik.Common.Core.Entities;
    
    
    [Table(Name="dbo.CurrentVariableGroup")]
    public class CurrentVariableGroup : PersistenceBase {
        
        /// <summary>
        /// Computed once for the class and handed out by GetEntityType, so every instance reports
        /// the same Type object.
        /// </summary>
        private static readonly Type _type = typeof(CurrentVariableGroup);
        
        private int _variableGroupId;
        
        private int? _revision;
        
        private int? _variableGroupIdentity;

        private int _displayOrder;

        public ClassMetadata Metadata {
          get { return ClassMetadata.Instance; }
        }
    
        public override Type GetEntityType() {
            return _type;
        }
        
        [DebuggerStepThrough()]
        public CurrentVariableGroup() {
        }

        /// <summary>
        /// Only clears the modified flag; the column values keep whatever was last assigned.
        /// </summary>
        public void Reset() {
            IsModified = false;
        }

        /// <summary>
        /// MemberwiseClone copies every field without going through the setters, so no change
        /// events fire; since this class's columns are all int or int?, edits to the clone never
        /// reach the original.
        /// </summary>
        public CurrentVariableGroup Clone() {
            CurrentVariableGroup clone;
            clone = ((CurrentVariableGroup)(this.MemberwiseClone()));
            return clone;
        }
        
        /// <summary>
        /// The key is not marked as database generated, so the caller has to assign it before the
        /// row is inserted.
        /// </summary>
        [Column(Name="VariableGroupId", Storage="_variableGroupId", DbType="int NOT NULL", IsPrimaryKey=true)]
        public int VariableGroupId {
            get {
                return this._variableGroupId;
            }
            set {
                if ((this._variableGroupId != value)) {
                    this.OnPropertyChanging("VariableGroupId");
                    this._variableGroupId = value;
                    this.OnPropertyChanged("VariableGroupId");
                }
            }
        }
        
        [Column(Name="Revision", Storage="_revision", DbType="int")]
        public int? Revision {
            get {
                return this._revision;
            }
            set {
                // With nullable ints, null against null counts as equal and null against a number
                // as different, so clearing an already null Revision raises no events.
                if ((this._revision != value)) {
                    this.OnPropertyChanging("Revision");
                    this._revision = value;
                    this.OnPropertyChanged("Revision");
                }
            }
        }
        
        [Column(Name="VariableGroupIdentity", Storage="_variableGroupIdentity", DbType="int")]
        public int? VariableGroupIdentity {
            get {
                return this._variableGroupIdentity;
            }
            set {
                if ((this._variableGroupIdentity != value)) {
                    this.OnPropertyChanging("VariableGroupIdentity");
                    this._variableGroupIdentity = value;
                    this.OnPropertyChanged("VariableGroupIdentity");
                }
            }
        }

        [Column(Name = "DisplayOrder", Storage = "_displayOrder", DbType = "int NOT NULL")]
        public int DisplayOrder
        {
            get
            {
                return this._displayOrder;
            }
            set
            {
                if ((this._displayOrder != value))
                {
                    this.OnPropertyChanging("DisplayOrder");
                    this._displayOrder = value;
                    this.OnPropertyChanged("DisplayOrder");
                }
            }
        }

        private void UpdateChildrensPrimaryKey() {
        }

        /// <summary>
        /// Holds one PropertyMetadata per mapped column; the private constructor leaves Instance as
        /// the only copy.
        /// </summary>
        public class ClassMetadata {

          private ClassMetadata() { }

          private static readonly ClassMetadata _instance = new ClassMetadata();

          public static ClassMetadata Instance {
            get {
              return _instance;
            }
          }

          /// <summary>
          /// The boolean argument is true for exactly the two NOT NULL columns, key or not, and the
          /// size argument is null for all four int columns.
          /// </summary>
          public PropertyMetadata VariableGroupId = new PropertyMetadata("VariableGroupId", true, null, typeof(Int32));
          public PropertyMetadata Revision = new PropertyMetadata("Revision", false, null, typeof(Int32));
          public PropertyMetadata VariableGroupIdentity = new PropertyMetadata("VariableGroupIdentity", false, null, typeof(Int32));
          public PropertyMetadata DisplayOrder = new PropertyMetadata("DisplayOrder", true, null, typeof(Int32));
        }
    }
}
