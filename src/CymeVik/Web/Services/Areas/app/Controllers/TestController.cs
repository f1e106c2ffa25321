/*
 * Test endpoints for model encryption. TestModel builds sample rows with fixed values. The
 * controller turns each object into a property dictionary, replaces whitelisted entries with
 * encrypted strings and returns the result as JSON. JsonDictionary and Json run the same four rows
 * through EncryptIdFields. The Encryption actions render one TestModel into the Encryption view,
 * built fresh, posted back or made from request values.
 */
using System.Collections.Generic;
using System.Collections;
using System.Linq.Expressions;
using System.Web;
using System.Web.Mvc;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Encryption;
using CymeVik.Common.Core.Utils;
using CymeVik.Web.UI.Core.Mvc.ActionFilters;

namespace CymeVik.Web.Services.Areas.app.Controllers
{
    public class TestModel
    {
        public int ProjectId { get; set; }

        public int UserId { get; set; }

        public string SomeValue { get; set; }

        public int SomeIntValue { get; set; }

        public VariableType VariableType { get; set; }

        public UserType UserType { get; set; }

        /// <summary>
        /// Lets MVC model binding create the model for the POST actions.
        /// </summary>
        public TestModel()
        {
        }

        /// <summary>
        /// Sets the two ids from the arguments and every other property to fixed sample values, so
        /// rows differ only in their ids.
        /// </summary>
        public TestModel(int projectId, int userId)
        {
            ProjectId = projectId;
            SomeIntValue = 22;
            SomeValue = "SomeValue";
            UserType = UserType.Normal;
            VariableType = VariableType.Text;
            UserId = userId;
        }
    }

    public class TestController : Controller
    {
        /// <summary>
        /// Returns a new list with one dictionary per input object, in input order; an empty input
        /// gives an empty list.
        /// </summary>
        public IEnumerable EncryptIdFields(IEnumerable objects)
        {
            IList<object> result = new List<object>();
            
            // loop through objects and encrypt all attributes that match the whitelist
            foreach (var value in objects)
            {
                var encryptedObject = EncryptIdField(value);
                result.Add(encryptedObject);
            }

            return result;
        }

        /// <summary>
        /// Converts the object into a dictionary keyed by property name, then collects the
        /// non-empty value GetSalt returns for each key.
        /// </summary>
        public object EncryptIdField(object value)
        {
            IDictionary<string, object> dictionary = CollectionUtils.ObjectToDictionary(value);
            IList<string> paramsToEncryptList = new List<string>();
            foreach (string property in dictionary.Keys)
            {
                string salt = EncryptedValueWhiteList.GetSalt(property);
                if (!string.IsNullOrEmpty(salt))
                {
                    paramsToEncryptList.Add(salt);
                }
            }
            // Each collected string is used as a property name: its value is read from the object,
            // turned into text and encrypted, and the result is written under that name. Keys with
            // no whitelist value keep their original values. Writes happen only after the key loop
            // ends, because a standard Dictionary does not allow changes while its Keys are being
            // enumerated.
            foreach (string stringToEncrypt in paramsToEncryptList)
            {
                object propValue = ReflectionUtils.GetPropertyValue(value, stringToEncrypt);
                dictionary[stringToEncrypt] = EncryptionUtils.EncryptModelParameter(stringToEncrypt, propValue.ToString());
            }

            // Returns the dictionary, not the original object, so serialized output shows
            // encrypted strings in place of the whitelisted values.
            return dictionary;
        }

        public ActionResult JsonDictionary()
        {
            IList<TestModel> list = new List<TestModel> {
                new TestModel(111, 555), 
                new TestModel(222, 666), 
                new TestModel(333, 777), 
                new TestModel(444, 888)
            };

            // For example, the first row becomes a dictionary holding ProjectId 111 and UserId 555
            // before any whitelisted entries are encrypted.
            IEnumerable items = EncryptIdFields(list);

            // AllowGet is required here, because MVC refuses to return JSON to a GET request
            // without it.
            return Json(items, JsonRequestBehavior.AllowGet);
        }

        /// <summary>
        /// Produces the same output as JsonDictionary, but the request must carry a valid
        /// anti-forgery token.
        /// </summary>
        [ValidateAntiForgeryToken]
        public ActionResult Json()
        {
            IList<TestModel> list = new List<TestModel> {
                new TestModel(111, 555), 
                new TestModel(222, 666), 
                new TestModel(333, 777), 
                new TestModel(444, 888)
            };

            IEnumerable items = EncryptIdFields(list);

            return Json(items, JsonRequestBehavior.AllowGet);
        }

        public ActionResult Index()
        {            
            return View();
        }

        public ActionResult Search()
        {
            return View();
        }

        public ActionResult Encryption()
        {
            var model= new TestModel(123, 321);
            return View(model);
        }

        /// <summary>
        /// Echoes the bound model back into the Encryption view.
        /// </summary>
        [HttpPost]
        [IsPostedFromThisSite]
        public ActionResult Encryption(TestModel model)
        {
            return View(model);
        }

        [HttpPost]
        [ValidateAntiForgeryToken]
        [IsPostedFromThisSite]
        public ActionResult EncryptionAF(TestModel model)
        {
            return View("Encryption", model);
        }

        /// <summary>
        /// Builds the model from the supplied ids and reuses the Encryption view.
        /// </summary>
        public ActionResult Encryption2(int projectId, int userId)
        {
            var model = new TestModel(projectId,userId);
            return View("Encryption", model);
        }
    }
}
