/*
 * Static helpers that draw wireframe shapes with Gizmos, leaving Gizmos.color set to the colour
 * used.
 */
using UnityEngine;

public class DrakkarGizmos
{

    public static void DrawCapsule(Vector3 point1, Vector3 point2, float radius, Color col)
    {
        // q turns local up onto the segment axis, so the four side lines run parallel to it at
        // radius offsets between the two spheres.
        Quaternion q = Quaternion.FromToRotation(Vector3.up, point2 - point1);
        Gizmos.color = col;
        Gizmos.DrawWireSphere(point1, radius);
        Gizmos.DrawWireSphere(point2, radius);
        foreach (Vector3 v in new[] { Vector3.right, Vector3.left, Vector3.forward, Vector3.back })
            Gizmos.DrawLine(point1 + q * v * radius, point2 + q * v * radius);
    }

    /// <summary>
    /// Draws a sine bulge over 20 segments, peaking at aspect times the distance along up.
    /// </summary>
    public static void DrawArc(Vector3 point1, Vector3 point2, float aspect, Color col, Vector3 up)
    {
        const int res = 20;
        Vector3 dir = point2 - point1;
        Vector3 seg = dir / res;
        Vector3 offset, poffset, pseg,ppseg;
        float magnitude = dir.magnitude;
        Gizmos.color = col;

        for (int i = 0; i < res; i++)
        {
            // sin is 0 at i=0 and when i+1=20, so the arc meets both points; at i=10 the offset is
            // magnitude*aspect*up, and it grows with the length of up.
            offset = (magnitude * aspect) * up * Mathf.Sin(Mathf.PI * (i / (float)res));
            poffset = (magnitude * aspect) * up * Mathf.Sin(Mathf.PI * ((i+1) / (float)res));
            pseg = point1 + (seg * i);
            ppseg = pseg + seg;
            Gizmos.DrawLine(pseg + offset, ppseg + poffset);
        }

    }

    /// <summary>
    /// Draws in whatever colour Gizmos.color last held.
    /// </summary>
    public static void DrawArc(Vector3 point1, Vector3 point2, float aspect, Vector3 up)
    {
        DrawArc(point1, point2, aspect,Gizmos.color,up); 
    }
}
