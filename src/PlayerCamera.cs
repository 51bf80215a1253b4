/*
 * Follows a target with a chase camera. Update finds the target and caches its Rigidbody and
 * Car_Controller; LateUpdate eases yaw, height and distance toward wanted values, places the
 * camera and aims it. The wanted yaw is picked at the end of LateUpdate, so it steers the
 * smoothing on the next frame.
 */
using UnityEngine;

[RequireComponent(typeof(Camera))]
public class PlayerCamera: MonoBehaviour {
	public float distance = 5.0f;
	public float height = 1.5f;
	public float heightDamping = 2.0f;
	public float rotationSnapTime = 0.35f;
	public float distanceSnapTime = 1.5f;
	public float distanceMultiplier = 0.025f;
	public Transform target;
	public float lookAtHeight = 0.0f;
	
	private bool RotateCamera;
	private Vector3 lookAtVector;
	private float usedDistance;
	private Rigidbody TargetRB;
	private Car_Controller TargetCC;
	
	// private variables
	private float wantedRotationAngle;
	private float wantedHeight;
	private float currentRotationAngle;
	private float currentHeight;
	private Quaternion currentRotation;
	private Vector3 wantedPosition;
	private float yVelocity = 0.0f;
	private float zVelocity = 0.0f;
	
	void Start(){
		// Built once, so changing lookAtHeight after Start has no effect.
		lookAtVector = new Vector3(0,lookAtHeight,0);
		GetComponent<Camera> ().depth = -1;
	}
	
	void Update(){

		// Searches each frame until a Player appears; a target set in the inspector is kept. Either way
		// its Rigidbody and controller are looked up here; the target must carry a Rigidbody, which
		// LateUpdate reads unchecked.
		if(!target && GameObject.FindGameObjectWithTag("Player")){	
			target = GameObject.FindGameObjectWithTag("Player").transform;
		}
		// Runs only while TargetRB is unset, so the cached components stay those of the first
		// target found with a Rigidbody.
		if(target && !TargetRB){
			TargetRB = target.GetComponent<Rigidbody>();
			TargetCC = target.GetComponent<Car_Controller>();
		}		
	}
	
	void LateUpdate () {
		if(target != null){
			// Calculate the current rotation angles
			wantedHeight = target.position.y + height;
			currentHeight = transform.position.y;

			currentRotationAngle = Mathf.SmoothDampAngle(currentRotationAngle, wantedRotationAngle, ref yVelocity, rotationSnapTime);
			
			// Damp the height
			currentHeight = Mathf.Lerp (currentHeight, wantedHeight , heightDamping * Time.deltaTime);

			wantedPosition = target.position;
			wantedPosition.y = currentHeight;
			
			// Distance stretches with speed: 5 plus 40 m/s times 0.025 gives 6 units, approached
			// over about distanceSnapTime.
			usedDistance = Mathf.SmoothDampAngle(usedDistance, (distance + (TargetRB.velocity.magnitude*distanceMultiplier)), ref zVelocity, distanceSnapTime);
			
			wantedPosition += Quaternion.Euler(0, currentRotationAngle, 0) *new Vector3(0, 0, -usedDistance);

			if (TargetCC) {
				// Adding 180 degrees puts the camera in front of the car looking back; reversing
				// above speed 3, holding C, or the RotateCamera flag triggers it.
				if ((TargetCC.reversing && TargetCC.currentSpeed > 3) || Input.GetKey (KeyCode.C) || RotateCamera) {
				
					wantedRotationAngle = target.eulerAngles.y + 180;

				} else {

					wantedRotationAngle = target.eulerAngles.y;

				}
			} else {
				if(target != null && !TargetCC) {
					if (Input.GetKey(KeyCode.C)) {
						
						wantedRotationAngle = target.eulerAngles.y + 180;
						
					} else {
						
						wantedRotationAngle = target.eulerAngles.y;
						
					}
				}
			}

				
			transform.position = wantedPosition;

			transform.LookAt (target.position + lookAtVector);
		}

	}

	public void EnableRotateCamera()
	{
		RotateCamera = true;
	}

	public void DisableRotateCamera()
	{
		RotateCamera = false;
	}
}
