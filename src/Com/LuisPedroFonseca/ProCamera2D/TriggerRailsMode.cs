namespace Com.LuisPedroFonseca.ProCamera2D
{
	/// <summary>
	/// Defines if we're using Rails when Triggering the associated movement.
	/// </summary>
	public enum TriggerRailsMode
	{
		/// <summary>
		/// Whether the triggered movement uses rails.
		/// </summary>
		Disable,
		Enable
	}
}
