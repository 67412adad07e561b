namespace Com.LuisPedroFonseca.ProCamera2D
{
	/// <summary>
	/// The movement axis the camera moves accordingly, XY for a top-down game, for instance.
	/// </summary>
	public enum MovementAxis
	{
		/// <summary>
		/// Plane the camera moves within.
		/// </summary>
		XY,
		XZ,
		YZ
	}
}
