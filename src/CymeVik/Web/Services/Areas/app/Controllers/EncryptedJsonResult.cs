/*
 * JsonResult subclass with no members of its own, returned by ControllerBase's Json override.
 */
using System.Web;
using System.Web.Http;
using System.Web.Mvc;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace CymeVik.Web.Services.Areas.app.Controllers
{
    public class EncryptedJsonResult : JsonResult
    {
    }
}
