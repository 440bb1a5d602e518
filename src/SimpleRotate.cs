using UnityEngine;

public class SimpleRotate : MonoBehaviour {

    // Use this for initialization
    void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
        transform.Rotate(0f, Time.deltaTime * 20f, 0f);
   
    }

}
