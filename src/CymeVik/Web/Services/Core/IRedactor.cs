/*
 * Defines the redaction contract used by the redaction filters and a typed base class that
 * implements it. The non-generic Redact accepts any object, checks that its runtime type is
 * exactly T, and forwards the cast value to the typed overload that subclasses supply.
 */
using System.Web.Http.Filters;
using CymeVik.Common.Core.Utils;

namespace CymeVik.Web.Services.Core
{
    public interface IRedactor
    {
        object Redact(HttpActionExecutedContext context, object data);
    }

    public abstract class IRedactor<T> : IRedactor
    {
        protected abstract object Redact(HttpActionExecutedContext context, T data);

        public object Redact(HttpActionExecutedContext context, object data)
        {
            // Exact type match: a subclass of T is rejected with an error naming the controller,
            // action and both types, and data must not be null because GetType is called on it.
            if (typeof (T) != data.GetType())
            {
                var controllerTypeName = context.ActionContext.ControllerContext.ControllerDescriptor.ControllerType.FullName;
                var redactActionName = context.ActionContext.ActionDescriptor.ActionName;
                var expectedType = typeof (T).Name;
                var actualType = data.GetType().Name;
                throw new System.Exception(StringUtils.FormatMe("{0}:{1}() - The Redact attribute expected type {2} but found type {3}.",
                                                                controllerTypeName, redactActionName, 
                                                                expectedType, actualType));
            }
            return Redact(context, (T) data);
        }
    }
}
