using System;
using static CymeVik.Common.Core.Entities.PropertyMetadata;
using CymeVik.Common.Core.Entities;
using CymeVik.Core;
using CymeVik.Data.Dao;
using CymeVik.Data.Xsd;
using static CymeVik.Data.Xsd.SiteDataSet;

namespace CymeVik.Business.Sites
{
    /// <summary>
    /// Wraps one row of a typed site data table; every property reads or writes that row.
    /// </summary>
    public sealed class Site
    {
        private int _userId;

        private readonly SiteTableDataTable _sitesTable;
        private readonly SiteTableRow _thisRow = null;

        /// <summary>
        /// The user id of the logged user, who is updating/inserting a site.
        /// </summary>
        public int UpdatingUserId
        {
            set
            {
                _userId = value;
                // Throws NullReferenceException when the site was built from an empty table,
                // because the row is never assigned.
                _thisRow.LastUpdateUserId = value;
            }
        }

        /// <summary>
        /// Accepts (commits) changes made to the underlying data-table object.
        /// </summary>
        public void AcceptChanges()
        {
            _sitesTable.AcceptChanges();
        }

        /// <summary>
        /// Constructs a new site.
        /// </summary>
        /// <param name="userId">The user id of the logged user constructing the site.</param>
        public Site(int userId, int customerId)
        {
            _userId = userId;
            _sitesTable = new SiteTableDataTable();
            SiteTableRow row = _sitesTable.NewSiteTableRow();
            // Placeholder id for a site not yet stored.
            row.SiteId = -1;  // Undecided at this point.
            row.CustomerId = customerId;
            row.LastUpdateUserId = _userId;
            _sitesTable.AddSiteTableRow(row);

            _thisRow = row;
        }

        /// <summary>
        /// Constructs a site from the first row of an existing data table of sites.
        /// </summary>
        /// <param name="userId">The user id of the logged user/</param>
        /// <param name="siteTable">The table of sites containing a row for this site.</param>
        public Site(int userId, SiteTableDataTable siteTable)
        {
            _userId = userId;
            // With an empty table the row stays null, and every property access then throws.
            if (siteTable.Count > 0)
            {
                _thisRow = siteTable[0];
            }

            _sitesTable = siteTable;
        }

        /// <summary>
        /// Constructs a site from a data-row of an existing data table of sites.
        /// </summary>
        /// <param name="userId">The user id of the logged user/</param>
        /// <param name="sitesTable">The table of sites containing a row for this site.</param>
        /// <param name="row">The row in the table of sites that data is read from.</param>
        public Site(int userId, SiteTableDataTable sitesTable, SiteTableRow row)
        {
            _userId = userId;
            // The supplied row is used only when the table has rows; it is not checked to belong
            // to this table.
            if (sitesTable.Count > 0)
            {
                _thisRow = row;
            }

            _sitesTable = sitesTable;
        }

        /// <summary>
        /// Gives direct access to the underlying typed data-table object.
        /// </summary>
        public SiteTableDataTable SitesTable
        {
            get { return _sitesTable; }
        }

        /// <summary>
        /// Identifies the identifier of the site.
        /// </summary>
        public int SiteId
        {
            get { return _thisRow.GetIntValue(_sitesTable.SiteIdColumn); }
            // Each setter also stamps LastUpdateUserId with the current user.
            set { _thisRow.SetIntValue(_sitesTable.SiteIdColumn, value, _sitesTable.LastUpdateUserIdColumn, _userId); }
        }

        /// <summary>
        /// Identifies the identifier of the customer the site belongs to.
        /// </summary>
        public int CustomerId
        {
            get { return _thisRow.GetIntValue(_sitesTable.CustomerIdColumn); }
            set { _thisRow.SetIntValue(_sitesTable.CustomerIdColumn, value, _sitesTable.LastUpdateUserIdColumn, _userId); }
        }

        public string GlobalId
        {
            get { return _thisRow.GetStringValue(_sitesTable.GlobalIdColumn); }
            set { _thisRow.SetStringValue(_sitesTable.GlobalIdColumn, value, _sitesTable.LastUpdateUserIdColumn, _userId); }
        }

        public string SiteCode
        {
            get { return _thisRow.GetStringValue(_sitesTable.SiteCodeColumn); }
            set { _thisRow.SetStringValue(_sitesTable.SiteCodeColumn, value, _sitesTable.LastUpdateUserIdColumn, _userId); }
        }

        public string SiteCodeOriginal
        {
            // Falls back to the current value when the row has no original version, as for a newly
            // added row.
            get { return _thisRow.GetOriginalStringValue(_sitesTable.SiteCodeColumn) ?? SiteCode; }
        }

        public string SiteName
        {
            get { return _thisRow.GetStringValue(_sitesTable.SiteNameColumn); }
            set { _thisRow.SetStringValue(_sitesTable.SiteNameColumn, value, _sitesTable.LastUpdateUserIdColumn, _userId); }
        }

        public string Description
        {
            get { return _thisRow.GetStringValue(_sitesTable.DescriptionColumn); }
            set { _thisRow.SetStringValue(_sitesTable.DescriptionColumn, value, _sitesTable.LastUpdateUserIdColumn, _userId); }
        }

        public string Address
        {
            get { return _thisRow.GetStringValue(_sitesTable.AddressColumn); }
            set { _thisRow.SetStringValue(_sitesTable.AddressColumn, value, _sitesTable.LastUpdateUserIdColumn, _userId); }
        }

        #region Inserted/Updated fields

        public DateTime LastUpdateDate
        {
            get { return _thisRow.GetDateTimeValue(_sitesTable.LastUpdateDateColumn); }
            set { _thisRow.SetDateTimeValue(_sitesTable.LastUpdateDateColumn, value, _sitesTable.LastUpdateUserIdColumn, _userId); }
        }

        #endregion Inserted/Updated fields


        /// <summary>
        /// Required flags and maximum lengths per property, for example SiteCode is required and at
        /// most 32 characters.
        /// </summary>
        public ClassMetadata Metadata => ClassMetadata.Instance;

        public class ClassMetadata
        {
            public static ClassMetadata Instance => _instance;

            public PropertyMetadata SiteId
                = new(nameof(SiteId), true, null, typeof(int));

            public PropertyMetadata CustomerId
                = new(nameof(CustomerId), true, null, typeof(int));

            public PropertyMetadata SiteCode
                = new(nameof(SiteCode), true, 32, typeof(string));

            public PropertyMetadata SiteName
                = new(nameof(SiteName), true, 80, typeof(string));

            public PropertyMetadata Description
                = new(nameof(Description), false, 500, typeof(string));

            public PropertyMetadata Address
                = new(nameof(Address), false, 2000, typeof(string));

            public PropertyMetadata LastUpdateUserId
                = new(nameof(LastUpdateUserId), true, null, typeof(int));

            public PropertyMetadata LastUpdateDate
                = new(nameof(LastUpdateDate), true, null, typeof(DateTime));

            private ClassMetadata()
            {
            }

            private static readonly ClassMetadata _instance =
                new ClassMetadata();
        }
    }

    public static class SiteManager
    {
        public static SiteTableDataTable SelectListDataForProject(
            int customerId, int? projectId)
        {
            return SiteDAO.SelectListData(customerId, projectId);
        }
    }
}
