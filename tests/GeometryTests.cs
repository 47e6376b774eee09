// The geometry helpers of global that the rocket's flight rests on, with their error paths.
using System;
using UnityEngine;
using Xunit;

public class GeometryTests
{
	static global G() {
		Play.Fresh();
		return Play.G;
	}

	[Fact]
	public void Line_intersection_meets_crossing_lines_and_throws_on_parallel_ones() {
		global g = G();

		// The diagonals of the square from (0,0) to (2,2) cross at its centre, (1,1), checked to
		// four decimal places.
		Vector2 p = g.LineIntersectionPoint(new Vector2(0, 0), new Vector2(2, 2), new Vector2(0, 2), new Vector2(2, 0));
		Assert.Equal(1f, p.x, 4);
		Assert.Equal(1f, p.y, 4);
		// The lines y = 0 and y = 1 never meet, so this throws. Assert.Throws accepts only
		// Exception itself, not a subclass, and the message is checked as well.
		Exception e = Assert.Throws<Exception>(() => g.LineIntersectionPoint(new Vector2(0, 0), new Vector2(1, 0), new Vector2(0, 1), new Vector2(1, 1)));
		Assert.Equal("Lines are parallel", e.Message);
	}

	[Fact]
	public void Segment_intersection_needs_both_segments_to_reach_the_crossing() {
		global g = G();

		Vector2 p = g.getPointOfIntersection(new Vector2(0, 0), new Vector2(4, 0), new Vector2(1, -1), new Vector2(1, 1));
		Assert.Equal(1f, p.x, 4);
		Assert.Equal(0f, p.y, 4);
		// The lines cross at (1,0), but the first segment stops at x = 0.5 and never reaches the
		// crossing, so this throws.
		Assert.Throws<Exception>(() => g.getPointOfIntersection(new Vector2(0, 0), new Vector2(0.5f, 0), new Vector2(1, -1), new Vector2(1, 1)));
		Assert.Throws<Exception>(() => g.getPointOfIntersection(new Vector2(0, 0), new Vector2(1, 0), new Vector2(0, 1), new Vector2(1, 1)));
		Assert.True(global.Segments(new Vector2(0, 0), new Vector2(2, 2), new Vector2(0, 2), new Vector2(2, 0)));
		// These segments only touch at their shared endpoint (1,1), which Segments does not count
		// as an intersection.
		Assert.False(global.Segments(new Vector2(0, 0), new Vector2(1, 1), new Vector2(1, 1), new Vector2(2, 0)));
	}

	[Fact]
	public void The_turn_direction_is_the_side_of_the_point_and_a_point_on_the_line_throws() {
		global g = G();

		Assert.True(g.CW_Direction(new Vector2(0, 0), new Vector2(1, 0), new Vector2(0.5f, -1)));
		Assert.False(g.CW_Direction(new Vector2(0, 0), new Vector2(1, 0), new Vector2(0.5f, 1)));
		// The point (3,0) lies past the end of the segment and still throws, so the check is
		// against the whole line, not the segment.
		Exception e = Assert.Throws<Exception>(() => g.CW_Direction(new Vector2(0, 0), new Vector2(1, 0), new Vector2(3, 0)));
		Assert.Equal("Point on the vector!", e.Message);
	}

	[Fact]
	public void Angles_turn_into_vectors_and_back() {
		global g = G();

		// 450 degrees is 90 plus a full turn, so a length of 2 points straight up, giving (0, 2).
		Vector2 v = g.get_vd(450f, 2f);
		Assert.Equal(0f, v.x, 4);
		Assert.Equal(2f, v.y, 4);
		// Straight down comes back as -90, not 270.
		Assert.Equal(-90f, g.GetAngle(new Vector2(0, -3)), 3);
	}
}
