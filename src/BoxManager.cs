/*
 * Draws a ground-level selection box while the left mouse button is held. Each Update reads the
 * mouse flags first. It then spawns a box from the selection_box prefab at the press point and
 * stretches it between that point and the cursor. Releasing the button destroys the box. Because
 * both flags are set before either step runs, the press, the spawn and the first stretch can all
 * happen in the same frame.
 */
using System;
using UnityEngine;

[Serializable]
public class BoxManager : MonoBehaviour
{
    public GameObject selection_box;

    private GameObject currentBox;

    private Vector3 clickStart;

    private Vector3 clickFinish;

    public bool clicked;

    public bool dragging;

    public virtual void Update()
    {
        CheckInput();
        if (clicked)
            MakeBox();
        if (dragging)
            UpdateBox();
    }

    public virtual void CheckInput()
    {
        if (Input.GetMouseButtonDown(0))
            clicked = true;
        if (Input.GetMouseButton(0))
            dragging = true;
        if (Input.GetMouseButtonUp(0))
        {
            dragging = false;
            UnityEngine.Object.Destroy(currentBox);
        }
    }

    public virtual void MakeBox()
    {
        Ray mouseRay = Camera.main.ScreenPointToRay(Input.mousePosition);
        RaycastHit hit = default(RaycastHit);
        if (Physics.Raycast(mouseRay, out hit, 1000f))
        {
            Debug.DrawRay(mouseRay.origin, hit.point - mouseRay.origin, Color.yellow);
            clickStart = hit.point;
            clickStart.y = 0;
            currentBox = (GameObject)UnityEngine.Object.Instantiate(selection_box, clickStart, Quaternion.identity);
        }
        // Cleared whether or not the ray hit, so a press that misses every collider spawns no box
        // and is not retried.
        clicked = false;
    }

    public virtual void UpdateBox()
    {
        if (currentBox)
        {
            Ray mouseRay = Camera.main.ScreenPointToRay(Input.mousePosition);
            RaycastHit hit = default(RaycastHit);
            if (Physics.Raycast(mouseRay, out hit, 1000f))
            {
                Debug.DrawRay(mouseRay.origin, hit.point - mouseRay.origin, Color.yellow);
                clickFinish = hit.point;
                clickFinish.y = 0;
                // Example: a start of (0,0,0) and a cursor at (4,0,2) give a scale of (-4,5,-2)
                // once the height is set, and a position of (2,0,1), the midpoint.
                currentBox.transform.localScale = clickStart - clickFinish;
                int boxHeight = 5;
                Vector3 scale = currentBox.transform.localScale;
                scale.y = boxHeight;
                currentBox.transform.localScale = scale;
                currentBox.transform.position = (clickFinish - clickStart) * 0.5f + clickStart;
            }
        }
    }
}
