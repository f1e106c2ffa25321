namespace App_Code.TestData
{
    /// <summary>
    /// Summary description for TestObject
    /// </summary>
    public class TestObject
    {
        /// <summary>
        /// Plain holder for list view test data with no validation, so Name may be null and Id may
        /// be any int, including zero or negative.
        /// </summary>
        private string _name;
        private int _id;

        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        /// <value>The name.</value>
        public string Name
        {
            get { return _name; }
            set
            {
                _name = value;
            }
        }

        /// <summary>
        /// Gets or sets the id.
        /// </summary>
        /// <value>The id.</value>
        public int Id
        {
            get { return _id; }
            set
            {
                _id = value;
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="TestObject"/> class.
        /// </summary>
        /// <param name="id">The id.</param>
        /// <param name="name">The name.</param>
        public TestObject(int id, string name)
        {
            // Both values are stored as given; nothing here checks them.
            _name = name;
            _id = id;
        }
    }
}
