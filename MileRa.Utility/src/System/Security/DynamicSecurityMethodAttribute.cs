/*
 * Declares a method-only attribute that carries no data and may be applied repeatedly.
 */
namespace System.Security {
    using System;

[AttributeUsage(AttributeTargets.Method, AllowMultiple = true, Inherited = false)]
internal sealed class DynamicSecurityMethodAttribute : Attribute
{

    public DynamicSecurityMethodAttribute()
    {
    }
}

}
