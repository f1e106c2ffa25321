/*
 * Mutable holder for a variable's stored value text and the optional ID of its document, which the
 * document and read-only controls read.
 */
namespace CymeVik.Web.UI.Variables
{
    public class VariableValue
    {
        private string _value;
        private int? _documentId;

        public string Value
        {
            get { return _value; }
            set { _value = value; }
        }

        public int? DocumentId
        {
            get { return _documentId; }
            set { _documentId = value; }
        }

        public VariableValue(string value, int? documentId)
        {
            _value = value; 
            _documentId = documentId;
        }
    }
}
