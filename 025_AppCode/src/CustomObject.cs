/// <summary>
/// Holds two string columns, both set by the constructor.
/// </summary>
public class CustomObject
{
  public string Column1 { get; set; }

  public string Column2 { get; set; }

  public CustomObject(string column1, string column2)
  {
    Column1 = column1;
    Column2 = column2;
  }
}
