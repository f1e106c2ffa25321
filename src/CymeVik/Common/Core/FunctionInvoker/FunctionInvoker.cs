using System;
using System.Collections;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace CymeVik.Common.Core.FunctionInvoker
{
    // Data loader signatures cached by the web layer's DataCache (the delegate is the cache key).
    public delegate TResult Function<TResult>();
    public delegate TResult Function<T1, TResult>(T1 t1);
    public delegate TResult Function<T1, T2, TResult>(T1 t1, T2 t2);
    public delegate TResult Function<T1, T2, T3, TResult>(T1 t1, T2 t2, T3 t3);
    public delegate TResult Function<T1, T2, T3, T4, TResult>(T1 t1, T2 t2, T3 t3, T4 t4);
    public delegate TResult Function<T1, T2, T3, T4, T5, TResult>(T1 t1, T2 t2, T3 t3, T4 t4, T5 t5);
    public delegate TResult Function<T1, T2, T3, T4, T5, T6, TResult>(T1 t1, T2 t2, T3 t3, T4 t4, T5 t5, T6 t6);
    public delegate TResult Function<T1, T2, T3, T4, T5, T6, T7, TResult>(T1 t1, T2 t2, T3 t3, T4 t4, T5 t5, T6 t6, T7 t7);

    public static class FunctionInvoker
    {
        /// <summary>
        /// Calls the loader with its arguments taken from the parameters by the names of the
        /// target method's parameters (see DataCacheParameter), each converted to the parameter's
        /// type. A missing value is passed as null, which a non-nullable parameter refuses.
        /// </summary>
        public static object InvokeFunction(Delegate function, IDictionary parameters)
        {
            ParameterInfo[] parameterInfos = function.Method.GetParameters();
            object[] arguments = new object[parameterInfos.Length];
            for (int i = 0; i < parameterInfos.Length; i++)
            {
                object value = parameters.Contains(parameterInfos[i].Name) ? parameters[parameterInfos[i].Name] : null;
                arguments[i] = TypeConvert.ChangeType(value, parameterInfos[i].ParameterType);
            }
            try
            {
                return function.DynamicInvoke(arguments);
            }
            catch (TargetInvocationException ex) when (ex.InnerException != null)
            {
                // The loader's own exception reaches the caller, not the reflection wrapper.
                ExceptionDispatchInfo.Capture(ex.InnerException).Throw();
                throw;
            }
        }
    }
}
