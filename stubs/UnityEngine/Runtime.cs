// Stand-in of the engine: the two runtime helpers of its script compiler that the scripts call.
using System;
using System.Globalization;

namespace Boo.Lang.Runtime
{
    public static class RuntimeServices
    {
        /// <summary>String plus any value, written in the invariant culture.</summary>
        public static string op_Addition(string lhs, object rhs) => lhs + Convert.ToString(rhs, CultureInfo.InvariantCulture);
    }
}

namespace UnityScript.Lang
{
    public static class Extensions
    {
        public static int get_length(Array array) => array.Length;
        public static int get_length(string text) => text.Length;
    }
}
