// Stand-in for the Boo and UnityScript runtime helpers that the scripts converted from UnityScript
// call: only those members.
namespace Boo.Lang.Runtime
{
	public static class RuntimeServices
	{
		public static bool EqualityOperator(object a, object b) => Equals(a, b);
	}
}

namespace UnityScript.Lang
{
	public static class UnityBuiltins
	{
		public static int parseInt(string value) => int.Parse(value);
		public static int parseInt(float value) => (int)value;
	}
}
