/*
 * Contract for something an Attack can hit, reporting id, death, position and layer.
 */
using UnityEngine;

public interface IHitableObject {
	string GetId();
	bool Hited(Attack attack);
	bool IsDead();
	Transform GetTransform();
	Vector3 GetPosition();
	int GetLayer();
}
