using UnityEngine;


/// <summary>
/// Holds a static handle to the main camera so other scripts can reach it without searching the
/// scene.
/// </summary>
public class CameraId : MonoBehaviour
{

	public static CameraId cameraId;
	private Camera cam;
    // Start is called before the first frame update
    void Start()
    {
    	// Set in Start, not Awake, so code reading cameraId earlier in the first frame sees null.
    	cameraId = this;
    	cam = this.gameObject.GetComponent<Camera>();
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// Null if this GameObject has no Camera component.
    /// </summary>
    public Camera getCam(){
    	return cam;
    }
}
