/*
 * Maps a Task entity to and from the shape sent over the API. The entity's numeric status and
 * priority become a Complete flag and a TaskPriority enum. ToBusinessObject reverses that mapping,
 * taking the customer, project and subject ids from its arguments rather than from the model.
 */
using System;
using System.Data.Linq;
using CymeVik.Business.Tasks;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Entities;

namespace CymeVik.Web.Services.Controllers.Stxapi.Models
{
    public class TaskModel
    {
        public bool Complete { get; set; }
        public int CustomerId { get; set; }
        public string Description { get; set; }
        public DateTime DueDate { get; set; }
        public int Id { get; set; }
        public bool IsForEntireDay { get; set; }
        public string Name { get; set; }
        public TaskPriority Priority { get; set; }
        public int ProjectId { get; set; }
        public Binary RowVersion { get; set; }
        public int? SubjectId { get; set; }
        public TaskType Type { get; set; }
        public int UserId { get; set; }

        public TaskModel()
        {
            
        }

        public TaskModel(Task entity)
        {
            Id = entity.TaskId;
            CustomerId = entity.CustomerId;
            ProjectId = entity.ProjectId;
            SubjectId = entity.SubjectId;
            // Only status 1 reads as complete; for example, a status of 2 also shows as false and
            // is written back as 0.
            Complete = entity.StatusId == 1;
            UserId = entity.UserId;
            Name = entity.TaskName;
            Description = entity.Description;
            // The cast does not check that the id is a defined TaskPriority member.
            Priority = (TaskPriority)entity.PriorityId;
            IsForEntireDay = entity.IsForEntireDay;
            DueDate = entity.DueDate;
            Type = entity.Type;
            RowVersion = entity.RowVersion;
        }

        public Task ToBusinessObject(int customerId, int projectId, int subjectId)
        {
            Task entity = new Task();
            // TaskId is copied only when IsIdForPersistedEntity accepts Id; otherwise the new
            // entity keeps its default id.
            if (EntityIdManager.IsIdForPersistedEntity(Id))
            {
                entity.TaskId = Id;
            }
            entity.CustomerId = customerId;
            entity.ProjectId = projectId;
            entity.SubjectId = subjectId;
            entity.StatusId = Complete ? 1 : 0;
            entity.UserId = UserId;
            entity.TaskName = Name;
            entity.Description = Description;
            entity.PriorityId = (int)Priority;
            entity.IsForEntireDay = IsForEntireDay;
            entity.DueDate = DueDate;
            entity.RowVersion = RowVersion;
            return entity;
        }
    }
}
