/*
 * Plain test record with an integer id and a name, both set by the constructor and writable
 * afterwards.
 */
namespace App_Code.TestData
{
  public class TestObject
  {
    public TestObject( int id, string name )
    {
      _name = name;
      _id = id;
    }

    private string _name;

    public string Name
    {
      get { return _name; }
      set { _name = value; }
    }

    private int _id;

    public int Id
    {
      get { return _id; }
      set { _id = value; }
    }

  }
}
