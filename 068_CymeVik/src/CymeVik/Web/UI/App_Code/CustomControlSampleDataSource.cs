using System.Collections.Generic;
using System.Web;

namespace CymeVik.Web.UI.App_Code {
    // Sample object to add to a control
    public class CustomObject {

        public string Column1 { get; set; }
        public string Column2 { get; set; }

        // Created just to create a sample control
        public CustomObject(string column1, string column2) {
            this.Column1 = column1;
            this.Column2 = column2;
        }
    }

    // Source used to create a sample control
    public class CustomDataSource
    {
        /// <summary>
        /// Fixed sample rows whose two columns run in opposite order, 5 to 1 and 1 to 5, handy for
        /// checking sorting.
        /// </summary>
        public static object GetDataSource(){
            IList<CustomObject> list = new List<CustomObject>();
            list.Add(new CustomObject("5", "1"));
            list.Add(new CustomObject("4", "2"));
            list.Add(new CustomObject("3", "3"));
            list.Add(new CustomObject("2", "4"));
            list.Add(new CustomObject("1", "5"));
            return list;
        }
    }
}
