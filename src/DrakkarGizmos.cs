using UnityEngine;

public class DrakkarGizmos
{

    public static void DrawCapsule(Vector3 point1, Vector3 point2, float radius, Color col)
    {
    }

    /// <summary>
    /// Draws a sine bulge over 20 segments, peaking at a quarter of the distance along up; aspect
    /// is not used.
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
            // sin(pi*i/20) is 0 at both ends, so the arc starts at point1 and ends at point2.
            offset = (magnitude * 0.25f) * up * Mathf.Sin(Mathf.PI * (i / (float)res));
            poffset = (magnitude * 0.25f) * up * Mathf.Sin(Mathf.PI * ((i+1) / (float)res));
            pseg = point1 + (seg * i);
            ppseg = pseg + seg;
            Gizmos.DrawLine(pseg + offset, ppseg + poffset);
        }

    }

    public static void DrawArc(Vector3 point1, Vector3 point2, float aspect, Vector3 up)
    {
        DrawArc(point1, point2, aspect,Gizmos.color,up); 
    }
}
