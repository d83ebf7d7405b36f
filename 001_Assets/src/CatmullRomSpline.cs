using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class SplineControlPoint<T> where T : class
{
	public T data;
	public SerializableVector3 pos; 

	public SplineControlPoint(Vector3 pos, T customData = null)
	{
		this.pos = pos;
		this.data = customData;
	}
}
/// <summary>
/// Spline class, built of SplineControlPoints. This class is used to generate
/// a path from control points, with a SplineTraveller being the object that can
/// move along the spline.
/// 
/// This spline should be made with data structures that abstract the outside
/// engine as much as possible. It should only be using data structures like
/// SplineControlPoint to represent the basic control points, along with 
/// SplineTraveller to give physical motion to the entity, which takes in
/// consideration of spline properties.
/// 
/// A line travels from t==0 to t==1, while using the last 4 points in the control
/// setup. CatmullRom requires p0, p1, p2, p3 to be in a position in space, combined
/// to make a connected point from p1 to p2. p0 and p3 on their own do not contribute
/// to the rendered line. 
/// </summary>
[Serializable]
public class CatmullRomSpline<T> where T : class
{
	/// <summary>
	/// Shared scratch traveler used by segment splitting and distance queries; it overwrites its
	/// own state on every call.
	/// </summary>
	private SplineTraveler<T> internalSplineTraveler;

	//CatmullRom needs 4 control points at any given time. 
	public List<SplineControlPoint<T>> controlPointsList = new List<SplineControlPoint<T>>();

	//Sets if this spline loops
	public bool isLooping = true;

	private List<Vector3> newPoints = new List<Vector3>(5);

	public CatmullRomSpline(bool looping)
	{
		// The constructor argument is ignored, so every spline starts non-looping.
		isLooping = false;       //Force looping off so it is always off.
		internalSplineTraveler = new SplineTraveler<T>(this);
	}

	public void ClearControlPoints()
	{
		controlPointsList.Clear();
	}

	//Add a control point of data type T
	public void AddControlPoint(Vector3 pos, T data = null, int At = -1)
	{
		// -1 appends; any other value inserts before that index and shifts later points.
		if (At != -1)
		{
			controlPointsList.Insert(At, new SplineControlPoint<T>(pos, data));
		}
		else
		{
			controlPointsList.Add(new SplineControlPoint<T>(pos, data));
		}
	}

	/// <summary>
	/// Finds the control point index given an SplineControlPoint
	/// </summary>
	/// <param name="controlPoint">control point to search for</param>
	/// <returns>the found point, otherwise -1</returns>
	public int FindControlPointIndex(SplineControlPoint<T> controlPoint)
	{
		return controlPointsList.FindIndex(
			delegate(SplineControlPoint<T> ptn)
			{
				return controlPoint == ptn;
			});
	}

	/// <summary>
	/// Check for whether the spline contains enough information to generate
	/// a proper spline or not.
	/// </summary>
	public bool Valid()
	{
		return controlPointsList.Count >= 4;
	}

	/// <summary>
	/// When traveling one spline
	/// </summary>
	/// <returns>The control point index.</returns>
	public int LastUsefulControlPointIndex()
	{
		// The last two points only shape the curve, so traversal stops before index Count-2.
		return controlPointsList.Count - 2;
	}

	/// <summary>
	/// Gets the control point.
	/// </summary>
	/// <returns>The control point.</returns>
	/// <param name="index">Index.</param>
	public SplineControlPoint<T> GetControlPoint(int index)
	{
		return controlPointsList[index];
	}

	/// <summary>
	/// Splits the spline into length segments.
	/// </summary>
	/// <param name="startControlPoint">Start control point.</param>
	/// <param name="length">Length.</param>
	public void SplitSplineIntoLengthSegments(int startControlPoint, float length)
	{
		newPoints.Clear();
		internalSplineTraveler.SetControlPoint(startControlPoint);
		internalSplineTraveler.SetTime(0.0);

		while (true)
		{
			// Each step advances by one length along the curve; the loop ends once the traveler
			// leaves the starting segment or reaches the end.
			Vector3 newPoint = internalSplineTraveler.Travel(length, 0.01);
			if (internalSplineTraveler.AtEnd() || internalSplineTraveler.GetControlPoint() != startControlPoint)
				break;

			newPoints.Add(newPoint);
		}

		if (newPoints.Count > 0)
		{
			// The final point falls short of a full length, so it is dropped to keep spacing even.
			newPoints.RemoveAt(newPoints.Count - 1); //last point will not be even
		}

		foreach (Vector3 newPoint in newPoints)
		{
			// Inserting right after the previous new point keeps the points in travel order within
			// the original segment.
			++startControlPoint;
			AddControlPoint(newPoint, null, startControlPoint);
		}
	}

	//For debuging and visualization in SceneView with Gizmos.
	public void DisplayCatmullRomSpline(int pos)
	{
		//Catmull-Rom Spline requires at least 4 points to draw a curve, but we want to draw from point 1 to 2
		Vector3 p0 = controlPointsList[ClampListPos(pos - 1)].pos;
		Vector3 p1 = controlPointsList[pos].pos;
		Vector3 p2 = controlPointsList[ClampListPos(pos + 1)].pos;
		Vector3 p3 = controlPointsList[ClampListPos(pos + 2)].pos;

		//The start position of the line
		Vector3 lastPos = Vector3.zero;

		//The spline's resolution
		//Make sure it's is adding up to 1, so 0.3 will give a gap, but 0.2 will work.
		float resolution = 0.01f;

		//Draw spline from point 1 to point 2
		for (float t = 0; t < 1; t += resolution)
		{
			Vector3 newPos = ReturnCatmullRom(t, p0, p1, p2, p3);

			// Float accumulation means t rarely hits 1 exactly, so a final line to p2 closes the
			// gap.
			if (t == 0)
			{
				lastPos = newPos;
			}
			else
			{
				Gizmos.DrawLine(lastPos, newPos);
				lastPos = newPos;
			}
		}

		//Draw last line to make sure spline is connected properly

		Gizmos.DrawLine(lastPos, p2);
	}

	/// <summary>
	/// Gets the position in the line.
	/// </summary>
	/// <returns>The control point.</returns>
	/// <param name="pos">Position.</param>
	/// <param name="t">T index in the whole Spline</param>
	public Vector3 GetPosition(int pos, float t)
	{
		//Catmull-Rom Spline requires at least 4 points to draw a curve, but we want to draw from point 1 to 2
		Vector3 p0 = controlPointsList[ClampListPos(pos - 1)].pos;
		Vector3 p1 = controlPointsList[pos].pos;
		Vector3 p2 = controlPointsList[ClampListPos(pos + 1)].pos;
		Vector3 p3 = controlPointsList[ClampListPos(pos + 2)].pos;

		return ReturnCatmullRom(t, p0, p1, p2, p3);
	}

	/// <summary>
	/// Clamps the list position
	/// </summary>
	private int ClampListPos(int pos)
	{
		// Wraps an index by one list length, so -1 maps to the last point; indices more than one
		// length away are not wrapped.
		if (pos < 0)
		{
			pos = pos + controlPointsList.Count;
		}
		else if (pos > controlPointsList.Count - 1)
		{
			pos = pos - (controlPointsList.Count);
		}
		return pos;
	}

	/// <summary>
	/// Returns a position between 4 Vector3 with Catmull-Rom spline algorithm
	/// </summary>
	/// <param name="t">T</param>
	/// <param name="p0">P0</param>
	/// <param name="p1">P1</param>
	/// <param name="p2">P2</param>
	/// <param name="p3">P3</param>
	public Vector3 ReturnCatmullRom(float t, Vector3 p0, Vector3 p1, Vector3 p2, Vector3 p3)
	{
		//The coefficients of the cubic polynomial (except the 0.5f * which I added later for performance)
		Vector3 a = 2f * p1;
		// With p0..p3 at 0,1,2,3 on a line and t 0.5, this yields 1.5, halfway between p1 and p2.
		Vector3 b = p2 - p0;
		Vector3 c = 2f * p0 - 5f * p1 + 4f * p2 - p3;
		Vector3 d = -p0 + 3f * p1 - 3f * p2 + p3;

		//The cubic polynomial: a + b * t + c * t^2 + d * t^3
		Vector3 pos = 0.5f * (a + b * t + c * (t * t) + d * (t * t * t));

		return pos;
	}

	/// <summary>
	/// Calculates the rough distance to end.
	/// </summary>
	/// <returns>The rough distance to end.</returns>
	public float RoughDistanceToEnd(SplineTraveler<object> traveler, float maxCheckDistance)
	{
		internalSplineTraveler.SetControlPoint(traveler.GetControlPoint());
		internalSplineTraveler.SetTime(traveler.GetTime());

		// A coarse 0.1 step trades accuracy for speed, and the scratch traveler leaves the passed
		// traveler unmoved.
		return (float)internalSplineTraveler.TravelDist(maxCheckDistance, 0.1);
	}

	public void DrawGizmo()
	{
		// Draw control points
		Gizmos.color = Color.black;
		for (int i = 0; i < controlPointsList.Count; ++i)
		{
			Gizmos.DrawWireSphere(controlPointsList[i].pos, 0.3f);
		}

		for (int i = 0; i < controlPointsList.Count; ++i)
		{
			// Without looping, the first and last two points have no full four-point neighbourhood
			// to draw from.
			if (i == 0 || i == controlPointsList.Count - 2 || i == controlPointsList.Count - 1)
			{
				if (!isLooping) continue;
			}
			DisplayCatmullRomSpline(i);
		}
	}
}

/// <summary>
/// Spline traveler is an object that sits on a CatmullRom spline,
/// and can move along the spline.
/// </summary>
[Serializable]
public class SplineTraveler<T> where T : class
{
	private int controlPoint;    //Current control point (point 1 of 4 for the current position)
	private double t;              //Current t between control point 1 and 2
	private CatmullRomSpline<T> s;

	/// <summary>
	/// Initializes the traveler, storing the spline, so supplying a spline is required
	/// at this point in time.
	/// </summary>
	/// <param name="spline">Spline to travel on</param>
	public SplineTraveler(CatmullRomSpline<T> spline)
	{
		s = spline;
		Reset();
	}

	/// <summary>
	/// Gets the associated spline
	/// </summary>
	/// <returns>The spline.</returns>
	public CatmullRomSpline<T> GetSpline()
	{
		return s;
	}

	/// <summary>
	/// Resets this traveler back to the start of
	/// the spline
	/// </summary>
	public void Reset()
	{
		t = 0.0;
		// Starts at 1 so index 0 can serve as p0 for the first segment.
		controlPoint = 1;

		// Set NOT to 0.
		// Catmull-Room needs 4 points.
		// Spline uses 0 position as the 1st
		// point to do calculation with.
	}

	/// <summary>
	/// Gets the current position on the spline.
	/// </summary>
	/// <returns>The position.</returns>
	public Vector3 GetPosition()
	{
		return s.GetPosition(controlPoint, (float)t);
	}

	/// <summary>
	/// Gets the forward.
	/// </summary>
	/// <returns>The forward.</returns>
	public Vector3 GetForward()
	{
		// Forward is a finite difference over 0.001 of t, not an analytic tangent.
		return (s.GetPosition(controlPoint, (float)t + 0.001f) - s.GetPosition(controlPoint, (float)t)).normalized;
	}

	/// <summary>
	/// Sets the t time for the traveler
	/// </summary>
	/// <param name="time">Time t. Range 0 to 1</param>
	public void SetTime(double time)
	{
		t = time;
	}

	/// <summary>
	/// Gets the t time
	/// </summary>
	/// <returns>The time.</returns>
	public double GetTime()
	{
		return t;
	}

	/// <summary>
	/// Sets the control point.
	/// </summary>
	/// <param name="cPoint">Control point.</param>
	public void SetControlPoint(int cPoint)
	{
		controlPoint = cPoint;
	}

	/// <summary>
	/// Gets the control point.
	/// </summary>
	/// <returns>The control point.</returns>
	public int GetControlPoint()
	{
		return controlPoint;
	}

	/// <summary>
	/// Gets the last control point
	/// </summary>
	/// <returns>The last control point.</returns>
	public SplineControlPoint<T> GetLastControlPoint()
	{
		return s.GetControlPoint(s.LastUsefulControlPointIndex());
	}

	/// <summary>
	/// Travel the specified distance, using the step value.
	/// The step value represents the rate at which the precise
	/// way points on the spline are chosen. Lower the step, some
	/// more accurate the spline traveling is to the actual distance.
	/// However, this will increase calculation time.
	/// </summary>
	/// <returns>The travel.</returns>
	/// <param name="distance">distance to travel along spline.</param>
	/// <param name="step">Step.</param>
	public Vector3 Travel(double distance, double step = 0.01)
	{
		double posLength = 0.0;
		Vector3 lastPosition = s.GetPosition(controlPoint, (float)t);

		while (posLength < distance)
		{
			t += step;

			// Overflow of t carries into the next segment, so one call can cross several control
			// points.
			if (t > 1)
			{
				t -= 1;
				controlPoint += 1;
			}

			// Reaching the last usable segment clamps to its end (t 1), which AtEnd detects.
			if (controlPoint >= s.LastUsefulControlPointIndex())
			{
				controlPoint = s.LastUsefulControlPointIndex() - 1;
				t = 1;

				return s.GetPosition(controlPoint, (float)t);
			}

			Vector3 newPos = s.GetPosition(controlPoint, (float)t);
			float dist = Vector3.Distance(lastPosition, newPos);
			posLength += dist;

			if (posLength >= distance)
			{
				double over = posLength - distance;
				// Backs t off in proportion to the overshoot on the last step, assuming the chord
				// is linear over one step.
				t -= over / dist * step;
				newPos = s.GetPosition(controlPoint, (float)t);
			}

			lastPosition = newPos;
		}

		return lastPosition;
	}

	//Travel a distance along the spline and return the distance traveled
	public double TravelDist(double distance, double step = 0.01)
	{
		double posLength = 0.0;
		Vector3 lastPosition = s.GetPosition(controlPoint, (float)t);

		int itt = 0;
		while (posLength < distance)
		{
			t += step;

			if (t > 1)
			{
				t -= 1;
				controlPoint += 1;
			}

			if (controlPoint >= s.LastUsefulControlPointIndex())
			{
				controlPoint = s.LastUsefulControlPointIndex() - 1;
				t = 1;

				return posLength;
			}

			Vector3 newPos = s.GetPosition(controlPoint, (float)t);
			posLength += Vector3.Distance(lastPosition, newPos);

			lastPosition = newPos;
			itt++;
		}

		return posLength;
	}

	/// <summary>
	/// Gets the next control point of the spline to be traveled to
	/// </summary>
	/// <returns>The control point.</returns>
	public SplineControlPoint<T> NextControlPoint()
	{
		return s.GetControlPoint(controlPoint + 1);
	}

	/// <summary>
	/// Gets whether t == 1
	/// </summary>
	/// <returns><c>true</c>.</returns>
	public bool AtEnd()
	{
		// Exact comparison works because the clamp assigns t = 1 directly.
		return controlPoint == s.LastUsefulControlPointIndex() - 1 && t == 1;
	}
}
