// Stand-in for Boo's runtime library (Boo.Lang), written from this game's calls.
namespace Boo.Lang {
	public class Hash : System.Collections.Hashtable {
	}

	namespace Runtime {
		public static class RuntimeServices {
			// A negative index counts from the end.
			public static int NormalizeArrayIndex(System.Array array, int index) {
				return index < 0 ? index + array.Length : index;
			}
		}
	}
}
