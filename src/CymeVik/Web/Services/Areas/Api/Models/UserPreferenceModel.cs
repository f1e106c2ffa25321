using CymeVik.Business.UserNS;

namespace CymeVik.Web.Services.Areas.Api.Models
{
    /// <summary>
    /// Only a name and value pair.
    /// </summary>
    public class UserPreferenceModel
    {
        //Don't need CustomerId or UserId in the model since it's already passed in the URL and
        //thus could be marked with the NonAction attribute

        public string Name { get; set; }
        public string Value { get; set; }

        /// <summary>
        /// Parameterless so a preference can be bound from a request body.
        /// </summary>
        public UserPreferenceModel()
        {

        }

        public UserPreferenceModel(UserPreferenceValue businessObject)
        {
            Name = businessObject.Name;
            Value = businessObject.Value;
        }

        /// <summary>
        /// Also used for a missing preference, paired with an empty value.
        /// </summary>
        public UserPreferenceModel(string name, string value)
        {
            Name = name;
            Value = value;
        }
    }
}
