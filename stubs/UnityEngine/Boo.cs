// Stand-in for the Boo.Lang, Boo.Lang.Runtime and UnityScript.Lang runtime that Unity's compiled scripts call.
using System;
using System.Collections;

namespace Boo.Lang
{
    public class Hash : Hashtable { }
}

namespace Boo.Lang.Runtime
{
    public static class RuntimeServices
    {
        public static string op_Addition(string left, object right) { return left + right; }

        public static object Coerce(object value, Type toType) { return Convert.ChangeType(value, toType); }
    }
}

namespace UnityScript.Lang
{
    public class Array : ArrayList { }

    public static class UnityBuiltins
    {
        public static int parseInt(string value) { return int.Parse(value); }
        public static float parseFloat(int value) { return value; }
    }
}
