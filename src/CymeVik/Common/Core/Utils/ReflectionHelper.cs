/*
 * Fixes TClass once so property names can come from lambdas such as x => x.Prop, and PN is a
 * shorter alias. Both methods delegate to ReflectionUtils.GetPropertyName.
 */
using System;
using System.Linq.Expressions;

namespace CymeVik.Common.Core.Utils
{
    public class ReflectionHelper<TClass>
    {
        public string PN<TReturn>(Expression<Func<TClass, TReturn>> expression)
        {
            return PropertyName<TReturn>(expression);
        }
        public string PropertyName<TReturn>(Expression<Func<TClass, TReturn>> expression)
        {
            return ReflectionUtils.GetPropertyName<TClass, TReturn>(expression);
        }
    }
}
