/*
 * Returns a fixed list of five two-column string objects, typed as object.
 */
using System.Collections.Generic;

namespace CymeVik.Web.UI.App_Code {
    public class CustomObject {
        public string Column1 { get; set; }
        public string Column2 { get; set; }
        public CustomObject(string column1, string column2) {
            Column1 = column1;
            Column2 = column2;
        }
    }
    public class CustomDataSource {
        public static object GetDataSource() {
            var list = new List<CustomObject>();
            // Column1 counts down from "5" while Column2 counts up from "1", so every row's two
            // values add up to 6.
            list.Add(new CustomObject("5", "1"));
            list.Add(new CustomObject("4", "2"));
            list.Add(new CustomObject("3", "3"));
            list.Add(new CustomObject("2", "4"));
            list.Add(new CustomObject("1", "5"));

            return list;
        }
    }
}
