/*
 * Places four walls and four buoy lines around the local origin to form a rectangle xLength wide
 * and zLength deep, and stretches each to span its side. Start applies the inspector sizes, and
 * SetBounds lets other code resize the area at runtime. Both paths go through UpdateBounds. Each
 * wall's local x scale is set to the length of its side, so the front and back walls take the
 * width and the side walls take the depth.
 */
using UnityEngine;
using NaughtyAttributes;

public class MapBounds : MonoBehaviour
{
    public int xLength = 10;
    public int zLength = 10;
    public Transform topWall;
    public Transform rightWall;
    public Transform backWall;
    public Transform leftWall;
    public BuoyLine topBuoyline;
    public BuoyLine rightBuoyline;
    public BuoyLine backBuoyline;
    public BuoyLine leftBuoyline;

    private void Start()
    {
        SetBounds(xLength, zLength);
    }

    /// <summary>
    /// For cutscene ship: Set bounds based on type of boat you rode
    /// </summary>
    public void SetBounds(int width, int depth)
    {
        xLength = width;
        zLength = depth;
        // The fields are stored first because UpdateBounds reads them, not the arguments.
        UpdateBounds();
    }

    /// <summary>
    /// The Button attribute exposes this in the inspector, so the bounds can be rebuilt from the
    /// editor.
    /// </summary>
    [Button]
    void UpdateBounds()
    {
        // Each wall and its buoy line share one local position through the chained assignment.
        // Integer division truncates toward zero, so a length of 15 puts the opposite walls at 7
        // and -7, 14 apart, while their scale stays 15.
        topWall.localPosition = topBuoyline.transform.localPosition = new Vector3(0, 0, zLength / 2);
        rightWall.localPosition = rightBuoyline.transform.localPosition = new Vector3(xLength / 2, 0, 0);
        backWall.localPosition = backBuoyline.transform.localPosition = new Vector3(0, 0, -zLength / 2);
        leftWall.localPosition = leftBuoyline.transform.localPosition = new Vector3(-xLength / 2, 0, 0);

        // The top and back lines run along x, so they take the width; the right and left lines
        // take the depth.
        topBuoyline.SetWidth(xLength);
        rightBuoyline.SetWidth(zLength);
        backBuoyline.SetWidth(xLength);
        leftBuoyline.SetWidth(zLength);

        // Only the x scale changes, and y and z keep their inspector values; for example, width 70
        // makes the top and back walls 70 units long.
        topWall.localScale = new Vector3(xLength, topWall.localScale.y, topWall.localScale.z);
        rightWall.localScale = new Vector3(zLength, rightWall.localScale.y, rightWall.localScale.z);
        backWall.localScale = new Vector3(xLength, backWall.localScale.y, backWall.localScale.z);
        leftWall.localScale = new Vector3(zLength, leftWall.localScale.y, leftWall.localScale.z);
    }

    [Button]
    void ToggleWallVisibility()
    {
        // Each renderer flips independently, so walls that start out of step stay out of step.
        topWall.GetComponent<MeshRenderer>().enabled = !topWall.GetComponent<MeshRenderer>().enabled;
        rightWall.GetComponent<MeshRenderer>().enabled = !rightWall.GetComponent<MeshRenderer>().enabled;
        backWall.GetComponent<MeshRenderer>().enabled = !backWall.GetComponent<MeshRenderer>().enabled;
        leftWall.GetComponent<MeshRenderer>().enabled = !leftWall.GetComponent<MeshRenderer>().enabled;
    }

}
