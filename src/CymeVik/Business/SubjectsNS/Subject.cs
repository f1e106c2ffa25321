/*
 * Wraps the single row of a SubjectDataSet and exposes its columns as typed properties that read
 * and write through DataSetUtils against ThisRow. There are two ways to build one. One creates a
 * fresh dataset holding one newly added row for a customer. The other adopts a dataset that is
 * already loaded, attaches a User when there is exactly one user row, and builds an Enrollment
 * when project roles are given. Most setters pass the LastUpdateUserId column and the stored
 * _lastUpdateUserId along with the value, so whatever LastUpdateUserId holds at the time of a
 * write is what those calls receive. A nested singleton ClassMetadata holds fixed PropertyMetadata
 * entries for a subset of the properties.
 */
using System;
using System.Collections.Generic;
using System.Data;
using CymeVik.Common.Core;
using CymeVik.Data.Xsd;
using CymeVik.Common.Core.Security;
using CymeVik.Common.Core.Entities;
using CymeVik.Business.UserNS;


using CymeVik.Core;

using CymeVik.Data.Dao;

namespace CymeVik.Business.SubjectsNS
{
    using User = CymeVik.Business.UserNS.User;

    public sealed class Subject : ISubject
    {
        /// <summary>
        /// Handed to most setters with each write. It starts as the constructor argument and
        /// changes only through the LastUpdateUserId setter, which updates the field and the column
        /// together.
        /// </summary>
        private int _lastUpdateUserId;
        private Enrollment _enrollment;
        /// <summary>
        /// The one row this object reads and writes. It is assigned once in each constructor, and
        /// every data property depends on it.
        /// </summary>
        public readonly SubjectDataSet.SubjectRow ThisRow;
        private readonly SubjectDataSet _dataSet;
        private User _user;

        #region Constructors

        //This constructor is only called when a new subject needs to be created.
        public Subject(int customerId, int lastUpdateUserId)
        {
            // The value is set on the field before the row is built, so the new row's
            // LastUpdateUserId column starts out equal to it.
            _lastUpdateUserId = lastUpdateUserId;
            _dataSet = new SubjectDataSet();
            // NewSubjectRow only creates a detached row. AddSubjectRow below attaches it, after
            // which its RowState is Added until ResetDataRowStatus accepts it.
            SubjectDataSet.SubjectRow subjectRow = _dataSet.Subject.NewSubjectRow();
            subjectRow.CustomerId = customerId;
            subjectRow.LastUpdateUserId = _lastUpdateUserId;
            _dataSet.Subject.AddSubjectRow(subjectRow);
            ThisRow = subjectRow;
        }

        //This constructor is only called by the data entry/review pages.
        public Subject(
            int lastUpdateUserId,
            SubjectDataSet subjectDataSet,
            UserSetupDataSet userDataSet,
            IList<UserRoleAssignment> projectRoles,
            ProjectSubjectDataSet projectSubjectDataSet)
        {
            // The supplied dataset is kept by reference, so property writes change the caller's
            // SubjectDataSet rows directly.
            _lastUpdateUserId = lastUpdateUserId;
            _dataSet = subjectDataSet;

            // With zero user rows _user stays null. The count of more than one is only checked at
            // the end of the constructor.
            if(userDataSet.Users.Count == 1) _user = new User(lastUpdateUserId, userDataSet);

            //DataSet should only have 1 record at this point.
            ThisRow = _dataSet.Subject[0];

            // Load the enrollment if relevant.
            if(projectRoles != null && projectRoles.Count > 0)
            {
                // This should always be the case.
                if(projectSubjectDataSet != null && projectSubjectDataSet.ProjectSubject.Count == 1)
                {
                    // With exactly one project-subject row, the enrollment wraps that row through
                    // ProjectSubjectLegacy instead of being built from the subject id.
                    Enrollment = new Enrollment(lastUpdateUserId, projectRoles, new ProjectSubjectLegacy(lastUpdateUserId, projectSubjectDataSet));
                }
                else
                {
                    // SubjectId is read from ThisRow here, so ThisRow must already point at row 0
                    // of the Subject table. An empty table makes that earlier index throw before
                    // this point.
                    Enrollment = new Enrollment(lastUpdateUserId, SubjectId, projectRoles);
                }
            }

            // This check comes after the enrollment work above, so a dataset with two user rows
            // still runs that work before the exception is thrown.
            if(userDataSet.Users.Count > 1) throw new Exception("There can only be one user per subject.");
        }

        #endregion

        #region Properties

        public SubjectDataSet DataSet => _dataSet;

        public User User
        {
            get
            {
                return _user;
            }

            // Assigning a user also writes this subject's id into it. Assigning null throws on the
            // next line, because the SubjectId write dereferences it.
            set
            {
                _user = value;
                _user.SubjectId = SubjectId;
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// DataRow.AcceptChanges makes the current values the row's original version and sets
        /// RowState to Unchanged, so the in-memory row no longer reads as modified or added.
        /// </summary>
        public void ResetDataRowStatus()
        {
            ThisRow.AcceptChanges();
        }

        #endregion

        #region Data Properties

        public int SubjectId
        {
            get => DataSetUtils.GetIntValue(ThisRow, _dataSet.Subject.SubjectIdColumn);

            set => DataSetUtils.SetIntValue(ThisRow, _dataSet.Subject.SubjectIdColumn, value, _dataSet.Subject.LastUpdateUserIdColumn, _lastUpdateUserId);
        }

        public int CustomerId
        {
            get => DataSetUtils.GetIntValue(ThisRow, _dataSet.Subject.CustomerIdColumn);

            set => DataSetUtils.SetIntValue(ThisRow, _dataSet.Subject.CustomerIdColumn, value, _dataSet.Subject.LastUpdateUserIdColumn, _lastUpdateUserId);
        }

        public int? DocumentId
        {
            get => DataSetUtils.GetNullableIntValue(ThisRow, _dataSet.Subject.DocumentIdColumn);

            set => DataSetUtils.SetIntValue(ThisRow, _dataSet.Subject.DocumentIdColumn, value, _dataSet.Subject.LastUpdateUserIdColumn, _lastUpdateUserId);
        }

        public string GlobalId
        {
            get => DataSetUtils.GetStringValue(ThisRow, _dataSet.Subject.GlobalIdColumn);

            set => DataSetUtils.SetStringValue(ThisRow, _dataSet.Subject.GlobalIdColumn, value, _dataSet.Subject.LastUpdateUserIdColumn, _lastUpdateUserId);
        }

        /// <summary>
        /// The getter returns the field rather than the column. The setter writes the column
        /// without the extra last-update arguments the other setters pass, and it also changes the
        /// id those setters use afterwards.
        /// </summary>
        public int LastUpdateUserId
        {
            get => _lastUpdateUserId;
            set
            {
                _lastUpdateUserId = value;
                DataSetUtils.SetIntValue(ThisRow, _dataSet.Subject.LastUpdateUserIdColumn, value);
            }
        }

        /// <summary>
        /// Read-only. The flag comes from the loaded row and is not set anywhere here.
        /// </summary>
        public bool IsInAnyProject => DataSetUtils.GetBooleanValue(ThisRow, _dataSet.Subject.IsInAnyProjectColumn);

        public string ReferenceId
        {
            get => DataSetUtils.GetStringValue(ThisRow, _dataSet.Subject.ReferenceIdColumn);

            set => DataSetUtils.SetStringValue(ThisRow, _dataSet.Subject.ReferenceIdColumn, value, _dataSet.Subject.LastUpdateUserIdColumn, _lastUpdateUserId);
        }

        /// <summary>
        /// The Original* properties go through GetOriginalStringValue rather than GetStringValue on
        /// the same columns as ReferenceId and the name fields, and they have no setters.
        /// </summary>
        public string OriginalReferenceId => DataSetUtils.GetOriginalStringValue(ThisRow, _dataSet.Subject.ReferenceIdColumn);

        public string OriginalFirstName => DataSetUtils.GetOriginalStringValue(ThisRow, _dataSet.Subject.FirstNameColumn);


        public string OriginalLastName => DataSetUtils.GetOriginalStringValue(ThisRow, _dataSet.Subject.LastNameColumn);

        public string OriginalMiddleInitial => DataSetUtils.GetOriginalStringValue(ThisRow, _dataSet.Subject.MiddleInitialColumn);

        public string FirstName
        {
            get => DataSetUtils.GetStringValue(ThisRow, _dataSet.Subject.FirstNameColumn);

            set => DataSetUtils.SetStringValue(ThisRow, _dataSet.Subject.FirstNameColumn, value, _dataSet.Subject.LastUpdateUserIdColumn, _lastUpdateUserId);
        }

        public string FirstNameChangeReason
        {
            get => DataSetUtils.GetStringValue(ThisRow, _dataSet.Subject.FirstNameChangeReasonColumn);

            set => DataSetUtils.SetStringValue(ThisRow, _dataSet.Subject.FirstNameChangeReasonColumn, value, _dataSet.Subject.LastUpdateUserIdColumn, _lastUpdateUserId);
        }

        public string LastName
        {
            get => DataSetUtils.GetStringValue(ThisRow, _dataSet.Subject.LastNameColumn);

            set => DataSetUtils.SetStringValue(ThisRow, _dataSet.Subject.LastNameColumn, value, _dataSet.Subject.LastUpdateUserIdColumn, _lastUpdateUserId);
        }

        public string LastNameChangeReason
        {
            get => DataSetUtils.GetStringValue(ThisRow, _dataSet.Subject.LastNameChangeReasonColumn);

            set => DataSetUtils.SetStringValue(ThisRow, _dataSet.Subject.LastNameChangeReasonColumn, value, _dataSet.Subject.LastUpdateUserIdColumn, _lastUpdateUserId);
        }

        /// <summary>
        /// The setter takes a nullable value and passes the last-update column and id like the
        /// other setters do.
        /// </summary>
        public DateTime? LastUpdateDate
        {
            get => DataSetUtils.GetNullableDateTimeValue(ThisRow, _dataSet.Subject.LastUpdateDateColumn);

            set => DataSetUtils.SetDateTimeValue(ThisRow, _dataSet.Subject.LastUpdateDateColumn, value, _dataSet.Subject.LastUpdateUserIdColumn, _lastUpdateUserId);
        }

        public string MiddleInitial
        {
            get => DataSetUtils.GetStringValue(ThisRow, _dataSet.Subject.MiddleInitialColumn);

            set => DataSetUtils.SetStringValue(ThisRow, _dataSet.Subject.MiddleInitialColumn, value, _dataSet.Subject.LastUpdateUserIdColumn, _lastUpdateUserId);
        }

        public string ReferenceIdChangeReason
        {
            get => DataSetUtils.GetStringValue(ThisRow, _dataSet.Subject.ReferenceIdChangeReasonColumn);

            set => DataSetUtils.SetStringValue(ThisRow, _dataSet.Subject.ReferenceIdChangeReasonColumn, value, _dataSet.Subject.LastUpdateUserIdColumn, _lastUpdateUserId);
        }

        public string MiddleInitialChangeReason
        {
            get => DataSetUtils.GetStringValue(ThisRow, _dataSet.Subject.MiddleInitialChangeReasonColumn);
            set => DataSetUtils.SetStringValue(ThisRow, _dataSet.Subject.MiddleInitialChangeReasonColumn, value, _dataSet.Subject.LastUpdateUserIdColumn, _lastUpdateUserId);
        }

        /// <summary>
        /// Both UseChangeReason flags are read-only and come only from the loaded row.
        /// </summary>
        public bool UseChangeReasonForReferenceId => DataSetUtils.GetBooleanValue(ThisRow, _dataSet.Subject.UseChangeReasonForReferenceIdColumn);

        public bool UseChangeReasonForName => DataSetUtils.GetBooleanValue(ThisRow, _dataSet.Subject.UseChangeReasonForNameColumn);

        public int? UserId
        {
            get => DataSetUtils.GetNullableIntValue(ThisRow, _dataSet.Subject.UserIdColumn);

            set => DataSetUtils.SetIntValue(ThisRow, _dataSet.Subject.UserIdColumn, value, _dataSet.Subject.LastUpdateUserIdColumn, _lastUpdateUserId);
        }

        /// <summary>
        /// A plain field-backed property. Unless the second constructor received project roles, it
        /// stays null until a caller assigns it.
        /// </summary>
        public Enrollment Enrollment
        {
            get { return _enrollment; }
            set { _enrollment = value; }
        }

        #endregion

        #region Entity metadata

        /// <summary>
        /// Every Subject returns the same shared ClassMetadata instance.
        /// </summary>
        public ClassMetadata Metadata
        {
            get
            {
                return ClassMetadata.Instance;
            }
        }

        public class ClassMetadata
        {
            #region Singleton

            /// <summary>
            /// The static readonly field is initialized once for the type, so all callers share one
            /// set of PropertyMetadata objects.
            /// </summary>
            private static readonly ClassMetadata _instance = new ClassMetadata();

            public static ClassMetadata Instance
            {
                get
                {
                    return _instance;
                }
            }

            #endregion

            /// <summary>
            /// The entries are public mutable fields on a shared instance, so changing one affects
            /// every Subject's Metadata. Of the string entries, ReferenceId, FirstName and LastName
            /// carry 80 and MiddleInitial carries 1.
            /// </summary>
            public PropertyMetadata SubjectId = new PropertyMetadata("SubjectId", true, null, typeof(int));
            public PropertyMetadata CustomerId = new PropertyMetadata("CustomerId", true, null, typeof(int));
            public PropertyMetadata ReferenceId = new PropertyMetadata("ReferenceId", true, 80, typeof(string));
            public PropertyMetadata FirstName = new PropertyMetadata("FirstName", false, 80, typeof(string));
            public PropertyMetadata LastName = new PropertyMetadata("LastName", false, 80, typeof(string));
            public PropertyMetadata MiddleInitial = new PropertyMetadata("MiddleInitial", false, 1, typeof(string));
            public PropertyMetadata LastUpdateUserId = new PropertyMetadata("LastUpdateUserId", true, null, typeof(int));
            public PropertyMetadata LastUpdateDate = new PropertyMetadata("LastUpdateDate", true, null, typeof(DateTime));

            /// <summary>
            /// The private constructor leaves Instance as the only way to obtain a ClassMetadata.
            /// </summary>
            private ClassMetadata()
            {
            }
        }
        #endregion
    }

}
