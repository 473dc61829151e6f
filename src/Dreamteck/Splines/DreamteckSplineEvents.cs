using Dreamteck.Splines;

/// <summary>
/// A script for storing delegates related to spline events.
/// </summary>
namespace Dreamteck.Splines
{
    /// <summary>
    /// Both take no parameters, so handlers receive no spline data.
    /// </summary>
    public delegate void EmptySplineHandler();
    public delegate void SplineReachHandler();
}
