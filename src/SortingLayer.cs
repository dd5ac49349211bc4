/*
 * Forces this object's MeshRenderer to use the sorting layer name and order set in the inspector.
 * It applies them at Awake, whenever inspector values change, and again on any frame where
 * something else has changed them.
 */
using UnityEngine;

public class SortingLayer : MonoBehaviour
{
    public string layerName;
    public int order;
    
    private MeshRenderer rend;

    public SortingLayer(){}
    
    // Use this for initialization
    void Awake()
    {
        rend = GetComponent<MeshRenderer>();
        rend.sortingLayerName = layerName;
        rend.sortingOrder = order;
    }

    public void Update()
    {
        // Comparing first avoids writing values that have not changed on every frame.
        if (rend.sortingLayerName != layerName)
        {
            rend.sortingLayerName = layerName;
        }

        if (rend.sortingOrder != order)
        {
            rend.sortingOrder = order;
        }
    }

    /// <summary>
    /// Runs in the editor when values change, before Awake may have run, so it fetches the renderer
    /// itself.
    /// </summary>
    public void OnValidate()
    {
        rend = GetComponent<MeshRenderer>();
        rend.sortingLayerName = layerName;
        rend.sortingOrder = order;
    }
}
