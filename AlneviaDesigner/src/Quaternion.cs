/*
 * Represents a rotation as a quaternion with scalar part W and vector part X, Y, Z, built from an
 * angle in degrees and an axis. Multiply composes rotations, Inverse undoes one, GetAngle reads it
 * back as angle and axis, and Rotate applies it to a vector.
 */
using System;

internal class Quaternion
{
    public static float Pi = 3.1415927f;

    public float W; 
    public float X, 
        Y, 
        Z;
    
    public Quaternion() {     
        SetIdentity(); 
    }
    
    public Quaternion(Quaternion source) { 
        Assign(source); 
    }

    public Quaternion( float angle, Vector3 axis )
    {
        Vector3 w = new Vector3();
        w.Assign(axis);
        w.Assign( w.Normalized() );

        // The angle is converted from degrees to radians and then halved, so 90 degrees about Z
        // gives X=Y=0, Z=sin 45°≈0.7071 and W=cos 45°≈0.7071.
        angle *= Pi / 180.0f;

        X = w.X * (float) Math.Sin( angle / 2.0f );
        Y = w.Y * (float) Math.Sin( angle / 2.0f );
        Z = w.Z * (float) Math.Sin( angle / 2.0f );

        W = (float) Math.Cos( angle / 2.0f );
    }

    public void SetIdentity() 
    {
        X = 0.0f;
        Y = 0.0f;
        Z = 0.0f;
        W = 1.0f;
    }
    
    public void Assign( Quaternion source ) {
        X = source.X;
        Y = source.Y;
        Z = source.Z;
        W = source.W;
    }

    /// <summary>
    /// Hamilton product this × other, so order matters: used with Rotate, a.Multiply(b) applies b
    /// first and then a.
    /// </summary>
    public Quaternion Multiply( Quaternion other, bool normalize ) {     
        Quaternion w = new Quaternion();
        
        w.W = W * other.W - X * other.X - Y * other.Y - Z * other.Z;
        w.X = W * other.X + X * other.W + Y * other.Z - Z * other.Y;
        w.Y = W * other.Y - X * other.Z + Y * other.W + Z * other.X;
        w.Z = W * other.Z + X * other.Y - Y * other.X + Z * other.W;

        if ( normalize ) {

            float norm = (float) Math.Sqrt( w.W * w.W +
                w.X * w.X +
                w.Y * w.Y +
                w.Z * w.Z );
            w.W = w.W = w.W / norm;
            w.X = w.X = w.X / norm;
            w.Y = w.Y = w.Y / norm;
            w.Z = w.Z = w.Z / norm;
        }

        return w;
    }
    
    /// <summary>
    /// Components are compared exactly, with no tolerance, so q and -q are unequal even though they
    /// give the same rotation.
    /// </summary>
    public bool IsEqual( Quaternion other ) {
        return ( X == other.X && Y == other.Y && Z == other.Z && W == other.W );
    }

    /// <summary>
    /// Negating the vector part gives the conjugate, which is the inverse only while the quaternion
    /// has unit length.
    /// </summary>
    public Quaternion Inverse() {     
        Quaternion w = new Quaternion();
        w.Assign( this );

        w.X *= -1.0f;
        w.Y *= -1.0f;
        w.Z *= -1.0f;
 
        return w;
    }
 
    public float GetAngle( Vector3 axis ) {     
        float degree;
        // W is clamped so Acos never gets input outside [-1, 1]; W=-1 gives 360 degrees, which the
        // loop below wraps to 0.
        if ( W >= 1.0f ) {
            degree = (float) (Math.Acos( 1.0 ) * 2.0 * 180.0 / Pi);
        }
        else if ( W <= -1.0f ) {
            degree = (float) (Math.Acos( -1.0 ) * 2.0 * 180.0 / Pi);
        }
        else {
            degree = (float) ( Math.Acos( W ) * 2.0 * 180.0 / Pi );
        }
        while ( degree >= 360.0f ) {
            degree -= 360.0f;
        }
        while ( degree < 0.0f ) {
            degree += 360.0f;
        }
        
        float len = (float) Math.Sqrt( X * X +
            Y * Y +
            Z * Z );

        // With no rotation or a zero vector part the axis is undefined, so (1,0,0) is written to
        // the caller's axis instead.
        if ( degree == 0.0f || len == 0.0f ) {
            axis.Assign( (float) 1, (float) 0, (float) 0 );
            degree = 0.0f;
        }
        else {
            axis.Assign( X, Y, Z );
            axis.Assign( axis.Normalized() );
        }
        
        return degree;
    }

    public Vector3 Rotate( Vector3 vector ) {     
        Quaternion w = new Quaternion();
        w.Assign( this );
        
        Quaternion v = new Quaternion();
        v.W = 0.0f;
        v.X = vector.X;
        v.Y = vector.Y;
        v.Z = vector.Z;

        Quaternion inv = new Quaternion();
        inv.Assign( this );
        inv.X *= -1.0f;
        inv.Y *= -1.0f;
        inv.Z *= -1.0f;

        // Computes q·v·q⁻¹ with the conjugate and discards W, so 90 degrees about Z turns (1,0,0)
        // into about (0,1,0).
        Quaternion dest = w.Multiply( v.Multiply( inv, false ), false );

        Vector3 w0 = new Vector3();
         
        w0.X = dest.X;
        w0.Y = dest.Y;
        w0.Z = dest.Z;
        
        return w0;
    }
}
