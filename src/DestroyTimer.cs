using UnityEngine;

/// <summary>
/// Destroys its GameObject once destroyAfter seconds have passed, 2 by default.
/// </summary>
public class DestroyTimer : MonoBehaviour {
	
	public float destroyAfter = 2;
	private float timer;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		timer += Time.deltaTime;
		if (destroyAfter <= timer) Destroy(gameObject);
	}
}
