// Stands in for the Triangulator helper script: ear-clipping triangulation of a simple polygon outline.
using System.Collections.Generic;
using UnityEngine;

public class Triangulator {

	Vector2[] points;

	public Triangulator (Vector2[] points) {
		this.points = points;
	}

	/// <summary>
	/// Three indices into the outline a triangle, covering the polygon whichever way the outline
	/// winds. Each triangle is given clockwise, the side a camera looking along +z sees.
	/// </summary>
	public int[] Triangulate () {
		List<int> indices = new List<int>();
		int n = points.Length;
		if (n < 3)
			return indices.ToArray();

		// Work on the outline counter-clockwise.
		List<int> v = new List<int>();
		if (Area() >= 0) {
			for (int i = 0; i < n; i++)
				v.Add(i);
		} else {
			for (int i = n - 1; i >= 0; i--)
				v.Add(i);
		}

		int misses = 0;
		int at = 0;
		while (v.Count > 3 && misses < v.Count) {
			int prev = v[(at + v.Count - 1) % v.Count];
			int cur = v[at];
			int next = v[(at + 1) % v.Count];
			float turn = Cross(points[prev], points[cur], points[next]);
			if (turn == 0) {
				// A vertex on a straight line adds no area.
				v.RemoveAt(at);
				misses = 0;
			} else if (turn > 0 && IsEar(prev, cur, next, v)) {
				indices.Add(prev);
				indices.Add(next);
				indices.Add(cur);
				v.RemoveAt(at);
				misses = 0;
			} else {
				at++;
				misses++;
			}
			if (at >= v.Count)
				at = 0;
		}
		if (v.Count == 3 && Cross(points[v[0]], points[v[1]], points[v[2]]) != 0) {
			indices.Add(v[0]);
			indices.Add(v[2]);
			indices.Add(v[1]);
		}
		return indices.ToArray();
	}

	float Area () {
		float a = 0;
		for (int i = 0, j = points.Length - 1; i < points.Length; j = i++)
			a += points[j].x * points[i].y - points[i].x * points[j].y;
		return a * 0.5f;
	}

	static float Cross (Vector2 a, Vector2 b, Vector2 c) {
		return (b.x - a.x) * (c.y - a.y) - (b.y - a.y) * (c.x - a.x);
	}

	bool IsEar (int a, int b, int c, List<int> v) {
		foreach (int i in v) {
			if (i == a || i == b || i == c)
				continue;
			Vector2 p = points[i];
			if (Same(p, points[a]) || Same(p, points[b]) || Same(p, points[c]))
				continue;
			if (Cross(points[a], points[b], p) >= 0 && Cross(points[b], points[c], p) >= 0 && Cross(points[c], points[a], p) >= 0)
				return false;
		}
		return true;
	}

	static bool Same (Vector2 p, Vector2 q) {
		return p.x == q.x && p.y == q.y;
	}
}
