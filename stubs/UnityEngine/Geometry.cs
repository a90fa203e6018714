// Stand-in for UnityEngine: Rect, Bounds and Ray.
namespace UnityEngine
{
	public struct Rect
	{
		float _x, _y, _w, _h;
		public Rect(float x, float y, float width, float height) { _x = x; _y = y; _w = width; _h = height; }
		public float x { get => _x; set => _x = value; }
		public float y { get => _y; set => _y = value; }
		public float width { get => _w; set => _w = value; }
		public float height { get => _h; set => _h = value; }
		public override string ToString() => string.Format("(x:{0:F2}, y:{1:F2}, width:{2:F2}, height:{3:F2})", _x, _y, _w, _h);
	}

	public struct Bounds
	{
		Vector3 _center, _extents;
		public Bounds(Vector3 center, Vector3 size) { _center = center; _extents = size * 0.5f; }
		public Vector3 center { get => _center; set => _center = value; }
		public Vector3 size { get => _extents * 2; set => _extents = value * 0.5f; }
		public Vector3 extents { get => _extents; set => _extents = value; }
		public Vector3 min => _center - _extents;
		public Vector3 max => _center + _extents;
		public bool Contains(Vector3 p) => p.x >= min.x && p.x <= max.x && p.y >= min.y && p.y <= max.y && p.z >= min.z && p.z <= max.z;
		public bool Intersects(Bounds b) => min.x <= b.max.x && max.x >= b.min.x && min.y <= b.max.y && max.y >= b.min.y && min.z <= b.max.z && max.z >= b.min.z;

		// Slab test: distance along the ray to the box, or false when missed.
		public bool IntersectRay(Ray ray, out float distance)
		{
			double tmin = double.NegativeInfinity, tmax = double.PositiveInfinity;
			for (int i = 0; i < 3; i++) {
				double o = ray.origin[i], d = ray.direction[i], lo = min[i], hi = max[i];
				if (System.Math.Abs(d) < 1e-12) {
					if (o < lo || o > hi) { distance = 0; return false; }
				} else {
					double t1 = (lo - o) / d, t2 = (hi - o) / d;
					if (t1 > t2) { double t = t1; t1 = t2; t2 = t; }
					tmin = System.Math.Max(tmin, t1); tmax = System.Math.Min(tmax, t2);
					if (tmin > tmax) { distance = 0; return false; }
				}
			}
			if (tmax < 0) { distance = 0; return false; }
			distance = (float)System.Math.Max(tmin, 0);
			return true;
		}
		public bool IntersectRay(Ray ray) => IntersectRay(ray, out _);
		public override string ToString() => string.Format("Center: {0}, Extents: {1}", _center, _extents);
	}

	public struct Ray
	{
		Vector3 _origin, _direction;
		public Ray(Vector3 origin, Vector3 direction) { _origin = origin; _direction = direction.normalized; }
		public Vector3 origin { get => _origin; set => _origin = value; }
		public Vector3 direction { get => _direction; set => _direction = value.normalized; }
		public Vector3 GetPoint(float distance) => _origin + _direction * distance;
		public override string ToString() => string.Format("Origin: {0}, Dir: {1}", _origin, _direction);
	}
}
