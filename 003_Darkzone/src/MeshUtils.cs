/*
 * Builds procedural meshes: star-shaped stat graphs (six axes for units, four for structures), a
 * flat textured square, a closed fade band around a diamond-shaped map outline, and a march path
 * with a progress split, a target marker and arrows. The graph methods scale fixed axis directions
 * by stat/max ratios through CalculateTargetVector. They then add a centre fan, an outline band
 * offset along each edge's perpendicular, and a square node quad beyond each axis tip. The two
 * Component methods write into a Unity UI VertexHelper with a colour per vertex, while
 * GenerateUnitGraph returns a standalone Mesh with the same vertex layout and triangles. Every
 * triangle index is a literal number, so each method must append its vertices in a fixed order.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Only static members and no fields, so calls share no state; node squares from AddNodeVerts and
/// GetNodeVerts use the same corner order so one triangle pattern fits both.
/// </summary>
public class MeshUtils {

	//Unit Only
	public static void GenerateUnitGraphComponent(VertexHelper vh, Color32 color, float scaler, float elementScale, long attack, long attackMax, long defense, long defenseMax, long health, long healthMax, long speed, long speedMax, long power, long powerMax, long load, long loadMax) {
		// Axis directions for the six stats, clockwise from the top. The diagonal axes have length
		// about 1.118, so at equal ratios they reach slightly farther than the vertical ones.
		// Their order fixes vertex indices 1 to 6 and the triangle lists below.
		Vector3 attackVector = new Vector3(0, 1);
		Vector3 defenceVector = new Vector3(1, 0.5f);
		Vector3 healthVector = new Vector3(1, -0.5f);
		Vector3 speedVector = new Vector3(0, -1);
		Vector3 powerVector = new Vector3(-1, -0.5f);
		Vector3 loadVector = new Vector3(-1, 0.5f);

		// Each tip is axis * (stat / max) * scaler, with the stat cast to float before dividing so
		// integer division does not truncate to 0. Nothing clamps the ratio: a stat above its max
		// pushes the tip past the axis end, and a max of 0 gives an infinite or NaN position.
		// Example: defense 50 of 100 with scaler 2 gives (1, 0.5).
		Vector3 attackTargetVector = CalculateTargetVector(attackVector, ((float)attack / attackMax), scaler);
		Vector3 defenceTargetVector = CalculateTargetVector(defenceVector, ((float)defense / defenseMax), scaler);
		Vector3 healthTargetVector = CalculateTargetVector(healthVector, ((float)health / healthMax), scaler);
		Vector3 speedTargetVector = CalculateTargetVector(speedVector, ((float)speed / speedMax), scaler);
		Vector3 powerTargetVector = CalculateTargetVector(powerVector, ((float)power / powerMax), scaler);
		Vector3 loadTargetVector = CalculateTargetVector(loadVector, ((float)load / loadMax), scaler);

		// Crossing an edge direction (dx, dy, 0) with Vector3.forward gives (dy, -dx, 0), a unit
		// perpendicular in the graph plane. With full stats and scaler 1, attack (0,1) minus
		// defence (1,0.5) normalises to (-0.894, 0.447), giving (0.447, 0.894), which points away
		// from the centre. If two neighbouring tips coincide, Normalize returns zero and that band
		// collapses.
		Vector3 offsetNormal1 = Vector3.Cross(Vector3.Normalize(attackTargetVector - defenceTargetVector), Vector3.forward);
		Vector3 offsetNormal2 = Vector3.Cross(Vector3.Normalize(defenceTargetVector - healthTargetVector), Vector3.forward);
		Vector3 offsetNormal3 = Vector3.Cross(Vector3.Normalize(healthTargetVector - speedTargetVector), Vector3.forward);
		Vector3 offsetNormal4 = Vector3.Cross(Vector3.Normalize(speedTargetVector - powerTargetVector), Vector3.forward);
		Vector3 offsetNormal5 = Vector3.Cross(Vector3.Normalize(powerTargetVector - loadTargetVector), Vector3.forward);
		Vector3 offsetNormal6 = Vector3.Cross(Vector3.Normalize(loadTargetVector - attackTargetVector), Vector3.forward);

		// The centre fan runs in v from 0 at the centre to 0.34 at the tips, while the outline
		// band sits on the v = 0.5 row; u switches between 0.5 and 1 from one vertex to the next.
		Vector2 attackUVs = new Vector2(0.5f, 0);
		Vector4 graphLineUVs = new Vector4(0.5f, 0.34f, 1, 0.34f);
		Vector4 graphElementColourUVs = new Vector4(0.5f, 0.5f, 1, 0.5f);

		//Graph Elements
		vh.AddVert(Vector3.zero, color, attackUVs);
		// Index 0 is the centre, just added, and indices 1 to 6 are the tips in axis order; the
		// fan triangles depend on this order.
		vh.AddVert(attackTargetVector, color, new Vector2(graphLineUVs.x, graphLineUVs.y));
		vh.AddVert(defenceTargetVector, color, new Vector2(graphLineUVs.z, graphLineUVs.w));
		vh.AddVert(healthTargetVector, color, new Vector2(graphLineUVs.x, graphLineUVs.y));
		vh.AddVert(speedTargetVector, color, new Vector2(graphLineUVs.z, graphLineUVs.w));
		vh.AddVert(powerTargetVector, color, new Vector2(graphLineUVs.x, graphLineUVs.y));
		vh.AddVert(loadTargetVector, color, new Vector2(graphLineUVs.z, graphLineUVs.w));

		// Indices 7 to 18 hold two vertices per edge, each tip shifted outward by elementScale
		// along that edge's perpendicular. Edge k, from tip k to tip k+1 and wrapping to tip 1,
		// gets indices 5+2k and 6+2k, so adjacent edges do not share vertices at a tip.
		vh.AddVert(attackTargetVector + (offsetNormal1 * elementScale), color, new Vector2(graphElementColourUVs.x, graphElementColourUVs.y));
		vh.AddVert(defenceTargetVector + (offsetNormal1 * elementScale), color, new Vector2(graphElementColourUVs.z, graphElementColourUVs.w));
		vh.AddVert(defenceTargetVector + (offsetNormal2 * elementScale), color, new Vector2(graphElementColourUVs.x, graphElementColourUVs.y));
		vh.AddVert(healthTargetVector + (offsetNormal2 * elementScale), color, new Vector2(graphElementColourUVs.z, graphElementColourUVs.w));
		vh.AddVert(healthTargetVector + (offsetNormal3 * elementScale), color, new Vector2(graphElementColourUVs.x, graphElementColourUVs.y));
		vh.AddVert(speedTargetVector + (offsetNormal3 * elementScale), color, new Vector2(graphElementColourUVs.z, graphElementColourUVs.w));
		vh.AddVert(speedTargetVector + (offsetNormal4 * elementScale), color, new Vector2(graphElementColourUVs.x, graphElementColourUVs.y));
		vh.AddVert(powerTargetVector + (offsetNormal4 * elementScale), color, new Vector2(graphElementColourUVs.z, graphElementColourUVs.w));
		vh.AddVert(powerTargetVector + (offsetNormal5 * elementScale), color, new Vector2(graphElementColourUVs.x, graphElementColourUVs.y));
		vh.AddVert(loadTargetVector + (offsetNormal5 * elementScale), color, new Vector2(graphElementColourUVs.z, graphElementColourUVs.w));
		vh.AddVert(loadTargetVector + (offsetNormal6 * elementScale), color, new Vector2(graphElementColourUVs.x, graphElementColourUVs.y));
		vh.AddVert(attackTargetVector + (offsetNormal6 * elementScale), color, new Vector2(graphElementColourUVs.z, graphElementColourUVs.w));

		//Nodes
		Vector3 attackNode = attackTargetVector + Vector3.Normalize(attackTargetVector) * (elementScale * 0.5f);
		// Each node centre sits half an elementScale beyond its tip along the axis. A stat of 0
		// puts the tip at the origin, where Normalize returns zero, so that node is centred on the
		// graph centre.
		Vector3 defenceNode = defenceTargetVector + Vector3.Normalize(defenceTargetVector) * (elementScale * 0.5f);
		Vector3 healthNode = healthTargetVector + Vector3.Normalize(healthTargetVector) * (elementScale * 0.5f);
		Vector3 speedNode = speedTargetVector + Vector3.Normalize(speedTargetVector) * (elementScale * 0.5f);
		Vector3 powerNode = powerTargetVector + Vector3.Normalize(powerTargetVector) * (elementScale * 0.5f);
		Vector3 loadNode = loadTargetVector + Vector3.Normalize(loadTargetVector) * (elementScale * 0.5f);

		// AddNodeVerts treats this as a half-size, so each node square is 4 * elementScale across;
		// the six calls append indices 19 to 42 in axis order.
		float nodeScale = elementScale * 2f;
		AddNodeVerts(vh, attackNode, color, nodeScale);
		AddNodeVerts(vh, defenceNode, color, nodeScale);
		AddNodeVerts(vh, healthNode, color, nodeScale);
		AddNodeVerts(vh, speedNode, color, nodeScale);
		AddNodeVerts(vh, powerNode, color, nodeScale);
		AddNodeVerts(vh, loadNode, color, nodeScale);

		// Centre fan: six triangles from vertex 0 to each pair of consecutive tips, the last
		// wrapping from tip 6 back to tip 1.
		vh.AddTriangle(0, 1, 2);
		vh.AddTriangle(0, 2, 3);
		vh.AddTriangle(0, 3, 4);
		vh.AddTriangle(0, 4, 5);
		vh.AddTriangle(0, 5, 6);
		vh.AddTriangle(0, 6, 1);

		// Outline band: each edge becomes a quad of its two tips and their two outer copies, split
		// into two triangles.
		vh.AddTriangle(1, 7, 2);
		vh.AddTriangle(7, 8, 2);

		vh.AddTriangle(2, 9, 3);
		vh.AddTriangle(9, 10, 3);

		vh.AddTriangle(3, 11, 4);
		vh.AddTriangle(11, 12, 4);

		vh.AddTriangle(4, 13, 5);
		vh.AddTriangle(13, 14, 5);

		vh.AddTriangle(5, 15, 6);
		vh.AddTriangle(15, 16, 6);

		vh.AddTriangle(6, 17, 1);
		vh.AddTriangle(17, 18, 1);

		// Node quads: each square's vertices are bottom-left, top-left, top-right, bottom-right,
		// split along the diagonal from its first to its third vertex.
		vh.AddTriangle(19, 20, 21);
		vh.AddTriangle(19, 21, 22);

		vh.AddTriangle(23, 24, 25);
		vh.AddTriangle(23, 25, 26);

		vh.AddTriangle(27, 28, 29);
		vh.AddTriangle(27, 29, 30);

		vh.AddTriangle(31, 32, 33);
		vh.AddTriangle(31, 33, 34);

		vh.AddTriangle(35, 36, 37);
		vh.AddTriangle(35, 37, 38);

		vh.AddTriangle(39, 40, 41);
		vh.AddTriangle(39, 41, 42);
	}

	//Structure Only
	public static void GenerateDefenseGraphComponent(VertexHelper vh, Color32 color, float scaler, float elementScale, long attack, long attackMax, long defense, long defenseMax, long health, long healthMax, long power, long powerMax) {
		// Four-axis layout for structures. These axes are unit length, so a full ratio reaches
		// exactly scaler from the centre.
		Vector3 attackVector = new Vector3(0, 1);
		Vector3 defenceVector = new Vector3(1, 0);
		Vector3 healthVector = new Vector3(0, -1);
		Vector3 powerVector = new Vector3(-1, 0);

		// Same tip rule as the unit graph; a max of 0 again gives a non-finite position, and a
		// ratio above 1 is not clamped.
		Vector3 attackTargetVector = CalculateTargetVector(attackVector, ((float)attack / attackMax), scaler);
		Vector3 defenceTargetVector = CalculateTargetVector(defenceVector, ((float)defense / defenseMax), scaler);
		Vector3 healthTargetVector = CalculateTargetVector(healthVector, ((float)health / healthMax), scaler);
		Vector3 powerTargetVector = CalculateTargetVector(powerVector, ((float)power / powerMax), scaler);

		// Outward perpendiculars per edge, as in the unit graph. Full attack (0,1) minus full
		// defence (1,0) normalises to (-0.707, 0.707), giving (0.707, 0.707).
		Vector3 offsetNormal1 = Vector3.Cross(Vector3.Normalize(attackTargetVector - defenceTargetVector), Vector3.forward);
		Vector3 offsetNormal2 = Vector3.Cross(Vector3.Normalize(defenceTargetVector - healthTargetVector), Vector3.forward);
		Vector3 offsetNormal3 = Vector3.Cross(Vector3.Normalize(healthTargetVector - powerTargetVector), Vector3.forward);
		Vector3 offsetNormal4 = Vector3.Cross(Vector3.Normalize(powerTargetVector - attackTargetVector), Vector3.forward);

		Vector2 attackUVs = new Vector2(0.5f, 0);
		Vector4 graphLineUVs = new Vector4(0.5f, 0.34f, 1, 0.34f);
		Vector4 graphElementColourUVs = new Vector4(0.5f, 0.5f, 1, 0.5f);

		//Graph Elements
		vh.AddVert(Vector3.zero, color, attackUVs);
		// Vertex 0 is the centre and vertices 1 to 4 are the tips in axis order.
		vh.AddVert(attackTargetVector, color, new Vector2(graphLineUVs.x, graphLineUVs.y));
		vh.AddVert(defenceTargetVector, color, new Vector2(graphLineUVs.z, graphLineUVs.w));
		vh.AddVert(healthTargetVector, color, new Vector2(graphLineUVs.x, graphLineUVs.y));
		vh.AddVert(powerTargetVector, color, new Vector2(graphLineUVs.x, graphLineUVs.y));

		// Indices 5 to 12 hold two outward-shifted vertices per edge; edge k uses 3+2k and 4+2k,
		// with the last edge wrapping from power back to attack.
		vh.AddVert(attackTargetVector + (offsetNormal1 * elementScale), color, new Vector2(graphElementColourUVs.x, graphElementColourUVs.y));
		vh.AddVert(defenceTargetVector + (offsetNormal1 * elementScale), color, new Vector2(graphElementColourUVs.z, graphElementColourUVs.w));
		vh.AddVert(defenceTargetVector + (offsetNormal2 * elementScale), color, new Vector2(graphElementColourUVs.x, graphElementColourUVs.y));
		vh.AddVert(healthTargetVector + (offsetNormal2 * elementScale), color, new Vector2(graphElementColourUVs.z, graphElementColourUVs.w));
		vh.AddVert(healthTargetVector + (offsetNormal3 * elementScale), color, new Vector2(graphElementColourUVs.x, graphElementColourUVs.y));
		vh.AddVert(powerTargetVector + (offsetNormal3 * elementScale), color, new Vector2(graphElementColourUVs.z, graphElementColourUVs.w));
		vh.AddVert(powerTargetVector + (offsetNormal4 * elementScale), color, new Vector2(graphElementColourUVs.x, graphElementColourUVs.y));
		vh.AddVert(attackTargetVector + (offsetNormal4 * elementScale), color, new Vector2(graphElementColourUVs.z, graphElementColourUVs.w));

		//Nodes
		Vector3 attackNode = attackTargetVector + Vector3.Normalize(attackTargetVector) * (elementScale * 0.5f);
		// Node centres lie half an elementScale beyond each tip; the four calls below append
		// indices 13 to 28.
		Vector3 defenceNode = defenceTargetVector + Vector3.Normalize(defenceTargetVector) * (elementScale * 0.5f);
		Vector3 healthNode = healthTargetVector + Vector3.Normalize(healthTargetVector) * (elementScale * 0.5f);
		Vector3 powerNode = powerTargetVector + Vector3.Normalize(powerTargetVector) * (elementScale * 0.5f);

		float nodeScale = elementScale * 2f;
		AddNodeVerts(vh, attackNode, color, nodeScale);
		AddNodeVerts(vh, defenceNode, color, nodeScale);
		AddNodeVerts(vh, healthNode, color, nodeScale);
		AddNodeVerts(vh, powerNode, color, nodeScale);

		// Centre fan over the four tips, wrapping from tip 4 back to tip 1.
		vh.AddTriangle(0, 1, 2);
		vh.AddTriangle(0, 2, 3);
		vh.AddTriangle(0, 3, 4);
		vh.AddTriangle(0, 4, 1);

		// Band quads join a tip, its outer copy, the next tip's outer copy and the next tip.
		vh.AddTriangle(1, 5, 2);
		vh.AddTriangle(5, 6, 2);

		vh.AddTriangle(2, 7, 3);
		vh.AddTriangle(7, 8, 3);

		vh.AddTriangle(3, 9, 4);
		vh.AddTriangle(9, 10, 4);

		vh.AddTriangle(4, 11, 1);
		vh.AddTriangle(11, 12, 1);

		// Node indices are written as offset + 8, so (5 + 8) is 13, the first vertex of the first
		// node. Each node takes four indices, ending at 28 for 29 vertices in total.
		vh.AddTriangle((5 + 8), (6 + 8), (7 + 8));
		vh.AddTriangle((5 + 8), (7 + 8), (8 + 8));

		vh.AddTriangle((9 + 8), (10 + 8), (11 + 8));
		vh.AddTriangle((9 + 8), (11 + 8), (12 + 8));

		vh.AddTriangle((13 + 8), (14 + 8), (15 + 8));
		vh.AddTriangle((13 + 8), (15 + 8), (16 + 8));

		vh.AddTriangle((17 + 8), (18 + 8), (19 + 8));
		vh.AddTriangle((17 + 8), (19 + 8), (20 + 8));
	}

	/// <summary>
	/// Appends one square of half-size scale around centre, in the order bottom-left, top-left,
	/// top-right, bottom-right, with texture coordinates covering u 0 to 0.5 and v 0.5 to 1. Only x
	/// and y are used, so the vertices lie at z = 0. Callers index these four vertices relative to
	/// the running vertex count.
	/// </summary>
	private static void AddNodeVerts(VertexHelper vh, Vector3 centre, Color32 color, float scale) {
		vh.AddVert(new Vector3(centre.x - scale,centre.y - scale), color, new Vector2(0,0.5f));
		vh.AddVert(new Vector3(centre.x - scale,centre.y + scale), color, new Vector2(0,1));
		vh.AddVert(new Vector3(centre.x + scale,centre.y + scale), color, new Vector2(0.5f,1));
		vh.AddVert(new Vector3(centre.x + scale,centre.y - scale), color, new Vector2(0.5f,0.5f));
	}

	//Unit Only
	public static Mesh GenerateUnitGraph(float scaler, float elementScale, long attack, long attackMax, long defense, long defenseMax, long health, long healthMax, long speed, long speedMax, long power, long powerMax, long load, long loadMax) {
		// Builds the same six-axis graph as GenerateUnitGraphComponent, but into a standalone Mesh
		// without vertex colours; vertex order and triangle indices match that method.
		Vector3 attackVector = new Vector3(0, 1);
		Vector3 defenceVector = new Vector3(1, 0.5f);
		Vector3 healthVector = new Vector3(1, -0.5f);
		Vector3 speedVector = new Vector3(0, -1);
		Vector3 powerVector = new Vector3(-1, -0.5f);
		Vector3 loadVector = new Vector3(-1, 0.5f);

		Mesh graphMesh = new Mesh ();

		// Vertices, triangles and texture coordinates are gathered in parallel lists. verts and
		// uvs must end up the same length, 43 here, because Mesh pairs them by index.
		List<Vector3> verts = new List<Vector3> ();
		List<int> tris = new List<int> ();
		List<Vector2> uvs = new List<Vector2> ();

		Vector3 attackTargetVector = CalculateTargetVector(attackVector, ((float)attack / attackMax), scaler);
		Vector3 defenceTargetVector = CalculateTargetVector(defenceVector, ((float)defense / defenseMax), scaler);
		Vector3 healthTargetVector = CalculateTargetVector(healthVector, ((float)health / healthMax), scaler);
		Vector3 speedTargetVector = CalculateTargetVector(speedVector, ((float)speed / speedMax), scaler);
		Vector3 powerTargetVector = CalculateTargetVector(powerVector, ((float)power / powerMax), scaler);
		Vector3 loadTargetVector = CalculateTargetVector(loadVector, ((float)load / loadMax), scaler);

		// Outward edge perpendiculars, computed as in the component version.
		Vector3 offsetNormal1 = Vector3.Cross(Vector3.Normalize(attackTargetVector - defenceTargetVector), Vector3.forward);
		Vector3 offsetNormal2 = Vector3.Cross(Vector3.Normalize(defenceTargetVector - healthTargetVector), Vector3.forward);
		Vector3 offsetNormal3 = Vector3.Cross(Vector3.Normalize(healthTargetVector - speedTargetVector), Vector3.forward);
		Vector3 offsetNormal4 = Vector3.Cross(Vector3.Normalize(speedTargetVector - powerTargetVector), Vector3.forward);
		Vector3 offsetNormal5 = Vector3.Cross(Vector3.Normalize(powerTargetVector - loadTargetVector), Vector3.forward);
		Vector3 offsetNormal6 = Vector3.Cross(Vector3.Normalize(loadTargetVector - attackTargetVector), Vector3.forward);

		//Core Graph
		verts.Add(Vector3.zero);
		verts.Add(attackTargetVector);
		verts.Add(defenceTargetVector);
		verts.Add(healthTargetVector);
		verts.Add(speedTargetVector);
		verts.Add(powerTargetVector);
		verts.Add(loadTargetVector);

		//Graph Elements
		verts.Add(attackTargetVector + (offsetNormal1 * elementScale));
		verts.Add(defenceTargetVector + (offsetNormal1 * elementScale));
		verts.Add(defenceTargetVector + (offsetNormal2 * elementScale));
		verts.Add(healthTargetVector + (offsetNormal2 * elementScale));
		verts.Add(healthTargetVector + (offsetNormal3 * elementScale));
		verts.Add(speedTargetVector + (offsetNormal3 * elementScale));
		verts.Add(speedTargetVector + (offsetNormal4 * elementScale));
		verts.Add(powerTargetVector + (offsetNormal4 * elementScale));
		verts.Add(powerTargetVector + (offsetNormal5 * elementScale));
		verts.Add(loadTargetVector + (offsetNormal5 * elementScale));
		verts.Add(loadTargetVector + (offsetNormal6 * elementScale));
		verts.Add(attackTargetVector + (offsetNormal6 * elementScale));

		//Nodes
		Vector3 attackNode = attackTargetVector + Vector3.Normalize(attackTargetVector) * (elementScale * 0.5f);
		Vector3 defenceNode = defenceTargetVector + Vector3.Normalize(defenceTargetVector) * (elementScale * 0.5f);
		Vector3 healthNode = healthTargetVector + Vector3.Normalize(healthTargetVector) * (elementScale * 0.5f);
		Vector3 speedNode = speedTargetVector + Vector3.Normalize(speedTargetVector) * (elementScale * 0.5f);
		Vector3 powerNode = powerTargetVector + Vector3.Normalize(powerTargetVector) * (elementScale * 0.5f);
		Vector3 loadNode = loadTargetVector + Vector3.Normalize(loadTargetVector) * (elementScale * 0.5f);

		// GetNodeVerts uses 2 * elementScale as the half-size, matching nodeScale in the component
		// version; these calls append indices 19 to 42.
		verts.AddRange(GetNodeVerts(attackNode,elementScale));
		verts.AddRange(GetNodeVerts(defenceNode,elementScale));
		verts.AddRange(GetNodeVerts(healthNode,elementScale));
		verts.AddRange(GetNodeVerts(speedNode,elementScale));
		verts.AddRange(GetNodeVerts(powerNode,elementScale));
		verts.AddRange(GetNodeVerts(loadNode,elementScale));

		//Triangles
		List<int> graphTriangles = new List<int> { 0, 1, 2 };
		tris.AddRange(graphTriangles);
		graphTriangles = new List<int> { 0, 2, 3 };
		tris.AddRange(graphTriangles);
		graphTriangles = new List<int> { 0, 3, 4 };
		tris.AddRange(graphTriangles);
		graphTriangles = new List<int> { 0, 4, 5 };
		tris.AddRange(graphTriangles);
		graphTriangles = new List<int> { 0, 5, 6 };
		tris.AddRange(graphTriangles);
		graphTriangles = new List<int> { 0, 6, 1 };
		tris.AddRange(graphTriangles);

		graphTriangles = new List<int> { 1, 7, 2, 7, 8, 2 };
		tris.AddRange(graphTriangles);
		graphTriangles = new List<int> { 2, 9, 3, 9, 10, 3 };
		tris.AddRange(graphTriangles);
		graphTriangles = new List<int> { 3, 11, 4, 11, 12, 4 };
		tris.AddRange(graphTriangles);
		graphTriangles = new List<int> { 4, 13, 5, 13, 14, 5 };
		tris.AddRange(graphTriangles);
		graphTriangles = new List<int> { 5, 15, 6, 15, 16, 6 };
		tris.AddRange(graphTriangles);
		graphTriangles = new List<int> { 6, 17, 1, 17, 18, 1 };
		tris.AddRange(graphTriangles);

		graphTriangles = new List<int> { 19, 20, 21, 19, 21, 22 };
		tris.AddRange(graphTriangles);
		graphTriangles = new List<int> { 23, 24, 25, 23, 25, 26 };
		tris.AddRange(graphTriangles);
		graphTriangles = new List<int> { 27, 28, 29, 27, 29, 30 };
		tris.AddRange(graphTriangles);
		graphTriangles = new List<int> { 31, 32, 33, 31, 33, 34 };
		tris.AddRange(graphTriangles);
		graphTriangles = new List<int> { 35, 36, 37, 35, 37, 38 };
		tris.AddRange(graphTriangles);
		graphTriangles = new List<int> { 39, 40, 41, 39, 41, 42 };
		tris.AddRange(graphTriangles);

		//UV Data
		Vector2 attackUVs = new Vector2(0.5f, 0);
		Vector2 defenceUVs = new Vector2(0.5f, 0.34f);
		Vector2 defenceColourUVs = new Vector2(1, 0.34f);
		Vector2 healthUVs = new Vector2(0.5f, 0.34f);
		Vector2 speedUVs = new Vector2(0.5f, 0.34f);

		uvs.Add(attackUVs);
		uvs.AddRange(new List<Vector2> { defenceUVs, defenceColourUVs });
		uvs.AddRange(new List<Vector2> { healthUVs, defenceColourUVs});
		uvs.AddRange(new List<Vector2> { speedUVs, defenceColourUVs});

		Vector2 graphElementColourUVs = new Vector2(0.5f, 0.5f);
		Vector2 graphElementColourUVs2 = new Vector2(1, 0.5f);

		uvs.AddRange(new List<Vector2> { graphElementColourUVs, graphElementColourUVs2 });
		uvs.AddRange(new List<Vector2> { graphElementColourUVs, graphElementColourUVs2 });
		uvs.AddRange(new List<Vector2> { graphElementColourUVs, graphElementColourUVs2 });
		uvs.AddRange(new List<Vector2> { graphElementColourUVs, graphElementColourUVs2 });
		uvs.AddRange(new List<Vector2> { graphElementColourUVs, graphElementColourUVs2 });
		uvs.AddRange(new List<Vector2> { graphElementColourUVs, graphElementColourUVs2 });

		// Node squares use the same corner order and coordinates as AddNodeVerts.
		uvs.AddRange(new List<Vector2> { new Vector2(0,0.5f), new Vector2(0,1), new Vector2(0.5f,1), new Vector2(0.5f,0.5f) });
		uvs.AddRange(new List<Vector2> { new Vector2(0,0.5f), new Vector2(0,1), new Vector2(0.5f,1), new Vector2(0.5f,0.5f) });
		uvs.AddRange(new List<Vector2> { new Vector2(0,0.5f), new Vector2(0,1), new Vector2(0.5f,1), new Vector2(0.5f,0.5f) });
		uvs.AddRange(new List<Vector2> { new Vector2(0,0.5f), new Vector2(0,1), new Vector2(0.5f,1), new Vector2(0.5f,0.5f) });
		uvs.AddRange(new List<Vector2> { new Vector2(0,0.5f), new Vector2(0,1), new Vector2(0.5f,1), new Vector2(0.5f,0.5f) });
		uvs.AddRange(new List<Vector2> { new Vector2(0,0.5f), new Vector2(0,1), new Vector2(0.5f,1), new Vector2(0.5f,0.5f) });

		// Vertices are assigned before triangles because Unity checks triangle indices against the
		// current vertex count; setting triangles first would reference vertices that do not exist
		// yet.
		graphMesh.vertices = verts.ToArray ();
		graphMesh.uv = uvs.ToArray ();
		graphMesh.triangles = tris.ToArray ();

		return graphMesh;
	}

	/// <summary>
	/// Returns a two-triangle quad from (0,0) to (width,height) in the x-y plane, each vertex
	/// mapped to the matching corner of the 0 to 1 texture square. vertexOffSet stays 0, so every
	/// index is written directly.
	/// </summary>
	public static Mesh GenerateSquare(float width, float height) {
		int vertexOffSet = 0;
		Vector3 [] newVertices = new Vector3[4];
		newVertices[vertexOffSet + 0] = new Vector3 (0, 0);
		newVertices [vertexOffSet + 1] = new Vector3 (width, 0);
		newVertices [vertexOffSet + 2] = new Vector3 (0, height);
		newVertices [vertexOffSet + 3] = new Vector3 (width, height);

		// Triangles (0,1,2) and (2,1,3) share the diagonal from vertex 1 to vertex 2.
		int [] newTris = new int[6];
		newTris [0] = 0;
		newTris [1] = 1;
		newTris [2] = 2;
		newTris [3] = 2;
		newTris [4] = 1;
		newTris [5] = 3;

		// Texture corners follow vertex corners: vertex 1 at (width, 0) takes (1,0) and vertex 2
		// at (0, height) takes (0,1).
		Vector2 [] newUV = new Vector2[4];
		newUV[vertexOffSet + 0] = Vector2.zero;
		newUV [vertexOffSet + 1] = new Vector2 (1, 0);
		newUV [vertexOffSet + 2] = new Vector2 (0, 1);
		newUV [vertexOffSet + 3] = Vector2.one;

		// As in GenerateUnitGraph, vertices are set before triangles so the indices are in range
		// when assigned.
		Mesh square = new Mesh ();
		square.vertices = newVertices;
		square.triangles = newTris;
		square.uv = newUV;

		return square;
	}

	/// <summary>
	/// Builds a flat band at height y = 0.5 around a diamond-shaped map outline in the x-z plane.
	/// Each of four outer corners, pushed out by bufferSize, is paired with an inner vertex
	/// fadeTileWidth tiles inward. The four bands between neighbouring corners join into a closed
	/// ring. Example: worldWidth 10, worldHeight 8, tile 1 by 0.5 and buffer 2 put the outer
	/// corners at (0, -2), (-10, 4), (2, 11) and (12, 5) in x-z.
	/// </summary>
	public static Mesh GenerateMapEdgeFade(int worldWidth, int worldHeight, float tileWidth, float tileHeight, float bufferSize, int fadeTileWidth) {
		Vector3 nwCorner = new Vector3((-worldHeight*tileWidth) - bufferSize, 0.5f, worldHeight*tileHeight);
		Vector3 seCorner = new Vector3((worldWidth-worldHeight)*tileWidth, 0.5f, bufferSize + ((worldHeight + worldWidth)*tileHeight));
		Vector3 neCorner = new Vector3(bufferSize + worldWidth*tileWidth, 0.5f, worldWidth*tileHeight);

		List<Vector3> verts = new List<Vector3> ();
		// Vertices come in outer/inner pairs: even indices 0, 2, 4, 6 are outer corners and odd
		// indices their inner partners. This first pair lies on the x = 0 line, its inner vertex
		// fadeTileWidth tiles along +z.
		verts.Add (new Vector3 (0, 0.5f, -bufferSize));
		verts.Add(new Vector3(0,0.5f,fadeTileWidth*tileHeight));

		verts.Add(nwCorner);
		// Inner partners step inward along one world axis only: +x for this corner, -z for the
		// next and -x for the last.
		verts.Add (nwCorner + new Vector3 (fadeTileWidth * tileWidth, 0, 0));
		verts.Add(seCorner);
		verts.Add (seCorner + new Vector3 (0, 0, -(fadeTileWidth*tileHeight)));
		verts.Add(neCorner);
		verts.Add (neCorner + new Vector3 (-(fadeTileWidth* tileWidth), 0, 0));

		// v is 0 on every outer vertex and 1 on every inner one, so the texture runs across the
		// band's width. u goes 1, 0, 1, 0 around the corners, so each band spans the full texture
		// width once.
		List<Vector2> uvs = new List<Vector2> ();
		uvs.Add(new Vector2(1,0));
		uvs.Add(new Vector2(1,1));
		uvs.Add(new Vector2(0,0));
		uvs.Add(new Vector2(0,1));
		uvs.Add(new Vector2(1,0));
		uvs.Add(new Vector2(1,1));
		uvs.Add(new Vector2(0,0));
		uvs.Add(new Vector2(0,1));

		// Four quads of two triangles each join pair (0,1) to (2,3), (2,3) to (4,5), (4,5) to
		// (6,7), and (6,7) back to (0,1) to close the ring.
		List<int> tris = new List<int> ();
		//Porch
		tris.Add(0);
		tris.Add (2);
		tris.Add(1);
		tris.Add(1);
		tris.Add (2);
		tris.Add(3);
		//NW
		tris.Add(3);
		tris.Add (2);
		tris.Add(4);
		tris.Add(3);
		tris.Add (4);
		tris.Add(5);
		//SE
		tris.Add(5);
		tris.Add (4);
		tris.Add(6);
		tris.Add(5);
		tris.Add (6);
		tris.Add(7);
		//NE
		tris.Add(7);
		tris.Add (6);
		tris.Add(1);
		tris.Add(1);
		tris.Add (6);
		tris.Add (0);

		// Vertices and texture coordinates go in before triangles so every index is valid when
		// triangles are set.
		Mesh edgeMesh = new Mesh ();
		edgeMesh.vertices = verts.ToArray ();
		edgeMesh.uv = uvs.ToArray ();
		edgeMesh.triangles = tris.ToArray ();

		return edgeMesh;
	}

	/// <summary>
	/// Builds a flat path from the origin to relativeTargetPosition in four submeshes: the stretch
	/// completed up to progress, the remaining stretch, a marker around the target, and a row of
	/// arrow squares. Along the path, u counts tiles of length elementWidth, so a repeating texture
	/// keeps a fixed size whatever the distance. The returned MarchMeshData also carries the
	/// target, the half-width offset and the tile count.
	/// </summary>
	public static MarchMeshData GenerateMarchPath(Vector3 relativeTargetPosition, float progress, float elementWidth, float arrowDistance, float arrowWidth) {
		MarchMeshData marchDataGo = new MarchMeshData ();
		marchDataGo.relativeTargetPosition = relativeTargetPosition;

		// If relativeTargetPosition is zero, Normalize returns zero, so right, the width offset
		// and the distance are all zero and the path collapses to a point. right is horizontal and
		// perpendicular to forward: forward +x gives right +z.
		Vector3 forward = Vector3.Normalize (relativeTargetPosition - Vector3.zero);
		Vector3 right = Vector3.Cross (forward, Vector3.up);

		List<Vector3> verts = new List<Vector3> ();
		// One triangle list per submesh, in the order they are assigned to submeshes 0 to 3.
		List<int>[] tris = new List<int>[4];
		for (int i = 0; i < tris.Length; ++i) {
			tris[i] = new List<int>();
		}
		List<Vector2> uvs = new List<Vector2> ();

		// Offset from the centre line to each edge, half of elementWidth.
		marchDataGo.marchWidthOffset = right * (elementWidth * 0.5f);

		// Point where the completed stretch ends; progress 0.3 puts it 30% of the way. progress is
		// not clamped, so values outside 0 to 1 move it past either end.
		Vector3 completeLine = relativeTargetPosition * progress;

		verts.Add (marchDataGo.marchWidthOffset);
		verts.Add (-marchDataGo.marchWidthOffset);

		// Vertices 2 and 3 end submesh 0, while 4 and 5 at the same positions start submesh 1, so
		// each stretch has its own copies.
		verts.Add (completeLine + marchDataGo.marchWidthOffset);
		verts.Add (completeLine - marchDataGo.marchWidthOffset);

		verts.Add (completeLine + marchDataGo.marchWidthOffset);
		verts.Add (completeLine - marchDataGo.marchWidthOffset);

		verts.Add (relativeTargetPosition + marchDataGo.marchWidthOffset);
		verts.Add (relativeTargetPosition - marchDataGo.marchWidthOffset);

		// Marker vertices 8 to 11 form a diamond around the target along fixed world axes,
		// reaching 2 * elementWidth in x and elementWidth in z on each side, so it does not turn
		// with the path direction.
		verts.Add (relativeTargetPosition - new Vector3(elementWidth * 2, 0, 0));
		verts.Add (relativeTargetPosition + new Vector3(0, 0, elementWidth));

		verts.Add (relativeTargetPosition + new Vector3(elementWidth * 2, 0, 0));
		verts.Add (relativeTargetPosition - new Vector3(0, 0, elementWidth));

		float distance = Vector3.Distance (Vector3.zero, relativeTargetPosition);

		// Path length in tiles, used as u. Example: target (10,0,0), elementWidth 0.5 and progress
		// 0.3 give 20 tiles, with u running 0 to 6 on the completed stretch and 6 to 20 on the
		// rest. elementWidth 0 makes this infinite or NaN.
		marchDataGo.numTiles = distance / elementWidth;

		float amountCompleted = marchDataGo.numTiles * progress;
		float amountNotCompleted = marchDataGo.numTiles - amountCompleted;

		// v is 1 on the +right edge and 0 on the -right edge of both stretches.
		uvs.Add(new Vector2(0,1));
		uvs.Add(new Vector2(0,0));

		uvs.Add(new Vector2(amountCompleted,1));
		uvs.Add(new Vector2(amountCompleted,0));

		uvs.Add(new Vector2(amountCompleted,1));
		uvs.Add(new Vector2(amountCompleted,0));

		uvs.Add(new Vector2(amountCompleted + amountNotCompleted,1));
		uvs.Add(new Vector2(amountCompleted + amountNotCompleted,0));


		// The target marker maps the full 0 to 1 texture square over its four vertices.
		uvs.Add(new Vector2(0,0));
		uvs.Add(new Vector2(0,1));
		uvs.Add(new Vector2(1,1));
		uvs.Add(new Vector2(1,0));


		// Submesh 0 is the completed stretch and submesh 1 the remaining one, each a quad of two
		// triangles; submesh 2 is the marker.
		tris[0].Add (0);
		tris[0].Add (2);
		tris[0].Add (1);
		tris[0].Add (1);
		tris[0].Add (2);
		tris[0].Add (3);

		tris[1].Add (4);
		tris[1].Add (6);
		tris[1].Add (5);
		tris[1].Add (5);
		tris[1].Add (6);
		tris[1].Add (7);

		tris[2].Add (8);
		tris[2].Add (9);
		tris[2].Add (10);

		tris[2].Add (8);
		tris[2].Add (10);
		tris[2].Add (11);


		//Go up to but not including last arrow.
		int numArrows = Mathf.RoundToInt (distance / arrowDistance);

		// Arrow vertices start after the twelve path and marker vertices.
		int currentVert = verts.Count;

		for (int i = 1; i < numArrows; ++i) {
			// Arrows are lifted one unit by Vector3.up, and each is a square of half-size
			// arrowWidth aligned with forward and right.
			Vector3 arrowCentrePos = (forward * (i * arrowDistance)) + Vector3.up;

			verts.Add(arrowCentrePos + (right * arrowWidth) - (forward * arrowWidth));
			verts.Add(arrowCentrePos - (right * arrowWidth) - (forward * arrowWidth));
			verts.Add(arrowCentrePos - (right * arrowWidth) + (forward * arrowWidth));
			verts.Add(arrowCentrePos + (right * arrowWidth) + (forward * arrowWidth));

			// Each arrow maps the full 0 to 1 texture square; its two triangles split the square
			// along the diagonal from its first to its third vertex.
			uvs.Add(new Vector2(0,0));
			uvs.Add(new Vector2(0,1));
			uvs.Add(new Vector2(1,1));
			uvs.Add(new Vector2(1,0));

			tris[3].Add(currentVert);
			tris[3].Add(currentVert + 2);
			tris[3].Add(currentVert + 1);

			tris[3].Add(currentVert);
			tris[3].Add(currentVert + 3);
			tris[3].Add(currentVert + 2);

			currentVert +=4;
		}

		// Vertices and uvs are set before the submesh triangles so every index is checked against
		// the full vertex list.
		marchDataGo.mesh.vertices = verts.ToArray ();
		marchDataGo.mesh.uv = uvs.ToArray ();
		// subMeshCount must be 4 before SetTriangles can fill submeshes 0 to 3.
		marchDataGo.mesh.subMeshCount = 4;

		for (int i = 0; i < marchDataGo.mesh.subMeshCount; ++i) {
			marchDataGo.mesh.SetTriangles(tris[i], i);
		}

		return marchDataGo;
	}

	/// <summary>
	/// Returns the four corners of a node square of half-size 2 * elementScale at z = 0, in the
	/// same bottom-left, top-left, top-right, bottom-right order as AddNodeVerts, so both fit the
	/// same triangle pattern.
	/// </summary>
	private static List<Vector3> GetNodeVerts(Vector3 nodeCentre, float elementScale) {
		return new List<Vector3>{
			new Vector3(nodeCentre.x - elementScale * 2f, nodeCentre.y - elementScale * 2f), new Vector3(nodeCentre.x - elementScale * 2f, nodeCentre.y + elementScale * 2f), new Vector3(nodeCentre.x + elementScale * 2f, nodeCentre.y + elementScale * 2f), new Vector3(nodeCentre.x + elementScale * 2f, nodeCentre.y - elementScale * 2f)
		};
	}

	/// <summary>
	/// Scales an axis by a stat ratio and the overall graph size: axis (0,1), ratio 0.5 and scaler
	/// 4 put the tip at (0,2).
	/// </summary>
	private static Vector3 CalculateTargetVector(Vector3 maxVector, float fraction, float scaler) {
		return maxVector * fraction * scaler;
	}
}
