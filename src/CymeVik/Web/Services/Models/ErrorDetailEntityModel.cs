/*
 * Holds the type and name of one error detail entity, copied from the error object it is built
 * from.
 */
using System;
using System.Net.Http;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Errors;

namespace CymeVik.Web.Services.Models
{
    public class ErrorDetailEntityModel
    {
        public EntityType Type { get; set; }

        public String Name { get; set; }

        /// <summary>
        /// There is no parameterless constructor, so an instance always needs a source entity.
        /// </summary>
        public ErrorDetailEntityModel(ErrorDetailEntity errorDetailEntity)
        {
            this.Type = errorDetailEntity.Type;
            this.Name = errorDetailEntity.Name;
        }
    }
}
