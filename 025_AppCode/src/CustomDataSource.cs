/*
 * Returns a new list of five CustomObject rows on each call. The first column counts down from 5
 * to 1 while the second counts up from 1 to 5.
 */
using System.Collections.Generic;

public class CustomDataSource
{
  public static object GetDataSource()
  {
    IList<CustomObject> customObjects = new List<CustomObject>();
    customObjects.Add( new CustomObject( "5", "1" ) );
    customObjects.Add( new CustomObject( "4", "2" ) );
    customObjects.Add( new CustomObject( "3", "3" ) );
    customObjects.Add( new CustomObject( "2", "4" ) );
    customObjects.Add( new CustomObject( "1", "5" ) );

    return customObjects;
  }
}
