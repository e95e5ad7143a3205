using System;
using System.Runtime.CompilerServices;
using System.Web.Util;

// Declared here because net48 lacks it; the compiler (C# 9) emits the method as the module initializer.
namespace System.Runtime.CompilerServices
{
    [AttributeUsage(AttributeTargets.Method)]
    sealed class ModuleInitializerAttribute : Attribute { }
}

namespace MileRa.Tests
{
    /// <summary>
    /// Under Mono the first URL encoding of a character such as ':' (RestSharp encodes query values
    /// with System.Web's HttpUtility) reads the encoder from web configuration, which replaces the
    /// process's configuration system: from then on ConfigurationManager.AppSettings no longer holds
    /// tests/App.config, and WiFiService would send its search to the multicast address.
    /// Setting the encoder before any test runs keeps App.config in force.
    /// </summary>
    static class MonoConfigGuard
    {
        [ModuleInitializer]
        internal static void Run()
        {
            HttpEncoder.Current = new HttpEncoder();
        }
    }
}
