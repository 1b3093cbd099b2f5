// Stand-in of the two runtime helpers that the engine's script compiler left in the scripts.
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
