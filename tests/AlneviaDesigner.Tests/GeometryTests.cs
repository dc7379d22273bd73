/*
 * Checks the geometry helpers on their own: GaugeRenderer's mapping from pixel to fraction, the
 * Quaternion arithmetic for angle-axis, product, inverse and rotation, and AlneviaPreviewControl's
 * private ResampleOutline. Only the resampling tests need the running designer, so
 * OutlineResampleTests alone derives from Designer. It calls the method by reflection on the
 * shared view and judges the returned points by where they fall along the edges of a unit square.
 */
using System;
using System.Collections;
using System.Reflection;
using Xunit;

public class GaugeRendererTests
{
    // Standard and split bars use width - 12; a scrollbar also loses its two 8-pixel arrows.
    [Theory]
    [InlineData(100, 44, 0, 0.5f)]
    [InlineData(100, -5, 0, 0f)]
    [InlineData(100, 300, 0, 1f)]
    [InlineData(100, 44, 1, 0.5f)]
    [InlineData(100, 7, 1, 0f)]
    [InlineData(12, 5, 0, 0f)]
    public void HorizontalFractionMapsThePixelOntoTheTrack(int width, int x, int style, float expected)
    {
        // Style 0 computes x / (width - 12), so x 44 on width 100 gives 44 / 88 = 0.5, while -5
        // and 300 clamp to 0 and 1. Style 1 computes (x - 8) / 72, so 44 gives 0.5 and 7 falls
        // below 0, giving 0. Width 12 leaves no track and gives 0. Building the renderer with null
        // is enough here.
        Assert.Equal(expected, new GaugeRenderer(null).GetHorizontalFraction(width, x, style), 5);
    }
}

public class QuaternionTests
{
    /// <summary>
    /// Compares each component to four decimals.
    /// </summary>
    private static void AssertQuaternion(float w, float x, float y, float z, Quaternion q)
    {
        Assert.Equal(w, q.W, 4);
        Assert.Equal(x, q.X, 4);
        Assert.Equal(y, q.Y, 4);
        Assert.Equal(z, q.Z, 4);
    }

    /// <summary>
    /// cos 45° and sin 45°, the components of any 90° turn.
    /// </summary>
    private static readonly float Half = (float)Math.Sqrt(0.5);

    [Fact]
    public void AngleAxisGivesHalfAngleCosineAndNormalizedAxis()
    {
        // 90° about y gives W = cos 45° and Y = sin 45°. Axes of length 5 and 3 are normalized
        // first, and 180° about x gives W 0 and X 1.
        AssertQuaternion(Half, 0f, Half, 0f, new Quaternion(90f, new Vector3(0f, 1f, 0f)));
        AssertQuaternion(Half, 0f, 0f, Half, new Quaternion(90f, new Vector3(0f, 0f, 5f)));
        AssertQuaternion(0f, 1f, 0f, 0f, new Quaternion(180f, new Vector3(3f, 0f, 0f)));
    }

    [Fact]
    public void MultiplyComposesRotations()
    {
        Quaternion z90 = new Quaternion(90f, new Vector3(0f, 0f, 1f));
        // Two 90° turns about z make 180°: W = cos 90° = 0 and Z = 1.
        AssertQuaternion(0f, 0f, 0f, 1f, z90.Multiply(z90, false));

        // Order matters: x then y is not y then x.
        Quaternion x90 = new Quaternion(90f, new Vector3(1f, 0f, 0f));
        Quaternion y90 = new Quaternion(90f, new Vector3(0f, 1f, 0f));
        // x90 times y90 gives 0.5 in every component; swapping the order flips the sign of Z.
        AssertQuaternion(0.5f, 0.5f, 0.5f, 0.5f, x90.Multiply(y90, false));
        AssertQuaternion(0.5f, 0.5f, 0.5f, -0.5f, y90.Multiply(x90, false));

        // The flag scales the product back to unit length.
        Quaternion twice = new Quaternion();
        // Twice the identity, so the product with z90 is z90 scaled by 2 unless the flag
        // normalizes it.
        twice.W = 2f;
        AssertQuaternion(2f * Half, 0f, 0f, 2f * Half, twice.Multiply(z90, false));
        AssertQuaternion(Half, 0f, 0f, Half, twice.Multiply(z90, true));
    }

    [Fact]
    public void InverseUndoesTheRotation()
    {
        Quaternion q = new Quaternion(70f, new Vector3(1f, 2f, 3f));
        // Both orders of the product give the identity.
        AssertQuaternion(1f, 0f, 0f, 0f, q.Multiply(q.Inverse(), false));
        AssertQuaternion(1f, 0f, 0f, 0f, q.Inverse().Multiply(q, false));
        Assert.True(q.Inverse().Inverse().IsEqual(q));
        // A 70° turn differs from its inverse, and the copy constructor yields an equal
        // quaternion.
        Assert.False(q.Inverse().IsEqual(q));
        Assert.True(new Quaternion(q).IsEqual(q));
    }

    [Theory]
    [InlineData(90f, 0f, 1f, 0f)]
    [InlineData(300f, 0f, 0f, 2f)]
    [InlineData(0f, 0f, 1f, 0f)]
    public void AngleAndAxisComeBack(float angle, float ax, float ay, float az)
    {
        Vector3 axis = new Vector3();
        // GetAngle returns degrees and writes the unit axis into the vector passed in.
        float back = new Quaternion(angle, new Vector3(ax, ay, az)).GetAngle(axis);
        // 300° comes back as 300 rather than as -60 about the opposite axis, and the axis of
        // length 2 comes back normalized.
        Assert.Equal(angle, back, 2);
        // For 0° there is no axis to recover, and GetAngle reports X.
        Vector3 expected = angle == 0f ? new Vector3(1f, 0f, 0f) : new Vector3(ax, ay, az).Normalized();
        Assert.Equal(expected.X, axis.X, 4);
        Assert.Equal(expected.Y, axis.Y, 4);
        Assert.Equal(expected.Z, axis.Z, 4);
    }

    // Float drift puts W just past +1 or -1: the angle is 0 and the axis X, not NaN.
    [Theory]
    [InlineData(1.0000001f)]
    [InlineData(-1.0000001f)]
    public void AngleOfADriftedIdentityIsZero(float w)
    {
        // Only W and X are set; the axis starts as (0,5,0), so the reset to X is visible.
        Quaternion q = new Quaternion();
        q.W = w;
        q.X = 0.0001f;
        Vector3 axis = new Vector3(0f, 5f, 0f);
        // Both +1.0000001 and -1.0000001 give an angle of 0.
        Assert.Equal(0f, q.GetAngle(axis));
        Assert.Equal(new[] { 1f, 0f, 0f }, new[] { axis.X, axis.Y, axis.Z });
    }

    [Theory]
    [InlineData(90f, 0f, 0f, 1f, 1f, 0f, 0f, 0f, 1f, 0f)]
    public void RotatedVectorTurnsAboutTheAxis(float angle, float ax, float ay, float az, float vx, float vy, float vz, float ex, float ey, float ez)
    {
        // 90° about z carries (1,0,0) to (0,1,0).
        Vector3 r = new Quaternion(angle, new Vector3(ax, ay, az)).Rotate(new Vector3(vx, vy, vz));
        Assert.Equal(ex, r.X, 4);
        Assert.Equal(ey, r.Y, 4);
        Assert.Equal(ez, r.Z, 4);
    }
}

public class OutlineResampleTests : Designer
{
    private static ArrayList Resample(ArrayList outline, int count)
    {
        // ResampleOutline is private and fills its third argument, so the result is read back from
        // args[2] after the call.
        MethodInfo m = typeof(AlneviaPreviewControl).GetMethod("ResampleOutline", BindingFlags.Instance | BindingFlags.NonPublic);
        object[] args = { outline, count, new ArrayList() };
        m.Invoke(View, args);
        return (ArrayList)args[2];
    }

    /// <summary>Distance walked along the square (-0.5..0.5) from its (-0.5,-0.5) corner, counter-clockwise; -1 when off the edges.</summary>
    private static double Walk(Vector3 p)
    {
        const double e = 1e-6;
        bool inX = Math.Abs(p.X) <= 0.5 + e, inY = Math.Abs(p.Y) <= 0.5 + e;
        // Each edge adds 1 to the distance walked: (0.5, 0) lies on the right edge and gives 1 + 0
        // + 0.5 = 1.5. The tolerance e lets points a rounding error off an edge still count.
        if (Math.Abs(p.Y + 0.5) < e && inX) return p.X + 0.5;
        if (Math.Abs(p.X - 0.5) < e && inY) return 1.0 + p.Y + 0.5;
        if (Math.Abs(p.Y - 0.5) < e && inX) return 2.0 + 0.5 - p.X;
        if (Math.Abs(p.X + 0.5) < e && inY) return 3.0 + 0.5 - p.Y;
        return -1.0;
    }

    [Theory]
    [InlineData(64)]
    public void SquareOutlineBecomesEvenPointsAlongItsEdges(int count)
    {
        ArrayList outline = new ArrayList { new Vector3(-0.5f, -0.5f, 0f), new Vector3(0.5f, -0.5f, 0f), new Vector3(0.5f, 0.5f, 0f), new Vector3(-0.5f, 0.5f, 0f) };
        ArrayList result = Resample(outline, count);

        // The point count may differ a little from the request: 60 to 66 points for a request of
        // 64.
        Assert.InRange(result.Count, count - 4, count + 2);
        // Evenly spread points lie 4 / n apart along a perimeter of length 4.
        double step = 4.0 / result.Count;
        double previous = -1.0;
        for (int i = 0; i < result.Count; i++)
        {
            double s = Walk((Vector3)result[i]);
            Assert.True(s >= 0.0, "point " + i + " is off the square");
            if (i == 0)
            {
                // The first point sits on the starting corner.
                Assert.Equal(0.0, s, 6);
            }
            else
            {
                // Each gap must be between 0.8 and 1.25 steps. Because every gap is positive, the
                // points run counter-clockwise and never wrap back past the start.
                Assert.InRange(s - previous, 0.8 * step, 1.25 * step);
            }
            previous = s;
        }

        // The caller's outline is left as it was.
        Assert.Equal(4, outline.Count);
        // The second and fourth corners of the input still hold their original coordinates.
        Assert.Equal(new[] { 0.5f, -0.5f }, new[] { ((Vector3)outline[1]).X, ((Vector3)outline[1]).Y });
        Assert.Equal(new[] { -0.5f, 0.5f }, new[] { ((Vector3)outline[3]).X, ((Vector3)outline[3]).Y });
    }

    [Fact]
    public void EmptyOutlineGivesNoPoints()
    {
        // An empty outline gives an empty result rather than an error.
        Assert.Empty(Resample(new ArrayList(), 64));
    }
}
