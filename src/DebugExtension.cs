/*
 * Draws a wire sphere for debug views as three circles through the center, one each in the XY, XZ
 * and YZ planes, built from Debug.DrawLine segments.
 */
using UnityEngine;

public static class DebugExtension
{
    public static void DrawWireSphere(Vector3 center, float radius, Color color, int segments = 16)
    {
        // Each pass draws one chord per circle; with 16 segments each chord spans 22.5 degrees.
        // Zero or negative segments draws nothing.
        for (int i = 0; i < segments; i++)
        {
            float angle1 = i * Mathf.PI * 2.0f / segments;
            float angle2 = (i + 1) * Mathf.PI * 2.0f / segments;

            Vector3 p1 = center + new Vector3(Mathf.Cos(angle1) * radius, Mathf.Sin(angle1) * radius, 0f);
            Vector3 p2 = center + new Vector3(Mathf.Cos(angle2) * radius, Mathf.Sin(angle2) * radius, 0f);

            Vector3 p3 = center + new Vector3(Mathf.Cos(angle1) * radius, 0f, Mathf.Sin(angle1) * radius);
            Vector3 p4 = center + new Vector3(Mathf.Cos(angle2) * radius, 0f, Mathf.Sin(angle2) * radius);

            Vector3 p5 = center + new Vector3(0f, Mathf.Cos(angle1) * radius, Mathf.Sin(angle1) * radius);
            Vector3 p6 = center + new Vector3(0f, Mathf.Cos(angle2) * radius, Mathf.Sin(angle2) * radius);

            Debug.DrawLine(p1, p2, color);
            Debug.DrawLine(p3, p4, color);
            Debug.DrawLine(p5, p6, color);
        }
    }
}
