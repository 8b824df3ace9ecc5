using UnityEngine;

/// <summary>
/// Drives the CharacterController: walks along inputMoveDirection, falls under gravity, jumps while
/// grounded and inputJump is held, and rides the Platform it stands on.
/// </summary>
[RequireComponent (typeof(CharacterController))]
public class CharacterMotor : MonoBehaviour {

	public float speed = 6.0f;
	public float gravity = 20.0f;
	public float jumpSpeed = 8.0f;

	public Vector3 inputMoveDirection = Vector3.zero;
	public bool inputJump = false;
	public bool grounded = false;

	private CharacterController controller;
	private Vector3 velocity;

	private Platform platform;
	// The platform's previous matrix whose move was already applied, so a halted platform's last
	// move is not applied again. A platform standing still records nothing, so its first move counts.
	private Matrix4x4 platformMatrix;

	void Awake () {
		controller = GetComponent<CharacterController>();
	}

	void Update () {
		if(grounded && platform != null && !platform.previousLocalToWorldMatrix.Equals(platformMatrix)
			&& !platform.previousLocalToWorldMatrix.Equals(platform.transform.localToWorldMatrix)){
			platformMatrix = platform.previousLocalToWorldMatrix;
			transform.position = platform.transform.localToWorldMatrix.MultiplyPoint3x4(platformMatrix.inverse.MultiplyPoint3x4(transform.position));
		}

		velocity.x = inputMoveDirection.x * speed;
		velocity.z = inputMoveDirection.z * speed;

		if(grounded){
			velocity.y = 0;

			if(inputJump){
				velocity.y = jumpSpeed;
				SendMessage("OnJump", SendMessageOptions.DontRequireReceiver);
			}
		}

		velocity.y -= gravity * Time.deltaTime;

		platform = null;
		controller.Move(velocity * Time.deltaTime);
		grounded = controller.isGrounded;
	}

	void OnControllerColliderHit(ControllerColliderHit hit){
		if(hit.normal.y > 0){
			platform = hit.gameObject.GetComponent<Platform>();
		}
	}

	public void SetVelocity(Vector3 velocity){
		this.velocity = velocity;
	}
}
