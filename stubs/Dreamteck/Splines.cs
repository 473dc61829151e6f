// Stand-in for the Dreamteck Splines plug-in (Dreamteck.Splines): a path is a SplineComputer with
// a polyline of world points. A SplineFollower moves along it by followSpeed units a second while
// autoFollow and raises onEndReached at the end; a SplineProjector gives the percent of the point
// of the path nearest its own transform.
// onEndReached is a plain Action: the project declares its own SplineReachHandler in src/, which
// this assembly cannot see, and its handlers bind to either.
using System;
using UnityEngine;

namespace Dreamteck.Splines
{
	public class SplineComputer : MonoBehaviour
	{
		public Vector3[] points = new Vector3[0];

		internal float Length
		{
			get
			{
				float length = 0;
				for (int i = 1; i < points.Length; i++) length += Vector3.Distance(points[i - 1], points[i]);
				return length;
			}
		}

		internal Vector3 Evaluate(double percent)
		{
			if (points.Length == 0) return transform.position;
			float target = (float)Math.Max(0, Math.Min(1, percent)) * Length;
			for (int i = 1; i < points.Length; i++)
			{
				float segment = Vector3.Distance(points[i - 1], points[i]);
				if (target <= segment && segment > 0) return Vector3.Lerp(points[i - 1], points[i], target / segment);
				target -= segment;
			}
			return points[points.Length - 1];
		}

		internal double Project(Vector3 position)
		{
			float length = Length;
			if (length <= 0) return 0;
			float best = float.MaxValue, bestAt = 0, walked = 0;
			for (int i = 1; i < points.Length; i++)
			{
				Vector3 a = points[i - 1], d = points[i] - a;
				float segment = d.magnitude;
				float t = segment > 0 ? Mathf.Clamp01(Vector3.Dot(position - a, d) / (segment * segment)) : 0;
				float distance = Vector3.Distance(position, a + d * t);
				if (distance < best) { best = distance; bestAt = walked + t * segment; }
				walked += segment;
			}
			return bestAt / length;
		}
	}

	public class SplineResult
	{
		public double percent;
		public Vector3 position;
	}

	public class SplineFollower : MonoBehaviour
	{
		public SplineComputer computer;
		public bool autoFollow = true;
		public float followSpeed = 1f;
		public event Action onEndReached;

		double m_percent;
		bool m_endReached;

		void Start() => Place();

		void Update()
		{
			if (!autoFollow || computer == null) return;
			float length = computer.Length;
			if (length <= 0) return;
			m_percent = Math.Min(1, Math.Max(0, m_percent + followSpeed * Time.deltaTime / length));
			Place();
			if (m_percent >= 1 && !m_endReached)
			{
				m_endReached = true;
				onEndReached?.Invoke();
			}
		}

		public void SetResultPercent(double percent)
		{
			m_percent = Math.Min(1, Math.Max(0, percent));
			m_endReached = m_percent >= 1;
			Place();
		}

		void Place()
		{
			if (computer != null && computer.points.Length > 0) transform.position = computer.Evaluate(m_percent);
		}
	}

	public class SplineProjector : MonoBehaviour
	{
		public SplineComputer computer;

		public SplineResult projectResult
		{
			get
			{
				Vector3 position = transform.position;
				if (computer == null) return new SplineResult { position = position };
				double percent = computer.Project(position);
				return new SplineResult { percent = percent, position = computer.Evaluate(percent) };
			}
		}
	}
}
