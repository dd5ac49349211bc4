using UnityEngine;

public class MovimentPS : MonoBehaviour
{
    public float speed = 0.25f;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // Moves left by speed every frame, not every second, so the pace follows frame rate. At 60
        // fps, 0.25 comes to 15 units a second.
        transform.position = new Vector3(transform.position.x - speed, transform.position.y, transform.position.z);
    }
}
