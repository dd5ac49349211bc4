using UnityEngine;

public class RotateComponent : MonoBehaviour
{
    public Vector3 Rotation;
    public RotateComponent(){

    }

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // Degrees per frame in local space, so speed follows frame rate.
        transform.Rotate(Rotation);
    }
}
