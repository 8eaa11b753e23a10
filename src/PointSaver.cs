using UnityEngine;

/// <summary>
/// Spawner reads point1 and point2 from this component to join neighbouring buildings.
/// </summary>
public class PointSaver : MonoBehaviour
{
    public Transform point1;
    public Transform point2;
    

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
