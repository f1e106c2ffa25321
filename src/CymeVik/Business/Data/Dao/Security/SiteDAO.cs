/*
 * Reads and writes Site records for the security data layer, using LINQ expression queries for
 * reads and stored-procedure commands for inserts, updates and deletes. Reads open a fresh
 * SecurityDataContext with object tracking off, or join a caller's SqlContext connection and
 * transaction where one is passed. Writes build a SqlCommand first, then run it inside
 * SqlContext.ExecuteTransaction. After the command runs, they copy the generated key, date and row
 * version back onto the entity. Save is the entry point for writes: it picks Insert or Update from
 * the entity's state and then calls Reset on it.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Data.Linq;
using System.Linq;
using System.Linq.Expressions;
using CymeVik.Business.Data.Core;
using CymeVik.Business.Data.DataContexts;
using CymeVik.Business.Projects;
using CymeVik.Business.Security;
using CymeVik.Common.Core.Entities;
using CymeVik.Data.Core;

namespace CymeVik.Business.Data.Dao.Security
{
    public static class SiteDAO
    {
        #region Private
        /// <summary>
        /// Any positive depth is clamped to 0, so all positive requests share one cache entry;
        /// negative values pass through unchanged. On a cache miss an empty DataLoadOptions is
        /// registered, and the instance returned by LoadOptionsCache.Add is the one handed back.
        /// </summary>
        private static DataLoadOptions GetDefaultLoadOptions(int childDepth)
        {
            if (childDepth > 0)
            {
                childDepth = 0;
            }
            var options = LoadOptionsCache.Get("SiteDAO", childDepth);
            if (options != null)
            {
                return options;
            }
            options = new DataLoadOptions();
            options = LoadOptionsCache.Add("SiteDAO", childDepth, options);
            return options;
        }

        /// <summary>
        /// Deferred loading is off, so related objects are not lazily fetched through this context
        /// once it is disposed.
        /// </summary>
        private static SecurityDataContext GetDataContextForUpdate()
        {
            return new SecurityDataContext() {DeferredLoadingEnabled = false};
        }

        /// <summary>
        /// When a SqlContext is given, the data context runs on that connection and inside that
        /// transaction. A null context falls back to a standalone context.
        /// </summary>
        private static SecurityDataContext GetDataContextForUpdate(SqlContext sqlContext)
        {
            if (sqlContext == null)
            {
                return GetDataContextForUpdate();
            }
            return new SecurityDataContext(sqlContext.Connection)
                   {
                       Transaction = sqlContext.Transaction,
                       DeferredLoadingEnabled = false
                   };
        }

        /// <summary>
        /// With object tracking disabled, returned Site objects are detached snapshots, and this
        /// context cannot submit changes for them.
        /// </summary>
        private static SecurityDataContext GetDataContextForSelect()
        {
            return new SecurityDataContext() {ObjectTrackingEnabled = false};
        }

        /// <summary>
        /// Runs reads on the caller's connection and transaction, so they can see rows written
        /// earlier in that same transaction. A null context opens a standalone one.
        /// </summary>
        private static SecurityDataContext GetDataContextForSelect(SqlContext sqlContext)
        {
            if (sqlContext == null)
            {
                return GetDataContextForSelect();
            }
            return new SecurityDataContext(sqlContext.Connection)
                   {
                       Transaction = sqlContext.Transaction,
                       ObjectTrackingEnabled = false
                   };
        }

        /// <summary>
        /// The varchar lengths are 80 for code and name, 500 for description and 2000 for address.
        /// LastUpdateDate and SiteId are flagged true, and Insert reads those two plus RowVersion
        /// back from the command after execution.
        /// </summary>
        private static System.Data.SqlClient.SqlCommand CreateInsertCommand
            (int lastUpdateUserId, Site entity)
        {
            System.Data.SqlClient.SqlCommand command = SqlUtil.CreateSqlCommand(
                "dbo.SiteInsert");
            command.Parameters.Add(SqlUtil.CreateIntParam(
                "CustomerId", entity.CustomerId, false));
            command.Parameters.Add(SqlUtil.CreateVarcharParam(
                "SiteCode", 80, entity.SiteCode, false));
            command.Parameters.Add(SqlUtil.CreateVarcharParam(
                "SiteName", 80, entity.SiteName, false));
            command.Parameters.Add(SqlUtil.CreateVarcharParam(
                "Description", 500, entity.Description, false));
            command.Parameters.Add(SqlUtil.CreateVarcharParam(
                "Address", 2000, entity.Address, false));
            command.Parameters.Add(SqlUtil.CreateIntParam(
                "LastUpdateUserId", lastUpdateUserId, false));
            command.Parameters.Add(SqlUtil.CreateDateTimeParam(
                "LastUpdateDate", entity.LastUpdateDate, true));
            command.Parameters.Add(SqlUtil.CreateTimestampParam(
                "RowVersion", entity.RowVersion));
            command.Parameters.Add(SqlUtil.CreateIntParam(
                "SiteId", entity.SiteId, true));
            return command;
        }

        /// <summary>
        /// Same parameters as insert, except that SiteId comes first with the false flag. The
        /// entity's current RowVersion is sent, and Update reads the new date and row version back
        /// afterwards.
        /// </summary>
        private static System.Data.SqlClient.SqlCommand CreateUpdateCommand
            (int lastUpdateUserId, Site entity)
        {
            System.Data.SqlClient.SqlCommand command = SqlUtil.CreateSqlCommand(
                "dbo.SiteUpdate");
            command.Parameters.Add(SqlUtil.CreateIntParam(
                "SiteId", entity.SiteId, false));
            command.Parameters.Add(SqlUtil.CreateIntParam(
                "CustomerId", entity.CustomerId, false));
            command.Parameters.Add(SqlUtil.CreateVarcharParam(
                "SiteCode", 80, entity.SiteCode, false));
            command.Parameters.Add(SqlUtil.CreateVarcharParam(
                "SiteName", 80, entity.SiteName, false));
            command.Parameters.Add(SqlUtil.CreateVarcharParam(
                "Description", 500, entity.Description, false));
            command.Parameters.Add(SqlUtil.CreateVarcharParam(
                "Address", 2000, entity.Address, false));
            command.Parameters.Add(SqlUtil.CreateIntParam(
                "LastUpdateUserId", lastUpdateUserId, false));
            command.Parameters.Add(SqlUtil.CreateDateTimeParam(
                "LastUpdateDate", entity.LastUpdateDate, true));
            command.Parameters.Add(SqlUtil.CreateTimestampParam(
                "RowVersion", entity.RowVersion));
            return command;
        }

        private static System.Data.SqlClient.SqlCommand CreateDeleteCommand(
            int siteId)
        {
            System.Data.SqlClient.SqlCommand command = SqlUtil.CreateSqlCommand(
                "dbo.SiteDelete");
            command.Parameters.Add(SqlUtil.CreateIntParam(
                "SiteId", siteId, false));
            return command;
        }

        /// <summary>
        /// Each expression takes the data context plus its arguments and is run through db.Execute
        /// by the public methods below.
        /// </summary>
        private static class LinqQuery
        {
            /// <summary>
            /// FirstOrDefault returns null when no site matches, and only the first row if several
            /// sites share a code within a customer.
            /// </summary>
            internal static readonly
                Expression<Func<SecurityDataContext, Int32, String, Site>>
                GetByCodeQuery = (db, customerId, siteCode) =>
                    db.Site.Where(s => s.CustomerId == customerId 
                                    && s.SiteCode == siteCode).
                        FirstOrDefault();

            /// <summary>
            /// SingleOrDefault returns null on no match and throws if more than one row has the
            /// same SiteId.
            /// </summary>
            internal static readonly Expression<Func<
                SecurityDataContext, int, Site>>
                GetByKeyQuery = (db, siteId) =>
                    db.Site.SingleOrDefault(s => s.SiteId == siteId);
            
            internal static readonly Expression<Func<
                SecurityDataContext, int, IQueryable<Site>>>
                GetListQuery = (db, customerId) =>
                    from st in db.Site
                    where st.CustomerId == customerId
                    select st;
            
            /// <summary>
            /// The Any subquery is a semi-join: a site linked to several projects still yields its
            /// SiteId once. GetList relies on this because ToDictionary throws on duplicate keys.
            /// </summary>
            internal static readonly Expression<Func<
                SecurityDataContext, int, IQueryable<int>>>
                GetUsedSiteIdsQuery = (db, customerId) => db.Site
                    .Where(s => s.CustomerId == customerId &&
                        db.ProjectSite
                          .Any(ps => ps.SiteId == s.SiteId))
                        .Select(s => s.SiteId);

            // Sites for project
            internal static readonly
                Expression<Func<SecurityDataContext, int, 
                IQueryable<Site>>>
                GetProjectSitesQuery =
                (db, projectId) => db
                    .ProjectSite
                    .Join(db.Site, ps => ps.SiteId, st => st.SiteId,
                        (ps, st) => new
                        {
                            ps, st
                        })
                    .Where(x => x.ps.ProjectId == projectId)
                    .Select(x => x.st);

            /// <summary>
            /// A site is dropped when any Portal row exists for the same project and site with a
            /// different PortalId. Example: for project 5, site 9 with portal 3 is excluded when
            /// portalIdToIgnore is 4, but kept when it is 3. Results are projected to
            /// EntityImpl(SiteId, SiteName).
            /// </summary>
            internal static readonly Expression<Func<SecurityDataContext, int,
                int, IQueryable<IEntity>>>
                GetProjectSitesWithNoPortalQuery =
                (db, projectId, portalIdToIgnore) => db
                    .ProjectSite
                    .Join(db.Site, ps => ps.SiteId, st => st.SiteId,
                        (ps, st) => new
                        {
                            ps, st
                        })
                    .Where(x => x.ps.ProjectId == projectId
                        && !db.Portal.Any(p => p.ProjectId == projectId
                            && p.SiteId == x.ps.SiteId
                            && p.PortalId != portalIdToIgnore))
                    .Select(x => new EntityImpl(x.st.SiteId, x.st.SiteName));

            /// <summary>
            /// Reads ProjectSite alone without joining Site, so it returns ids as stored in the
            /// link table.
            /// </summary>
            internal static readonly Expression<Func<
                SecurityDataContext, int, IQueryable<int>>>
                GetSiteIdsForProjectQuery = (db, projectId) => db
                    .ProjectSite
                    .Where(ps => ps.ProjectId == projectId)
                    .Select(ps => ps.SiteId);
        }

        #endregion

        #region Public

        /// <summary>
        /// The command is built outside the transaction delegate. Inside it, the context attaches
        /// the command to its connection before execution.
        /// </summary>
        public static void Delete(int siteId, SqlContext sqlContext = null)
        {
            System.Data.SqlClient.SqlCommand command = CreateDeleteCommand(
                siteId);
            SqlContext.ExecuteTransaction(sqlContext, delegate(SqlContext context)
            {
                context.InitializeCommand(command);
                command.ExecuteNonQuery();
            });
        }

        /// <summary>
        /// Uses a standalone read context, so it does not take part in any open SqlContext
        /// transaction.
        /// </summary>
        public static Site GetByKey(int siteId)
        {
            using (SecurityDataContext db = GetDataContextForSelect())
            {
                return db.Execute(LinqQuery.GetByKeyQuery, siteId);
            }
        }

        public static Site GetByCode(int customerId, string siteCode)
        {
            using (SecurityDataContext db = GetDataContextForSelect())
            {
                return db.Execute(LinqQuery.GetByCodeQuery, customerId,
                    siteCode);
            }
        }

        /// <summary>
        /// Returns a list of sites for a given customer
        /// </summary>
        public static List<Site> GetList(int customerId)
        {
            List<Site> sites;
            Dictionary<int, int> usedSiteIds;

            // Both queries share one context, which is disposed before the loop, so the loop works
            // only on materialized data.
            using (SecurityDataContext db = GetDataContextForSelect())
            {
                sites = db.Execute(LinqQuery.GetListQuery, customerId).ToList();
                usedSiteIds = db.Execute(LinqQuery.GetUsedSiteIdsQuery,
                    customerId).ToDictionary(k => k, k => k);
            }

            // IsInUse is only ever set to true here, so unused sites keep whatever value the
            // entity starts with. Example: sites 1, 2 and 3 with only site 2 linked to a project
            // flags site 2 alone.
            foreach (Site site in sites)
            {
                if (usedSiteIds.ContainsKey(site.SiteId))
                {
                    site.IsInUse = true;
                }
            }

            return sites;
        }

        /// <summary>
        /// Returns a list of sites for a given project
        /// </summary>
        public static List<Site> GetProjectSites(int projectId)
        {
            using (SecurityDataContext db = GetDataContextForSelect())
            {
                return db.Execute(LinqQuery.GetProjectSitesQuery,
                    projectId).ToList();
            }
        }

        /// <summary>
        /// Returns a list of sites for a given project excluding sites that
        /// have already been entered for a portal other than the given one.
        /// </summary>
        public static List<IEntity> GetProjectSitesWithNoPortal(int projectId,
            int? portalIdToIgnore)
        {
            using (SecurityDataContext db = GetDataContextForSelect())
            {
                // A null portalIdToIgnore becomes -1, so the filter treats any portal on that
                // project and site as excluding it, unless a portal actually has id -1.
                return db.Execute(LinqQuery.GetProjectSitesWithNoPortalQuery,
                    projectId, portalIdToIgnore ?? -1).ToList();
            }
        }

        public static List<int> GetSiteIds(int projectId, SqlContext context)
        {
            // Passing the caller's context lets this read run inside an ongoing transaction, and a
            // null context falls back to a standalone read.
            using (SecurityDataContext db = GetDataContextForSelect(context))
            {
                return db.Execute(LinqQuery.GetSiteIdsForProjectQuery,
                    projectId).ToList();
            }
        }

        /// <summary>
        /// An entity that is neither new nor modified sends no command but is still Reset. The
        /// method returns true on every path that finishes; an exception from Insert or Update
        /// propagates and skips Reset.
        /// </summary>
        public static bool Save(Site entity, SqlContext context = null)
        {
            if (entity.IsInsert())
            {
                Insert(entity, context);
            }
            else if (entity.IsModified)
            {
                Update(entity, context);
            }
            entity.Reset();
            return true;
        }

        private static void Insert(Site entity, SqlContext sqlContext)
        {
            // An unset DateTime (year 1) is below the SQL Server datetime range, so it is replaced
            // with SqlDateTime.MinValue before being sent as a parameter.
            if (entity.LastUpdateDate == default(DateTime))
            {
                entity.LastUpdateDate = System.Data.SqlTypes.SqlDateTime.MinValue.Value;
            }

            // The user id comes from the entity itself, not from a separate argument.
            System.Data.SqlClient.SqlCommand command = CreateInsertCommand(
                entity.LastUpdateUserId, entity);

            SqlContext.ExecuteTransaction(sqlContext, delegate(SqlContext context)
            {
                context.InitializeCommand(command);
                command.ExecuteNonQuery();
                // Output values are copied back inside the transaction delegate, so the entity
                // reflects the database-assigned id, date and row version. Without this step, a
                // later Save would treat the entity as still unsaved or carry a stale row version.
                entity.SiteId = SqlUtil.GetIntFromOutputParameter(command,
                    "SiteId");
                entity.LastUpdateDate = SqlUtil
                    .GetDateTimeFromOutputParameter(command, "LastUpdateDate");
                entity.RowVersion = SqlUtil.GetBinaryFromOutputParameter(command,
                    "RowVersion");
            });
        }

        private static void Update(Site entity, SqlContext sqlContext)
        {
            System.Data.SqlClient.SqlCommand command = CreateUpdateCommand(
                entity.LastUpdateUserId, entity);

            SqlContext.ExecuteTransaction(sqlContext, delegate(SqlContext context)
            {
                context.InitializeCommand(command);
                command.ExecuteNonQuery();
                // Refreshing RowVersion after each update keeps the entity's value current for the
                // next Update call, which sends it again.
                entity.LastUpdateDate = SqlUtil
                    .GetDateTimeFromOutputParameter(command, "LastUpdateDate");
                entity.RowVersion = SqlUtil.GetBinaryFromOutputParameter(command,
                    "RowVersion");
            });
        }

        #endregion
    }
}
