using UnityEngine;

public class CameraManagerScript : MonoBehaviour {

	public Transform TargetTransform; 	// target object for camera
	public GameObject GroundPlane;		// ground obj

	private Transform _trns;			// camera transform
	private Renderer  _groundRend;      

	[SerializeField] private float _offsetY;	// camera bias to detect screen borders (y-axis)
	[SerializeField] private float _offsetX;	// camera bias to detect screen borders (x-axis)

	// camera limit points
	private float _maxX;                
	private float _minX;				
	private float _maxY;				
	private float _minY;				

	/// <summary>
	/// Limits are read once, so moving or resizing the ground later is ignored. Each offset pulls
	/// its limit inward, e.g. ground from -50 to 50 with _offsetX 8 allows camera x from -42 to 42.
	/// </summary>
	private void Awake()
	{
		_trns   	 = transform;                	 // assign camera transform
		_groundRend  = GroundPlane.GetComponent<Renderer>();			// assign renderer
	
		_maxX        = _groundRend.bounds.max.x - _offsetX;	 // max x-coordinate
		_minX        = _groundRend.bounds.min.x + _offsetX;	 // min x-coordinate
		_maxY        = _groundRend.bounds.max.y - _offsetY;	 // max y-coordinate
		_minY        = _groundRend.bounds.min.y + _offsetY;	 // min y-coordinate
	}
	
	/// <summary>
	/// Runs after the frame's movement, so the camera does not lag a frame behind the target.
	/// </summary>
	private void LateUpdate()
	{
		Follow();
	}

	private void Follow() // followed to target object
	{
		// Z is kept from the camera itself.
		Vector3 pos = _trns.position;
		pos.x = Mathf.Clamp(TargetTransform.position.x, _minX, _maxX);
        pos.y = Mathf.Clamp(TargetTransform.position.y, _minY, _maxY);
		_trns.position = pos;
	}
}
