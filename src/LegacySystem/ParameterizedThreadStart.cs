/*
 * Thread entry delegate taking one object argument, shaped like the System.Threading one.
 */
namespace LegacySystem {
	public delegate void ParameterizedThreadStart(object target);
}
