// Stand-in for the ALGLIB numerical library: only the members that qrbsvd and
// ZeroPolynomialMatrixCalculation call, under ALGLIB's contracts. SVD, eigenvalues and the
// inverse are handed on to MathNet.Numerics; the compact QR is a plain Householder QR.
using System;
using Complex = System.Numerics.Complex;
using MathNet.Numerics.LinearAlgebra;
using MathNet.Numerics.LinearAlgebra.Factorization;

public class alglib
{
	public class matinvreport
	{}

	public class ortfac
	{
		/// <summary>
		/// QR in place: R on and above the diagonal, below it the Householder vectors v of
		/// H = I - tau·v·v' (v[j] = 1 is not stored).
		/// </summary>
		public static void rmatrixqr(ref double[,] a, int m, int n, ref double[] tau)
		{
			tau = new double[Math.Min(m,n)];
			for(int j=0;j<tau.Length;j++)
			{	double norm = 0;
				for(int i=j;i<m;i++)
					norm += a[i,j]*a[i,j];
				norm = Math.Sqrt(norm);
				if(norm == 0)
					continue;
				double alpha = a[j,j];
				double beta = alpha > 0 ? -norm : norm;
				tau[j] = (beta-alpha)/beta;
				for(int i=j+1;i<m;i++)
					a[i,j] /= alpha-beta;
				a[j,j] = beta;
				for(int c=j+1;c<n;c++)
					reflect(a,j,tau[j],a,c,m);
			}
		}

		/// <summary>
		/// q becomes the first qcolumns columns of Q = H0·H1·...·Hk-1.
		/// </summary>
		public static void rmatrixqrunpackq(double[,] a, int m, int n, double[] tau, int qcolumns, ref double[,] q)
		{
			q = new double[m,qcolumns];
			for(int i=0;i<Math.Min(m,qcolumns);i++)
				q[i,i] = 1;
			for(int j=Math.Min(m,n)-1;j>=0;j--)
				for(int c=0;c<qcolumns;c++)
					reflect(a,j,tau[j],q,c,m);
		}

		public static void rmatrixqrunpackr(double[,] a, int m, int n, ref double[,] r)
		{
			r = new double[m,n];
			for(int i=0;i<m;i++)
				for(int j=i;j<n;j++)
					r[i,j] = a[i,j];
		}

		// Applies H = I - tau·v·v', v being column j of a from row j on, to column c of x.
		static void reflect(double[,] a, int j, double tau, double[,] x, int c, int m)
		{
			double s = x[j,c];
			for(int i=j+1;i<m;i++)
				s += a[i,j]*x[i,c];
			s *= tau;
			x[j,c] -= s;
			for(int i=j+1;i<m;i++)
				x[i,c] -= s*a[i,j];
		}
	}

	/// <summary>
	/// The m×n block of c at (ic, jc) becomes alpha·op(A)·op(B) + beta·(that block); op is the
	/// transpose for optype 1.
	/// </summary>
	public static void rmatrixgemm(int m, int n, int k, double alpha, double[,] a, int ia, int ja, int optypea,
		double[,] b, int ib, int jb, int optypeb, double beta, ref double[,] c, int ic, int jc)
	{
		for(int i=0;i<m;i++)
			for(int j=0;j<n;j++)
			{	double s = 0;
				for(int l=0;l<k;l++)
					s += (optypea == 0 ? a[ia+i,ja+l] : a[ia+l,ja+i])*(optypeb == 0 ? b[ib+l,jb+j] : b[ib+j,jb+l]);
				c[ic+i,jc+j] = alpha*s+(beta == 0 ? 0 : beta*c[ic+i,jc+j]);
			}
	}

	/// <summary>
	/// Singular values in descending order in w; U and V' are left out for 0, have min(m, n)
	/// columns or rows for 1 and are full for 2.
	/// </summary>
	public static bool rmatrixsvd(double[,] a, int m, int n, int uneeded, int vtneeded, int additionalmemory,
		out double[] w, out double[,] u, out double[,] vt)
	{
		int k = Math.Min(m,n);
		if(k == 0)
		{	// An empty matrix has no singular values, and its U and V' are identities.
			w = new double[0];
			u = Matrix<double>.Build.DenseIdentity(m,uneeded == 2 ? m : 0).ToArray();
			vt = Matrix<double>.Build.DenseIdentity(vtneeded == 2 ? n : 0,n).ToArray();
			return true;}
		Svd<double> svd = Matrix<double>.Build.Dense(m,n,(i,j) => a[i,j]).Svd(uneeded > 0 || vtneeded > 0);
		w = svd.S.ToArray();
		u = uneeded == 0 ? new double[0,0] : svd.U.SubMatrix(0,m,0,uneeded == 1 ? k : m).ToArray();
		vt = vtneeded == 0 ? new double[0,0] : svd.VT.SubMatrix(0,vtneeded == 1 ? k : n,0,n).ToArray();
		return true;
	}

	/// <summary>
	/// info 1 and a its inverse; a singular a, or one too near it, gives info -3 and zeros.
	/// </summary>
	public static void rmatrixinverse(ref double[,] a, out int info, out matinvreport rep)
	{
		Matrix<double> m = Matrix<double>.Build.DenseOfArray(a);
		rep = new matinvreport();
		if(!(1/m.ConditionNumber() > 1e-14))
		{	info = -3;
			a = new double[a.GetLength(0),a.GetLength(1)];}
		else
		{	info = 1;
			a = m.Inverse().ToArray();}
	}

	/// <summary>
	/// Eigenvalues of the general n×n matrix a in wr + i·wi. Right (vneeded 1 or 3) and left
	/// (2 or 3) eigenvectors: for a complex pair at j, j+1 the real and imaginary parts of the
	/// vector of wr[j] + i·wi[j] stand in columns j and j+1.
	/// </summary>
	public static bool rmatrixevd(double[,] a, int n, int vneeded, out double[] wr, out double[] wi,
		out double[,] vl, out double[,] vr)
	{
		Matrix<double> m = Matrix<double>.Build.Dense(n,n,(i,j) => a[i,j]);
		Evd<double> evd = m.Evd(Symmetricity.Asymmetric);
		wr = new double[n];
		wi = new double[n];
		for(int j=0;j<n;j++)
		{	wr[j] = evd.EigenValues[j].Real;
			wi[j] = evd.EigenValues[j].Imaginary;}
		vr = vneeded == 1 || vneeded == 3 ? evd.EigenVectors.ToArray() : new double[0,0];
		vl = new double[vneeded >= 2 ? n : 0,vneeded >= 2 ? n : 0];
		Matrix<Complex> mc = m.ToComplex();
		for(int j=0;j<vl.GetLength(0);j++)
		{	// u'·A = w·u' makes u a null vector of (A - w·I)': the last column of U in its SVD,
			// turned so that its largest entry is real.
			Matrix<Complex> c = mc-Matrix<Complex>.Build.DenseIdentity(n)*evd.EigenValues[j];
			Vector<Complex> u = c.Svd(true).U.Column(n-1);
			Complex p = u[u.AbsoluteMaximumIndex()];
			u = u*(Complex.Conjugate(p)/p.Magnitude);
			for(int i=0;i<n;i++)
			{	vl[i,j] = u[i].Real;
				if(wi[j] != 0)
					vl[i,j+1] = u[i].Imaginary;}
			if(wi[j] != 0)
				j++;
		}
		return true;
	}
}
