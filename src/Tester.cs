/*
 * On Awake, queues destruction of its own GameObject and deactivates it immediately.
 */
using UnityEngine;
using Sirenix.OdinInspector;

public class Tester : MonoBehaviour {
    [SerializeField]
    float speed;


	void Awake () {
        Destroy(this.gameObject);
        gameObject.SetActive(false);
	}

	void Update () {
	}
}
