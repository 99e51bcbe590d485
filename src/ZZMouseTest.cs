/*
 * Cuts one object again and again at a preset list of points. Each mouse drag of at least 100
 * pixels splits the current tool with a plane through the next point, facing that point's right
 * axis. After each split, every piece but the last is unfrozen and pushed right. The last piece is
 * frozen and becomes the new tool, so later cuts go on from it.
 */
using UnityEngine;
using System;
using System.Collections.Generic;


public class ZZMouseTest : MonoBehaviour
{


    private bool started;
    private Vector3 start;
    private Vector3 end;

    [SerializeField]
    private ShatterTool m_ShatterTool;
    [SerializeField]
    private List<Transform> m_PointList;

    private int index = 0;

    public int raycastCount = 5;

    private void Start()
    {
        SetShatterTool(m_ShatterTool);
    }

    private void SetShatterTool(ShatterTool tool)
    {
        m_ShatterTool = tool;
        m_ShatterTool.onPost = PostSplit;
        var rg = m_ShatterTool.GetComponent<Rigidbody>();
        // When index is on the last point, the body is freed and moved right instead of staying
        // fixed.
        if (index == m_PointList.Count - 1)
        {
            rg.constraints = RigidbodyConstraints.None;
            rg.velocity = Vector3.right;
        }

    }

    public void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            start = Input.mousePosition;
            started = true;
        }

        if (Input.GetMouseButtonUp(0) && started)
        {
            end = Input.mousePosition;

            var value = end - start;
            // Shorter drags cause no cut, but they still reset started below.
            if (value.magnitude < 100)
            {
            }
            else {

                // Once every point has been used, further drags do nothing.
                if (index != m_PointList.Count)
                {
                    var tr = m_PointList[index];
                    var plane = new Plane(tr.right, m_PointList[index].position);

                    m_ShatterTool.TestSplit(plane);

                    index++;
                }

            }
            started = false;
        }
    }

    public void PostSplit(GameObject[] newGameObjects)
    {
        int count = newGameObjects.Length;
        for (int i = 0; i < count; i++)
        {
            var item = newGameObjects[i];
            var rg = item.GetComponent<Rigidbody>();
            if (i == count - 1)
            {
                rg.constraints = RigidbodyConstraints.FreezePosition | RigidbodyConstraints.FreezeRotation;

                m_ShatterTool = newGameObjects[newGameObjects.Length - 1].GetComponent<ShatterTool>();
                SetShatterTool(m_ShatterTool);
            }
            else
            {
                rg.constraints = RigidbodyConstraints.None;
                rg.velocity = Vector3.right * 2;
            }
        }
    }
}
