/*
 * Selects running in LateUpdate, in FixedUpdate, or in a ManualUpdate mode.
 */
namespace Com.LuisPedroFonseca.ProCamera2D
{
	public enum UpdateType
	{
		LateUpdate,
		FixedUpdate,
		ManualUpdate
	}
}
