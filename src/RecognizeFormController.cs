/*
 * Classifies one touch stroke as a closed four-sided shape, a closed three-sided shape, or a
 * single horizontal or vertical line. Screen points reach pointList from outside. Each Update cuts
 * the stroke into straight Line segments wherever the direction turns sharply. Final then closes
 * the last segment, tests the segment count and the turn angles, shows the result as text, opens
 * or closes the chest animation, and clears all state for the next stroke. Points are expected
 * frame by frame, with one call to Final after the touch ends.
 */
using System.Collections.Generic;
using UnityEngine;

public class RecognizeFormController : MonoBehaviour
{
    /// <summary>
    /// Screen-pixel positions of the current stroke, kept in touch order and created in Awake.
    /// </summary>
    public List<Vector2> pointList;
    /// <summary>
    /// Finished segments; the shape tests depend on each segment starting where the one before it
    /// ended.
    /// </summary>
    public List<Line> lineList;
    /// <summary>
    /// Segment still being drawn; it is null between strokes, so Update opens a new one at the
    /// stroke's first point.
    /// </summary>
    Line currentLine;

    /// <summary>
    /// Smallest turn, in degrees, that ends a segment.
    /// </summary>
    private float thresholdAngle = 50f;
    /// <summary>
    /// Minimum pixel length of both vectors, so repeated points never feed a zero-length vector to
    /// the angle test.
    /// </summary>
    private float thresholdDistanceBetweenPoints = 0.1f;
    /// <summary>
    /// In pixels: the minimum length of a segment, and the largest gap allowed between a closed
    /// shape's first start and its last end.
    /// </summary>
    private float thresholdBetweenStartPoint = 150f;

    public GameObject spriteTest;
    public GameObject chest;

    public RecognizeFormController(){
        
    }

    void Awake()
    {
        pointList = new List<Vector2>();
        lineList = new List<Line>();
    }

    void Start()
    {

    }

    void Update()
    {
        if (pointList.Count > 0)
        {
            if (currentLine == null)
            {
                currentLine = new Line();
                currentLine.startPoint = pointList[0];
            }

            // Looks only at the two newest points, so a corner is found only at the moment it
            // appears at the end of the list.
            CheckLines();
            // Moves spriteTest to where the current segment's start point meets the drawing plane,
            // marking the latest corner.
            Ray ray = Camera.main.ScreenPointToRay(currentLine.startPoint);
            float rayDistance;
            Plane planeCanvas = new Plane(Camera.main.transform.forward * -0.2f, transform.position);
            if (planeCanvas.Raycast(ray, out rayDistance))
            {
                spriteTest.transform.position =ray.GetPoint(rayDistance);
            }
        }
    }

    void CheckLines()
    {
        if (pointList.Count > 2)
        {
            // v runs from the segment start to the second-newest point, and w is the newest step.
            // E.g. start (0,0), then (200,0) and (200,10): v=(200,0), w=(0,10), the angle is 90 ≥
            // 50 and |v| = 200 ≥ 150, so a segment ends at (200,0).
            Vector2 v = new Vector2(pointList[pointList.Count - 2].x - currentLine.startPoint.x, pointList[pointList.Count - 2].y - currentLine.startPoint.y);
            Vector2 w = new Vector2(pointList[pointList.Count - 1].x - pointList[pointList.Count - 2].x, pointList[pointList.Count - 1].y - pointList[pointList.Count - 2].y);


            if (v.magnitude > thresholdDistanceBetweenPoints && w.magnitude > thresholdDistanceBetweenPoints &&
                    Mathf.Abs(MathUtils.GetAngleBetween2Vectors2D(v, w)) >= thresholdAngle && (v).magnitude >= thresholdBetweenStartPoint)
            {
                currentLine.endPoint = pointList[pointList.Count - 2];
                lineList.Add(currentLine);
                currentLine = new Line();
                // The next segment starts exactly where the last one ended, so the chain stays
                // connected.
                currentLine.startPoint = lineList[lineList.Count - 1].endPoint;
            }
        }
    }

    public void Final()
    {
        if (pointList.Count > 0)
        {
            // The last segment ends at the final point; if it is under 150 pixels it is dropped as
            // a short tail.
            currentLine.endPoint = pointList[pointList.Count - 1];
            if (currentLine.GetVector().magnitude >= thresholdBetweenStartPoint)
            {
                lineList.Add(currentLine);
            }
            currentLine = new Line();

            // Tests pick by segment count, 4, then 3, then 1; two segments, or a count that fails
            // its angle test, ends in the fallback text. Horizontal and vertical both need exactly
            // one segment and are split by its larger component.
            if (IsSquare())
            {
                transform.Find("Text").GetComponent<TextMesh>().text = "Es un cuadrado o rectangulo";
                // A closed shape opens the chest only when its clip is close or idle, and a line
                // closes it only when it is open, so repeating a shape does not restart the
                // animation.
                if(chest.GetComponent<Animation>().clip.name == "close" || chest.GetComponent<Animation>().clip.name == "idle")
                {
                    chest.GetComponent<Animation>().clip = chest.GetComponent<Animation>().GetClip("open");
                    chest.GetComponent<Animation>().Play();
                }
            }
            else if (IsTriangleIsosceles())
            {
                transform.Find("Text").GetComponent<TextMesh>().text = "Es un triangulo isosceles";
                if (chest.GetComponent<Animation>().clip.name == "close" || chest.GetComponent<Animation>().clip.name == "idle")
                {
                    chest.GetComponent<Animation>().clip = chest.GetComponent<Animation>().GetClip("open");
                    chest.GetComponent<Animation>().Play();
                }
            }
            else if (IsHorizontalLine())
            {
                transform.Find("Text").GetComponent<TextMesh>().text = "Es una linea horizontal";
                if (chest.GetComponent<Animation>().clip.name == "open")
                {
                    chest.GetComponent<Animation>().clip = chest.GetComponent<Animation>().GetClip("close");
                    chest.GetComponent<Animation>().Play();
                }
            }
            else if(IsVerticalLine())
            {
                transform.Find("Text").GetComponent<TextMesh>().text = "Es una linea vertical";
                if (chest.GetComponent<Animation>().clip.name == "open")
                {
                    chest.GetComponent<Animation>().clip = chest.GetComponent<Animation>().GetClip("close");
                    chest.GetComponent<Animation>().Play();
                }
            }
            else
            {
                transform.Find("Text").GetComponent<TextMesh>().text = "Es una forma no contemplada";
            }

            // Clearing here lets the next touch start fresh; Update opens a new currentLine from
            // its first point.
            pointList.Clear();
            lineList.Clear();
            currentLine = null;
        }
    }

    bool IsTriangleIsosceles()
    {
        if (lineList.Count == 3)
        {
            int triangleCounter = 0;

            for (int i = 0; i < lineList.Count; i++)
            {
                // Index of the previous segment, wrapping 0 to the last, so the corner between the
                // last and first segments is checked too.
                int j = i - 1;
                if (j < 0)
                {
                    j = lineList.Count - 1;
                }
                Vector2 vector1 = lineList[j].GetVector();
                Vector2 vector2 = lineList[i].GetVector();
                // The angle between direction vectors is the turn, not the inside angle: an
                // equilateral triangle turns 120° at each corner, which falls within 90–150.
                if (Mathf.Abs(MathUtils.GetAngleBetween2Vectors2D(vector1, vector2)) >= 90f
                    && Mathf.Abs(MathUtils.GetAngleBetween2Vectors2D(vector1, vector2)) <= 150f)
                {
                    triangleCounter++;
                }
            }
            // All three turns must be in range, and the stroke must end within 150 pixels of where
            // it began.
            if (triangleCounter == 3)
            {
                if ((lineList[lineList.Count - 1].endPoint - lineList[0].startPoint).magnitude <= thresholdBetweenStartPoint)
                {
                    return true;
                }
            }
        }
        return false;
    }
    bool IsSquare()
    {
        if (lineList.Count == 4)
        {
            int squareCounter = 0;

            for (int i = 0; i < lineList.Count; i++)
            {
                int j = i - 1;
                if (j < 0)
                {
                    j = lineList.Count - 1;
                }
                Vector2 vector1 = lineList[j].GetVector();
                Vector2 vector2 = lineList[i].GetVector();
                // Each of the four turns must fall in 75–105°; a rectangle turns 90° at every
                // corner.
                if (Mathf.Abs(MathUtils.GetAngleBetween2Vectors2D(vector1, vector2)) >= 75f
                    && Mathf.Abs(MathUtils.GetAngleBetween2Vectors2D(vector1, vector2)) <= 105f)
                {
                    squareCounter++;
                }
            }
            if (squareCounter == 4)
            {
                if ((lineList[lineList.Count - 1].endPoint - lineList[0].startPoint).magnitude <= thresholdBetweenStartPoint)
                {
                    return true;
                }
            }
        }
        return false;
    }

    bool IsHorizontalLine()
    {
        if (lineList.Count == 1)
        {
            // Ties count as horizontal, so a 45° line with equal |x| and |y| is horizontal.
            if (Mathf.Abs(lineList[0].GetVector().x) >= Mathf.Abs(lineList[0].GetVector().y))
            {
                return true;
            }
        }
        return false;
    }

    bool IsVerticalLine()
    {
        if (lineList.Count == 1)
        {
            if (Mathf.Abs(lineList[0].GetVector().x) < Mathf.Abs(lineList[0].GetVector().y))
            {
                return true;
            }
        }
        return false;
    }
}
