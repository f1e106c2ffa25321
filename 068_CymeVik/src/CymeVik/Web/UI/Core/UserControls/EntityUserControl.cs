using System;

namespace CymeVik.Web.UI.Core.UserControls
{
    /// <summary>
    /// A user control that obtains its entity through the GetData event and only binds
    /// when an entity is available.
    /// </summary>
    public class EntityUserControl<T> : BaseUserControl where T : class
    {
        /// <summary>
        /// Raised to retrieve the entity displayed by this control.
        /// </summary>
        public event GetDataDelegate<T> GetData;

        /// <summary>
        /// Gets the entity supplied by the GetData event.
        /// </summary>
        public T Entity
        {
            get
            {
                // With no GetData handler, reading Entity throws rather than returning null.
                if (GetData != null)
                {
                    return GetData();
                }
                throw new Exception("GetData event needs to be overridden.");
            }
        }

        public override void DataBind()
        {
            // Binding is skipped when the handler returns null. Entity is read again by children,
            // so GetData may run more than once.
            if (Entity != null)
            {
                base.DataBind();
            }
        }

        public T GetEntity()
        {
            return Entity;
        }
    }
}
