/*
 * Maps true to 1 and false to 0 for integer flag columns.
 */
namespace SqlCEScriptCreator {
	public static class BoolExtensions {
		public static int AsInt(this bool boolValue) {
			return boolValue ? 1 : 0;
		}
	}
}
