/*
 * Wraps a single string so it travels as an object with one Value field.
 */
namespace CymeVik.Web.Services.Controllers.Stxapi.Models
{
    public class StringValueModel
    {
        public string Value { get; set; }

        public StringValueModel()
        {
        }

        public StringValueModel(string value)
        {
            Value = value;
        }
    }
}
