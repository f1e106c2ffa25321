/*
 * Exposes task operations as REST routes, passing each request to the task service that
 * ServiceLocator resolves for every call. The two list actions turn optional query values into a
 * TaskFilter before querying. Post and Put both go through Save, which builds a business task from
 * the request model and the route ids, saves it, and returns a model built from that same task.
 * Each action carries role checks through CymeVikAuthorize.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.Http;
using CymeVik.Business.Services;
using CymeVik.Business.Services.Locator;
using CymeVik.Web.Services.Controllers.Stxapi.Models;
using CymeVik.Web.Services.Core;
using CymeVik.Common.Core.Enums;
using CymeVik.Business.Tasks;

namespace CymeVik.Web.Services.Controllers.Stxapi 
{
    public class TasksController : ApiController 
    {
        /// <summary>
        /// Only taskId is bound, so the customer, project and subject segments of the route are not
        /// passed to the service.
        /// </summary>
        [CymeVikAuthorize(UserRole.ProjectAdministrator, UserRole.DataSetAccessAdministrator, UserRole.CentralDataEntry)]
        [Route("customers/{customerId:int}/projects/{projectId:int}/subjects/{subjectId:int}/tasks/{taskId:int}")]
        public void Delete(int taskId)
        {
            ServiceLocator<ITaskServices>.Instance.Delete(taskId);
        }

        /// <summary>
        /// As with Delete, only taskId is passed on; the other route segments do not limit the
        /// lookup.
        /// </summary>
        [CymeVikAuthorize(UserRole.ProjectAdministrator, UserRole.DataSetAccessAdministrator, UserRole.CentralDataEntry)]
        [Route("customers/{customerId:int}/projects/{projectId:int}/subjects/{subjectId:int}/tasks/{taskId:int}")]
        public TaskModel GetSubjectTask(int taskId)
        {
            var businessModel = ServiceLocator<ITaskServices>.Instance.Get(taskId);
            return new TaskModel(businessModel);

        }

        [CymeVikAuthorize(UserRole.ProjectAdministrator, UserRole.DataSetAccessAdministrator, UserRole.CentralDataEntry)]
        [Route("customers/{customerId:int}/projects/{projectId:int}/subjects/{subjectId:int}/tasks")]
        public IEnumerable<TaskModel> GetSubjectTaskList(int projectId, int subjectId, CymeVik.Common.Core.Enums.TaskStatus? status = null, DateTime? fromDate = null, DateTime? toDate = null, int? assignedToUserId = null)
        {
            // ToLocalTime shifts a Utc or unspecified-kind value from UTC into the server's zone,
            // and leaves a Local value unchanged, so filter bounds reach the service as local
            // times.
            DateTime? from = fromDate.HasValue ? fromDate.Value.ToLocalTime() : (DateTime?)null;
            DateTime? to = toDate.HasValue ? toDate.Value.ToLocalTime() : (DateTime?)null;
            // If the caller gives no status, the filter uses AnyActive instead of leaving the
            // status empty.
            CymeVik.Common.Core.Enums.TaskStatus taskStatus = status.HasValue ? status.Value : CymeVik.Common.Core.Enums.TaskStatus.AnyActive;

            var tFilter = new TaskFilter() { Status = taskStatus, FromDate = from, ToDate = to, AssignedToUserId = assignedToUserId };
            List<CymeVik.Business.Tasks.Task> businessModels = ServiceLocator<ITaskServices>.Instance.GetSubjectTaskList(projectId, subjectId, tFilter);

            // Select is deferred, so each TaskModel is built when the result is enumerated during
            // serialization.
            return businessModels.Select(t => new TaskModel(t));
        }

        /// <summary>
        /// Unlike the subject routes, only SystemAdministrator may call this, and customerId and
        /// the optional projectId are passed to the service.
        /// </summary>
        [CymeVikAuthorize(UserRole.SystemAdministrator)]
        [Route("customers/{customerId:int}/users/{userId:int}/tasks")]
        public IEnumerable<TaskModel> GetUsersTasks(int customerId, int userId,
                int? projectId = null,
                CymeVik.Common.Core.Enums.TaskStatus? status = null,
                DateTime? fromDate = null,
                DateTime? toDate = null,
                int? assignedToUserId = null)
        {
            // Same date and status defaults as GetSubjectTaskList.
            DateTime? from = fromDate.HasValue ? fromDate.Value.ToLocalTime() : (DateTime?)null;
            DateTime? to = toDate.HasValue ? toDate.Value.ToLocalTime() : (DateTime?)null;
            CymeVik.Common.Core.Enums.TaskStatus taskStatus = status.HasValue ? status.Value : CymeVik.Common.Core.Enums.TaskStatus.AnyActive;

            var tFilter = new TaskFilter() { Status = taskStatus, FromDate = from, ToDate = to, AssignedToUserId = assignedToUserId };
            List<CymeVik.Business.Tasks.Task> businessModels = ServiceLocator<ITaskServices>.Instance.GetUsersTasks(
                                                                    customerId, userId, projectId, tFilter);

            return businessModels.Select(t => new TaskModel(t));
         }

        [CymeVikAuthorize(UserRole.ProjectAdministrator, UserRole.DataSetAccessAdministrator, UserRole.CentralDataEntry)]
        [Route("customers/{customerId:int}/projects/{projectId:int}/subjects/{subjectId:int}/tasks")]
        public TaskModel Post(int customerId, int projectId, int subjectId, TaskModel model)
        {
            return Save(customerId, projectId, subjectId, model);
        }

        [CymeVikAuthorize(UserRole.ProjectAdministrator, UserRole.DataSetAccessAdministrator, UserRole.CentralDataEntry)]
        [Route("customers/{customerId:int}/projects/{projectId:int}/subjects/{subjectId:int}/tasks/{taskId:int}")]
        public TaskModel Put(int customerId, int projectId, int subjectId, int taskId, TaskModel model)
        {
            // The route's taskId replaces any Id in the body, so the update always targets the
            // task named in the URL.
            model.Id = taskId;
            return Save(customerId, projectId, subjectId, model);
        }

        private static TaskModel Save(int customerId, int projectId, int subjectId, TaskModel model)
        {
            // The route ids are passed into the conversion instead of being read from the body.
            CymeVik.Business.Tasks.Task businessModel = model.ToBusinessObject(customerId, projectId, subjectId);
            ServiceLocator<ITaskServices>.Instance.Save(businessModel);
            // The model is built from the same object passed to Save, so it reflects that object's
            // state after the call.
            return new TaskModel(businessModel);
        }
    }
}
