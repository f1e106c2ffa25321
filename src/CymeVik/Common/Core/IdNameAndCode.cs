/*
 * Immutable holder for an integer id, a name and a code, all set once by the constructor and
 * exposed only through read-only properties.
 */
namespace CymeVik.Common.Core
{
    public class IdNameAndCode
    {
        #region Properties

        public int Id
        {
            get { return _id; }
        }

        public string Name
        {
            get { return _name; }
        }

        public string Code
        {
            get { return _code; }
        }

        #endregion

        #region Constructor

        public IdNameAndCode(int id, string name, string code)
        {
            _id = id;
            _name = name;
            _code = code;
        }

        #endregion

        #region Fields

        private readonly int _id;
        private readonly string _name;
        private readonly string _code;

        #endregion
    }
}
