/*
 * Base for entity user controls that save edits; subclasses must implement Save, and Validate
 * passes unless overridden.
 */
using CymeVik.Business.Common;
using CymeVik.Common.Core.Entities;
namespace CymeVik.Web.UI.Core.UserControls
{
    public abstract class UpdateEntityUserControl<T> : EntityUserControl<T>, IUpdateEntityUserControl
                where T : class
    {
        public abstract void Save();
        public virtual bool Validate() { return true; }

    }
}
