/*
 * Turns the first touch into a drawn stroke. Each frame it adds the touch's screen position to the
 * linked RecognizeFormController's point list and moves a trail object to where the touch ray
 * meets a plane in front of the camera. Once no touch is beginning or moving, it clears the trail
 * and asks the recognizer to classify the stroke.
 */
using UnityEngine;
using UnityEngine.UI;

public class DrawingController : MonoBehaviour
{
    Plane planeCanvas;
    public GameObject drawingTrail;
    public RecognizeFormController recognizeFormController;
    public DrawingController(){

    }

    void Awake()
    {
    }

    // Start is called before the first frame update
    void Start()
    {
        // The plane faces back toward the camera and passes through this object, so every drawn
        // point lands on that one surface.
        planeCanvas = new Plane(Camera.main.transform.forward * -0.2f, transform.position);
    }

    // Update is called once per frame
    void Update()
    {
        CheckTouch();
        DrawTouch();
    }

    void CheckTouch()
    {
        if (Input.touchCount > 0)
        {
            Touch touch = Input.touches[0];

            switch (touch.phase)
            {
                case TouchPhase.Began:
                    recognizeFormController.pointList.Add(new Vector2(touch.position.x, touch.position.y));
                    break;
                case TouchPhase.Stationary:
                    break;
                case TouchPhase.Ended:
                    break;
                case TouchPhase.Moved:
                    recognizeFormController.pointList.Add(new Vector2(touch.position.x, touch.position.y));
                    break;
            }
        }
    }

    void DrawTouch()
    {
        // A stationary touch matches neither branch, so while the finger rests the trail stays and
        // no classification happens.
        if (Input.touchCount > 0 && (Input.GetTouch(0).phase == TouchPhase.Moved || Input.GetTouch(0).phase == TouchPhase.Began))
        {
            Ray ray = Camera.main.ScreenPointToRay(Input.GetTouch(0).position);
            float rayDistance;
            if (planeCanvas.Raycast(ray, out rayDistance))
            {
                drawingTrail.transform.position = ray.GetPoint(rayDistance);
            }
        }
        else if (Input.touchCount == 0 || (Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Ended))
        {
            drawingTrail.GetComponent<TrailRenderer>().Clear();
            // With no touch this runs every frame; Final does nothing while the point list is
            // empty.
            recognizeFormController.Final();
        }

    }
}
