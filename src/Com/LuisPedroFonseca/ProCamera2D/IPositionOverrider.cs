/*
 * Takes delta time and a position, returns a replacement position, and exposes POOrder.
 */
using UnityEngine;

namespace Com.LuisPedroFonseca.ProCamera2D
{
	public interface IPositionOverrider {

		Vector3 OverridePosition(float deltaTime, Vector3 originalPosition);

		int POOrder { get; set; }
	}
}
