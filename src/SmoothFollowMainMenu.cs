/*
 * Menu camera that follows a cycle of targets and moves to the next one every targetSwitchTime
 * seconds. LateUpdate places the camera distance units behind the current target along a damped
 * yaw, eases its height toward the target's height plus height, and aims at the target.
 * switchTarget replaces the first entry with extraTarget.
 */
using UnityEngine;

public class SmoothFollowMainMenu : MonoBehaviour {

    public Transform[] target;

    public Transform extraTarget;

    public float localHeight;                           //to reach the height

    private int targetIndex;

    public float distance = 20.0f;

    public float height = 12.0f;

    public float heightDamping = 2.0f;

    public float rotationDamping = 3.0f;

    private int lerpSpeed = 8;

    public int minFactor = 10;

    public float Speed = 5.0f;

    public float targetSwitchTime = 5.0f;

    private float switchTime;

    // Use this for initialization
    void Start () {
        localHeight = height;
    }
	
	// Update is called once per frame
	void Update () {

        switchTime += Time.deltaTime;
        if (switchTime >= targetSwitchTime)
        {
            switchTime = 0;
            // Wraps the index, so with three targets it runs 0, 1, 2, 0.
            targetIndex = (targetIndex + 1) % target.Length;
        }

    }

    void LateUpdate()
    {
        // A missing or destroyed target skips positioning for that frame.
        if (!target[targetIndex])
            return;
        float wantedRotationAngle = target[targetIndex].eulerAngles.y;
        float wantedHeight = target[targetIndex].position.y + height;

        float currentRotationAngle = transform.eulerAngles.y;
        float currentHeight = transform.position.y;

        // Damping times deltaTime is the fraction of the gap closed each frame; at 60 fps, a
        // rotationDamping of 3 closes 5% of it.
        currentRotationAngle = Mathf.LerpAngle(currentRotationAngle, wantedRotationAngle, rotationDamping * Time.deltaTime);
        currentHeight = Mathf.Lerp(currentHeight, wantedHeight, heightDamping * Time.deltaTime);

        Quaternion currentRotation = Quaternion.Euler(0, currentRotationAngle, 0);

        // The position is rebuilt from the target every frame, so only yaw and height are smoothed
        // while the horizontal distance stays exact.
        transform.position = target[targetIndex].position;
        transform.position -= currentRotation * Vector3.forward * distance;
        transform.position = new Vector3(transform.position.x, currentHeight, transform.position.z);
        transform.LookAt(target[targetIndex]);
    }

    public void switchTarget()
    {
        target[0] = extraTarget;
    }
}
