/*
 * Supplies the data an ODM export reads: the project, its intervals and the list of units of
 * measure, all scoped by the customer, project and user ids given to the constructor. The project
 * and the unit list are loaded on first read and kept for later reads. Dispose clears only the
 * cached project, so reading Project after it loads the project again, while the unit list stays
 * cached. SelectInterval and SelectProject are virtual, so a subclass can supply data in their
 * place.
 */
using System;
using System.Collections.Generic;
using CymeVik.Business.IntervalsNS;
using CymeVik.Business.ProjectsNS;
using CymeVik.Common.Core.Applications;

namespace CymeVik.Business.Imports.CdiscOdm
{
    public class CdiscOdmDataProvider : IDisposable
    {
        private readonly int _customerId;
        private readonly int _projectId;
        private readonly int _userId;
        private Project _projectCache;
        private IDictionary<string, string> _unitOfMeasures;

        private IDictionary<string, string> UnitOfMeasures
        {
            get
            {
                if (_unitOfMeasures == null)
                {
                    // Loaded once per provider; UnitOfMeasureList returns the Values of this
                    // dictionary, so the keys never reach the export.
                    _unitOfMeasures = ApplicationContext.ResourceProvider.GetList<string>(ResourceType.Default, 
                                                                                          "UnitOfMeasure");
                }
                return _unitOfMeasures;
            }
        }

        public int CustomerId
        {
            get { return _customerId; }
        }

        public void Dispose()
        {
            _projectCache = null;
        }

        public virtual Interval SelectInterval(int intervalId)
        {
            // Not cached: every call loads the interval's setup data again.
            return IntervalManager.SelectSetupDataForUpdate(UserId, CustomerId, intervalId);
        }

        public Project Project
        {
            get
            {
                if (_projectCache == null)
                {
                    // SelectProject runs on the first read and again on the first read after
                    // Dispose.
                    _projectCache = SelectProject();
                }
                return _projectCache;
            }
        }

        public virtual ICollection<string> UnitOfMeasureList()
        {
            return UnitOfMeasures.Values;
        }

        public int ProjectId
        {
            get { return _projectId; }
        }

        public int UserId
        {
            get { return _userId; }
        }

        public CdiscOdmDataProvider(int customerId, int projectId, int userId)
        {
            _customerId = customerId;
            _projectId = projectId;
            _userId = userId;
        }

        protected virtual Project SelectProject()
        {
            return ProjectManager.SelectData(_userId, _customerId, _projectId);
        }
    }
}
