/*
 * Machine-wide handler slots: Start, the first tick, then every tick.
 */
namespace Drakkar
{
	public enum SM_MACHINE_EVENT
	{
		INITIALIZE = 0,
		FIRST_FRAME = 1,
		UPDATE_EXTERNAL = 2
	}
}
