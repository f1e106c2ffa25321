/*
 * Copies a user's id, username and name parts from an IUser into a flat model; the empty
 * constructor leaves every member at its default.
 */
using CymeVik.Business.UserNS;

namespace CymeVik.Web.Services.Controllers.Stxapi.Models
{
    public class TaskUserModel
    {
        public string FirstName { get; set; }
        public int Id { get; set; }
        public string LastName { get; set; }
        public string MiddleInitial { get; set; }
        public string Username { get; set; }

        public TaskUserModel()
        {
        }

        public TaskUserModel(IUser user)
        {
            Id = user.UserId;
            Username = user.Username;
            FirstName = user.FirstName;
            MiddleInitial = user.MiddleInitial;
            LastName = user.LastName;
        }
    }
}
