/*
 * Curves that map a parameter t from 0 to 1 to a point, read through IEvaluatable.Evaluate.
 * ParabolicCurve is a straight interpolation lifted by an arch, and BounceCurve chains such
 * arches, each shorter and lower by the bounciness factor.
 */
using UnityEngine;

public class BounceCurve : IEvaluatable
{
		private Vector3 _startPoint;
		private Vector3 _endPoint;
		private float _height;
		private int _bounceCount;
		private float _bounciness;

		public BounceCurve (Vector3 startPoint, Vector3 endPoint, float height, int bounceCount, float bounciness)
		{
				_startPoint = startPoint;
				_endPoint = endPoint;
				_height = height;
				_bounceCount = bounceCount;
				_bounciness = bounciness;
		}

		public Vector3 startPoint { get { return _startPoint; } set { _startPoint = value; } }

		public Vector3 endPoint { get { return _endPoint; } set { _endPoint = value; } }

		public float height { get { return _height; } set { _height = value; } }

		public int bounceCount { get { return _bounceCount; } set { _bounceCount = value; } }

		public float bounciness { get { return _bounciness; } set { _bounciness = value; } }

		public static Vector3 CurveFunction (Vector3 startPoint, Vector3 endPoint, float height, int bounceCount, float bounciness, float t)
		{
				// Sum of bounciness^i for i below bounceCount, used to split the distance. For
				// example, 2 bounces at 0.5 give 1.5, so the first arch covers 1/1.5 = 2/3 of the
				// way at full height and the second covers the last third at half height.
				float base_t = bounciness == 1 ? bounceCount : (Mathf.Pow (bounciness, bounceCount) - 1) / (bounciness - 1);
				float dest_t = 0;
				float next_t = dest_t;
				float start_t, end_t = dest_t;
				for (int i=0; i<bounceCount; i++) {
						float posheight = Mathf.Pow (bounciness, i);
						start_t = end_t;
						// Time is split into equal slices per bounce, while distance is split by
						// the geometric weights.
						end_t += 1 / (float)bounceCount;
						dest_t = next_t;
						next_t += posheight / base_t;
						if (t <= end_t) {
								Vector3 localstart = Vector3.Lerp (startPoint, endPoint, dest_t);
								Vector3 localend = Vector3.Lerp (startPoint, endPoint, next_t);
								// The first arch starts at startPoint's height, and later arches
								// start and end at endPoint's height.
								if (i <= 0) {
										localend.y = endPoint.y;
								} else {
										localstart.y = endPoint.y;
										localend.y = endPoint.y;
								}
								// Rescales t within its own slice to 0..1.
								float local_t = (t - start_t) / (1 / (float)bounceCount);
								return ParabolicCurve.CurveFunction (localstart, localend, height * posheight, local_t);
						}
				}
				// Reached for t past the last slice, or when bounceCount is 0.
				return endPoint;
		}

		// IEvaluatable
		public Vector3 Evaluate (float t)
		{
				return CurveFunction (_startPoint, _endPoint, _height, _bounceCount, _bounciness, t);
		}
}

public class ParabolicCurve : IEvaluatable
{
		private Vector3 _startPoint;
		private Vector3 _endPoint;
		private float _height;
	
		public ParabolicCurve (Vector3 startPoint, Vector3 endPoint, float height)
		{
				_startPoint = startPoint;
				_endPoint = endPoint;
				_height = height;
		}

		public Vector3 startPoint { get { return _startPoint; } set { _startPoint = value; } }

		public Vector3 endPoint { get { return _endPoint; } set { _endPoint = value; } }

		public float height { get { return _height; } set { _height = value; } }
	
		public static Vector3 CurveFunction (Vector3 startPoint, Vector3 endPoint, float height, float t)
		{
				var position = Vector3.Lerp (startPoint, endPoint, t);	

				float x = t * 2 - 1; // x=[-1,1]
				// The arch factor 1 - x*x is 0 at t = 0 and t = 1 and peaks at 1 when t = 0.5, so
				// t = 0.25 gives 0.75 * height. Lerp clamps t but this term does not, so outside
				// 0..1 the offset turns negative.
				position.y += (1 - x * x) * height;

				return position;
		}

		// IEvaluatable
		public Vector3 Evaluate (float t)
		{
				return CurveFunction (_startPoint, _endPoint, _height, t);
		}
}
