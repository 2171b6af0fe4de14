using Common;
using UnityEngine;
using Xunit;

public class Math2dTests {
	[Fact]
	public void CirclesCollideWhenTouchingAndNotWhenApart() {
		Math2d.Circle a = new Math2d.Circle(new Vector2(0f, 0f), 1f);
		Math2d.Circle touching = new Math2d.Circle(new Vector2(3f, 0f), 2f);
		Math2d.Circle apart = new Math2d.Circle(new Vector2(3.1f, 0f), 2f);
		Assert.True(Math2d.CollisionTest(ref a, ref touching));
		Assert.False(Math2d.CollisionTest(ref a, ref apart));
	}
}
