/*
 * Per-state handler slots, the second index of the machine's stateEvents table.
 */
namespace Drakkar
{
	public enum SM_STATE_EVENT
	{
		ON_ENTER = 0,
		ON_UPDATE = 1,
		ON_EXIT = 2,
		ON_TIMER = 3
	}
}
