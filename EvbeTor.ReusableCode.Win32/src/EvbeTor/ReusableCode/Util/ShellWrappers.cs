/*
 * Declares a class with no state and only an empty public constructor.
 */
namespace EvbeTor.ReusableCode.Util {
    public class ShellWrappers {
        public ShellWrappers() {
        }
    }
}
