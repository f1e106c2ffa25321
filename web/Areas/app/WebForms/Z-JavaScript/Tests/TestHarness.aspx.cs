using System;
using System.Collections.Generic;
using System.IO;

/// <summary>
/// This page can be used to run any of the javascript test harnesses in the _content folder.
/// It will attempt to read all the js files from the folder and dynamically build a list of
/// links to the tests.
/// </summary>
public partial class Z_JavaScript_Tests_TestHarness : System.Web.UI.Page
{
    protected List<string> Tests
    {
        get
        {

            // Tests are read from the Tests folder beside this page on disk.
            var folderPath = new FileInfo(this.Request.PhysicalPath).DirectoryName + "\\Tests";

            string[] files = Directory.GetFiles(folderPath);

            List<string> nameDictionary = new List<string>();
            
            foreach (string currentPath in files)
            {
                FileInfo fi = new FileInfo(currentPath);

                string currentFile = fi.Name;

                // Files with ".Data." in the name hold test data, not tests, and are left out.
                if (!currentFile.Contains(".Data.") && currentFile.EndsWith(".js"))
                {
                    // The three characters cut are ".js", so "Grid.js" lists as "Grid".
                    nameDictionary.Add(currentFile.Substring(0, currentFile.Length - 3));
                }
            }

            nameDictionary.Sort();

            return nameDictionary;
        }
    }
    
    protected void Page_Load(object sender, EventArgs e)
    {
        this.DataBind();
    }
}
