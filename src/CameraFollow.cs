using UnityEngine;

public partial class CameraFollow : MonoBehaviour
{
    public Transform target;
    public float distance;
    private Camera cam;
    private float size;
    private float initialY;

    #region unity
    // Start is called before the first frame update
    void Start()
    {
        cam = GetComponent<Camera>();
        // Start reads target, so target must already be assigned when this runs.
        size = cam.orthographicSize;
        initialY = target.position.y;
    }

    // Update is called once per frame
    void Update()
    {
        // Only x follows the target, offset by distance; y and z stay where the camera started.
        transform.position = new Vector3(target.transform.position.x + distance, transform.position.y,transform.position.z);
    }
    #endregion
}
