/*
 * Each frame, in edit mode as well as in play mode, sets the LineRenderer's vertices to the
 * current positions of the transforms in m_points. Start sets the vertex count, and Update refills
 * the reused list and writes the positions again, so the line follows its points when they move.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Visualize connection between points in Scene view.
/// </summary>
[ExecuteInEditMode]
[RequireComponent(typeof(LineRenderer))]
public class LineRendererThroughTransforms : MonoBehaviour
{
    public Transform[] m_points;
    private LineRenderer m_lineRenderer;
    /// <summary>
    /// Reused buffer that Update clears each frame.
    /// </summary>
    private List<Vector3> m_vertexPositions;

    [ExecuteInEditMode]
	void Start ()
    {
        m_lineRenderer = GetComponent<LineRenderer>();
        m_vertexPositions = new List<Vector3>();

        for (int i = 0; i < m_points.Length; i++)
        {
            m_vertexPositions.Add(m_points[i].position);
        }

        m_lineRenderer.positionCount = m_vertexPositions.Count;
        m_lineRenderer.SetPositions(m_vertexPositions.ToArray());
    }
	
    [ExecuteInEditMode]
	void Update ()
    {
        // Clear list each frame
        m_vertexPositions.Clear();

        for (int i = 0; i < m_points.Length; i++)
        {
            m_vertexPositions.Add(m_points[i].position);
        }

        m_lineRenderer.SetPositions(m_vertexPositions.ToArray());
    }
}
