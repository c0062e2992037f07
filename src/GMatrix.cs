/*
 * Static helpers on rectangular double[,] arrays: copying, transposing, products, scaling,
 * identities, cutting and pasting blocks, powers and traces. Every method that returns an array
 * builds a new one; SetMatrix0 and SetMatrix instead write into the target they are given. Block
 * bounds are half-open, so rows run from r0 up to r1 - 1.
 */
using System;

namespace jordan_svd
{
	/// <summary>
	/// Matrix helpers on double[,] for ZeroPolynomialMatrixCalculation; block bounds are end
	/// exclusive.
	/// </summary>
	public class GMatrix
	{
		public static double[,] GetClone(double[,] m)
		{	return (double[,])m.Clone();}

		public static double[,] Transpose(double[,] m)
		{	double[,] t = new double[m.GetLength(1),m.GetLength(0)];
			for(int i=0;i<m.GetLength(0);i++)
				for(int j=0;j<m.GetLength(1);j++)
					t[j,i] = m[i,j];
			return t;
		}

		/// <summary>
		/// Works through alglib.rmatrixgemm with no transposes and beta 0, so the fresh c ends as
		/// exactly a·b; a 2×3 times a 3×4 gives a 2×4.
		/// </summary>
		public static double[,] Multiply(double[,] a, double[,] b)
		{	if(a.GetLength(1) != b.GetLength(0))
				throw new ArgumentException("Multiply: the inner sizes differ");
			double[,] c = new double[a.GetLength(0),b.GetLength(1)];
			alglib.rmatrixgemm(a.GetLength(0),b.GetLength(1),a.GetLength(1),1.0,a,0,0,0,b,0,0,0,0.0,ref c,0,0);
			return c;
		}

		public static double[,] MulArrayWithNum(double k, double[,] m)
		{	double[,] r = GetClone(m);
			for(int i=0;i<r.GetLength(0);i++)
				for(int j=0;j<r.GetLength(1);j++)
					r[i,j] *= k;
			return r;
		}

		public static double[,] Zeroes(int r, int c)
		{	return new double[r,c];}

		public static double[] ZeroesOne(int n)
		{	return new double[n];}

		public static double[,] Identity(int r, int c)
		{	double[,] m = new double[r,c];
			for(int i=0;i<Math.Min(r,c);i++)
				m[i,i] = 1;
			return m;
		}

		/// <summary>
		/// GetMatrix2(1,3,0,2,m) copies rows 1 and 2 and columns 0 and 1 into a new 2×2 array.
		/// </summary>
		public static double[,] GetMatrix2(int r0, int r1, int c0, int c1, double[,] m)
		{	double[,] b = new double[r1-r0,c1-c0];
			for(int i=r0;i<r1;i++)
				for(int j=c0;j<c1;j++)
					b[i-r0,j-c0] = m[i,j];
			return b;
		}

		public static void SetMatrix0(int r0, int r1, int c0, int c1, double[,] target, double[,] source)
		{	for(int i=r0;i<r1;i++)
				for(int j=c0;j<c1;j++)
					target[i,j] = source[i-r0,j-c0];
		}

		public static void SetMatrix(int r, int c, double[,] target, double[,] source)
		{	SetMatrix0(r,r+source.GetLength(0),c,c+source.GetLength(1),target,source);}

		/// <summary>
		/// Multiplies the identity by m i times, so i = 0 gives the identity; for a non-square m,
		/// Multiply throws once i reaches 2.
		/// </summary>
		public static double[,] Pow(double[,] m, int i)
		{	double[,] p = Identity(m.GetLength(0),m.GetLength(0));
			for(int k=0;k<i;k++)
				p = Multiply(p,m);
			return p;
		}

		public static double Trace(double[,] m)
		{	double t = 0;
			for(int i=0;i<Math.Min(m.GetLength(0),m.GetLength(1));i++)
				t += m[i,i];
			return t;
		}
	}
}
