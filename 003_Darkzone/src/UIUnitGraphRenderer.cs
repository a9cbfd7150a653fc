/*
 * SetUnit reads six stats from a unit, scales each against the largest to a 0–1 length, and marks
 * the graphic dirty. Unity then calls OnPopulateMesh, which turns those lengths into a filled
 * polygon fanned out from the rect's centre. The two methods share only the spokes array, so the
 * drawn shape changes only after another SetUnit call.
 */
using UnityEngine;
using UnityEngine.UI;
using MeltaTro.Data;

/// <summary>
/// Draws a unit's stats as a radar polygon inside its rect: one spoke per stat (attack, defense,
/// health, speed, load, power), each scaled against the unit's highest stat.
/// </summary>
public class UIUnitGraphRenderer : MaskableGraphic
{
    /// <summary>
    /// Stays empty until SetUnit runs, and OnPopulateMesh draws nothing while it is empty.
    /// </summary>
    private float[] spokes = new float[0];

    public void SetUnit(Unit unit)
    {
        long[] stats = { unit.GetAttack(), unit.GetDefense(), unit.GetHealth(), unit.GetSpeed(), unit.GetLoad(), unit.Power };
        long highest = 0;
        for (int i = 0; i < stats.Length; i++)
        {
            highest = System.Math.Max(highest, stats[i]);
        }

        spokes = new float[stats.Length];
        for (int i = 0; i < stats.Length; i++)
        {
            // For example, attack 50 with a highest stat of 200 gives a spoke of 0.25. When every
            // stat is 0, all spokes are 0 and no division happens.
            spokes[i] = highest > 0 ? (float)stats[i] / highest : 0f;
        }

        // Makes Unity rebuild the mesh so the new spokes are drawn.
        SetVerticesDirty();
    }

    protected override void OnPopulateMesh(VertexHelper vh)
    {
        vh.Clear();
        if (spokes.Length == 0)
        {
            return;
        }

        Rect r = rectTransform.rect;
        Vector2 centre = r.center;
        float radius = Mathf.Min(r.width, r.height) * 0.5f;
        Color32 c = color;

        vh.AddVert(centre, c, new Vector2(0.5f, 0.5f));
        for (int i = 0; i < spokes.Length; i++)
        {
            // Spoke 0 starts straight up at π/2, and the others follow clockwise, so six spokes
            // sit 60° apart.
            float angle = Mathf.PI * 0.5f - i * 2f * Mathf.PI / spokes.Length;
            Vector2 direction = new Vector2((float)System.Math.Cos(angle), (float)System.Math.Sin(angle));
            // The UV follows the same direction and length inside the 0–1 square, so a texture is
            // cut to the polygon's shape.
            vh.AddVert(centre + direction * radius * spokes[i], c, new Vector2(0.5f, 0.5f) + direction * 0.5f * spokes[i]);
        }

        for (int i = 0; i < spokes.Length; i++)
        {
            // Fans out from the centre vertex 0. The modulo closes the shape: with six spokes the
            // last triangle is 0, 6, 1.
            vh.AddTriangle(0, i + 1, (i + 1) % spokes.Length + 1);
        }
    }
}
