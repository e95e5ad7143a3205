using System;

namespace MileRa.Utility
{
    /// <summary>
    /// Reflection helpers that check whether an object's runtime type equals a given class or
    /// derives from it.
    /// </summary>
    public static class TypeUtil
    {
        /// <summary>
        /// Check object type is superClass or subClass
        /// </summary>
        /// <param name="obj"></param>
        /// <param name="typeSuper"></param>
        /// <returns></returns>
        public static bool IsInherited(this object obj, Type typeSuper)
        {
            // A null object is never considered inherited; otherwise the exact type and then each
            // base class up the chain are compared.
            return obj == null ? false : ((obj.GetType() == typeSuper) || ((obj.GetType().BaseType != null) && IsInherited(obj.GetType().BaseType, typeSuper)));
        }

        public static bool IsInherited(Type type, Type typeSuper)
        {

            // Only class inheritance is walked through BaseType, so an interface passed as
            // typeSuper never matches.
            if (type != null && type == typeSuper)
            {
                return true;
            }
            
            if (type != null && type.BaseType != null)
            {
                return IsInherited(type.BaseType, typeSuper);
            }
            return false;
        }

        /// <summary>
        /// Check object type is abstractClass or interface
        /// </summary>
        /// <param name="obj"></param>
        /// <param name="typeAbstract"></param>
        /// <returns></returns>
        public static bool IsImplemented(this object obj, Type typeAbstract)
        {
            // Matching is by the interface's short name only, so a different interface with the
            // same name would also match; a null obj throws.
            return (obj.GetType().GetInterface(typeAbstract.Name) != null);
        }
    }
}
