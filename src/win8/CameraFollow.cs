/*
 * Top-down follow camera. Each physics step it moves in X and Z toward the target plus offsets, at
 * a speed that grows with the remaining gap, and it keeps its height. After each frame it
 * refreshes the public static FrustrumPlanes from the camera's view. Reset puts it on the offset
 * position at once.
 */
using UnityEngine;

/// <summary>
/// Camera follow для камеры
/// </summary>
public class CameraFollow : MonoBehaviour {

	[SerializeField]
	public Transform player;
	//смещения от цели
	public float offsetX = -5f;
	public float offsetZ = -10f;
	//максиматьное смещение X
	public float maximumDistance = 2f;
	//скорость движения игрока
	public float playerVelocity = 10f;
	//по высоте
	public float positionY = 20f;
	//передвижения по осям
	private float movementX;
	private float movementZ;
	public Camera followedCamera;
	
	public static Plane[] FrustrumPlanes;
   	
	// Use this for initialization
	void Start () {
		
		if(player==null){
			// With no target assigned, the camera's own transform becomes the target.
			player = this.transform;
		}
		
		followedCamera = GetComponent<Camera>();
		FrustrumPlanes = GeometryUtility.CalculateFrustumPlanes (followedCamera);
	}
	void FixedUpdate () {
		
		if (player == null) {
			return;
		}
		
		// The gap is divided by maximumDistance, then scaled by playerVelocity and the frame time.
		// A 4-unit gap with maximumDistance 2 and playerVelocity 10 moves the camera 20 units per
		// second, so it eases in as the gap closes.
		movementX = (player.position.x + offsetX - transform.position.x)/maximumDistance;	
		movementZ = (player.position.z + offsetZ - transform.position.z)/maximumDistance;	
		transform.position += new Vector3(movementX*playerVelocity*Time.smoothDeltaTime,0,movementZ*playerVelocity*Time.smoothDeltaTime);
	}
	
	void LateUpdate()
	{
		// Done in LateUpdate so the planes reflect the camera position after this frame's
		// movement.
		FrustrumPlanes = GeometryUtility.CalculateFrustumPlanes (followedCamera);
	}
	
	public void Reset()
	{
		if (player == null) {
			return;
		}
		// Snaps X and Z straight to the target plus offsets and keeps the current height, skipping
		// the gradual approach.
		transform.position = new Vector3(player.position.x+offsetX,transform.position.y,player.position.z+offsetZ);
	}
	
	void OnDrawGizmos () {
		followedCamera = GetComponent<Camera>();
		Gizmos.color = Color.cyan;
		// The frustum gizmo is drawn only for perspective cameras, using the screen's
		// width-to-height ratio as its aspect.
		if(!followedCamera.orthographic)
			Gizmos.DrawFrustum (transform.position,followedCamera.fieldOfView,followedCamera.nearClipPlane,followedCamera.farClipPlane,(float)Screen.width/Screen.height);
	}
}
