/*
 * Base class for reflection-driven background workers. A derived class stores a loaded object and
 * its Type in the two protected fields. The helpers then read and write the object's public
 * instance properties and call its public instance methods by name. Dispose clears both fields,
 * after which the helpers can no longer resolve members.
 */
using System;
using System.Data;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Messaging;
using System.Reflection;

using GARDETOR.Data;
using GARDETOR.Data.Financial;
using GARDETOR.Systems;
using GARDETOR.Systems.System32;

namespace GARDETOR.Server.Financial
{
    public class ServerBgBase : IDisposable
    {
        protected object instance_ = null;
        protected Type type_ = null;

        #region [ .Net Framework - Prop + Method ]
        /// <summary>
        /// GetProperty returns null for an unknown or non-public name, and the next line then
        /// throws NullReferenceException.
        /// </summary>
        protected object getProp_(string field)
        {
            PropertyInfo property = type_.GetProperty(field, BindingFlags.Instance | BindingFlags.Public);
            return property.GetValue(instance_,null);
        }
        
        protected void setProp_(string field, object value)
        {
            PropertyInfo property = type_.GetProperty(field, BindingFlags.Instance | BindingFlags.Public);
            property.SetValue(instance_, value, null);
        }

        
        protected object invoke_(string methodName, object[] args)
        {
            // GetMethod throws AmbiguousMatchException when the name is overloaded; args must
            // match the target's parameters in count and order.
            MethodInfo property = type_.GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public);
            return property.Invoke(instance_, args);
        }
        #endregion


        #region [ Dispose ]

        public void Dispose()
        {
            instance_ = null;
            type_ = null;
        }

        #endregion
    }
}
