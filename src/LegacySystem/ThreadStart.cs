/*
 * Parameterless thread entry delegate declared in LegacySystem's own namespace.
 */
namespace LegacySystem {
	public delegate void ThreadStart();
}
