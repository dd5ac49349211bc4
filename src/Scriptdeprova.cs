/*
 * Pushes each vertex of a skinned mesh outward along its normal, once, by that frame's delta time.
 * Start first gives the renderer its own copy of the shared mesh, so the change does not reach
 * other renderers that use the original asset.
 */
using UnityEngine;

public class Scriptdeprova : MonoBehaviour
{
    public SkinnedMeshRenderer meshRenderer;

    public Mesh mesh;

    bool once = false;
    public Scriptdeprova(){

    }
    // Start is called before the first frame update
    void Start()
    {
        mesh = Instantiate(meshRenderer.sharedMesh);
        meshRenderer.sharedMesh = mesh;
    }

    // Update is called once per frame
    void Update()
    {
        if(!once)
            UpdateSkinnedMesh();
    }

    void UpdateSkinnedMesh()
    {
        // Set first so that later frames skip the work.
        once = true;

        Vector3[] originalVertices = mesh.vertices;
        Vector3[] normals = mesh.normals;

        for (int i = 0; i < originalVertices.Length; i++)
        {
            // The offset is the normal times Time.deltaTime, e.g. about 0.016 units at 60 frames
            // per second for a unit normal.
            originalVertices[i] = originalVertices[i] + new Vector3(normals[i].x * Time.deltaTime, normals[i].y * Time.deltaTime, normals[i].z * Time.deltaTime); 
        }
        mesh.vertices = originalVertices;
    }
}
