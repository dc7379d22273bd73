/*
 * Mutable float vector with three components. Assign overwrites this instance in place, while Add,
 * Subtract, Scale and Normalized each return a new vector and leave both operands unchanged.
 */
using System;

internal class Vector3
{
    public float X;
    public float Y;
    public float Z;

    public Vector3(float x, float y, float z)
    {
        X = x;
        Y = y;
        Z = z;
    }
    public Vector3()
    {
        X = Y = Z = 0f;
    }

    #region setters

    /// <summary>
    /// Copies the three values, so later changes to input do not affect this vector.
    /// </summary>
    public void Assign(Vector3 input)
    {
        X = input.X;
        Y = input.Y;
        Z = input.Z;
    }

    public void Assign(float x, float y, float z)
    {
        X = x;
        Y = y;
        Z = z;
    }

    #endregion

    #region operations on vectors

    public float Length()
    {
        // The squares are computed in float, so components beyond about 1.8e19 overflow and make
        // the length infinite.
        return (float)System.Math.Sqrt(X * X + Y * Y + Z * Z);
    }

    public Vector3 Add(Vector3 vect)
    {
        return new Vector3(this.X + vect.X, this.Y + vect.Y, this.Z + vect.Z);
    }

    public Vector3 Subtract(Vector3 vect)
    {
        return new Vector3(this.X - vect.X, this.Y - vect.Y, this.Z - vect.Z);
    }

    public Vector3 Scale(float s)
    {
        return new Vector3(this.X * s, this.Y * s, this.Z * s);
    }

    /// <summary>
    /// Divides each component by the length: (3,0,4) has length 5 and gives (0.6,0,0.8). A zero
    /// vector skips the division, avoiding NaN, and comes back as a new zero vector.
    /// </summary>
    public Vector3 Normalized()
    {
        float norm = this.Length();
        float a = this.X;
        float b = this.Y;
        float c = this.Z;
        if (norm != 0)
        {
            a /= norm;
            b /= norm;
            c /= norm;
        }
        return new Vector3(a, b, c);
    }

    #endregion

}
