/*
 * Computes a singular value decomposition A = U·S·Vᵀ and a rank from it. solveAlgSvd delegates to
 * alglib.rmatrixsvd. solveSvd reaches the same form by repeated QR factorizations of the
 * transposed working matrix, accumulating the Q factors into U and V. Both fill U, S (rows×cols,
 * singular values on the diagonal) and V. Rank then counts the entries of S above tol.
 */
using System;
namespace jordan_svd
{	/// <summary>
	/// Summary description for qrbsvd.
	/// </summary>
	public class qrbsvd
	{ 
		public double[,] U;
		public double[,] S;
		public double[,] V;
		public double[] SA;
		/// <summary>
		/// An absolute threshold shared by Rank and by the solveSvd stopping test; it is not scaled
		/// by the size of the singular values.
		/// </summary>
		protected double tol = 1e-13;
		/// <summary>
		/// Row and column count of the last decomposed matrix; these set the shape of S.
		/// </summary>
		protected int[] mdim;
		protected int count; 
		protected int maxiter;
		protected double[,] qrQ;
		protected double[,] qrS;
		public int rowDimension;
		public int columnDimension;
	
		public qrbsvd()
		{ 
			mdim = new int[2];}


			protected int maxMdim()
		{
			if(mdim[0]>mdim[1])
			{
				return mdim[0];
			}
			else
				return mdim[1];
		}



		protected double[,] identity(int m, int n)
		{ 
			double[,] i =new double[m,n];
			for(int  r=0; r<m;r++)
			{	for(int  c=0; c<n;c++)
				{	i[r,c] = (r==c)?1:0;}}

			return i;
		}

	

		public double[,] transpose(double[,] inm)
		{
			int m = inm.GetLength(1);
			int n = inm.GetLength(0);
			double[,] at = new double[m,n];
		
			for(int c =0; c<n;c++)
			{	for(int r = 0; r<m; r++)
				{	at[r,c] = inm[c,r];}}
			return at;
		}

		/// <summary>
		/// Leaves Q in qrQ and R in qrS. rmatrixqr overwrites the passed array with the packed
		/// factorization.
		/// </summary>
		public void qr(double[,] toqr)
		{
			int rows = toqr.GetLength(0);
			int cols = toqr.GetLength(1);
			double[]  tau =new double[Math.Min (rows,cols)];

			// compute QR factorization of toqr
			alglib.ortfac.rmatrixqr( ref toqr, rows, cols, ref tau );

			rows = toqr.GetLength(0);
			cols = toqr.GetLength(1);

			int mindim = Math.Min(rows,cols);

			// build Q
			qrQ = new double[mindim,mindim];
			alglib.ortfac.rmatrixqrunpackq(toqr, rows, cols, tau, rows,  ref qrQ);
			
			// build R
			qrS = new double[rows,cols];
			alglib.ortfac.rmatrixqrunpackr(toqr, rows, cols,  ref qrS);
		}


		public double[,] mulArray(double[,] a,double[,] b)
		{	int rows = a.GetLength(0);
			int cols = b.GetLength(1);
			int n = a.GetLength(1);

			double[,] c= new double[rows,cols];
			// Alpha 1, beta 0 and no transposes give c = a·b.
			alglib.rmatrixgemm(rows,cols,n,1.0,a,0,0,0,b,0,0,0,0.0, ref c ,0,0);
			return c;}


		protected double norm(double[] z)
		{	double s=0;

			for(int i = 0;i<z.Length;i++)
			{	s+=(z[i]*z[i]);}

			return Math.Sqrt(s);}
	

	
		/// <summary>
		/// Copies every entry except the diagonal, which is set to 0; solveSvd takes the norm of
		/// this off-diagonal part.
		/// </summary>
		protected double[,] triu(double[,] a)
		{	int m = a.GetLength(0);
			int n = a.GetLength(1);
			double[,] tr = new double[m,n];
		
			for(int r= 0;r<m; r++)
			{	for(int c=0;c<n;c++)
				{	if(r==c)
					{	tr[r,c]=0;
					}
					else
					{	tr[r,c] = a[r,c];}
				}
			}
			return tr;
		}



		// return diagonals of a as 1D row vector
		public double[] diag(double[,] a)
		{	int m = a.GetLength(0);
			int n = a.GetLength(1);
			int mindim = Math.Min(m,n);
			double[] dg = new double[mindim];

			for(int i=0;i<mindim;i++)
			{	dg[i] = a[i,i];}

			return dg;
		}

		// return all elements of a as 1D row vector
		protected double[] eano(double[,] a)
		{	int m = a.GetLength(0);
			int n = a.GetLength(1);
			int mn = m*n;
			double[] an = new double[mn]; 
			int count = 0;
			
			for(int c = 0;c<n;c++)
			{	for(int r= 0;r<m;r++)
				{	an[count] = a[r,c];
					count++;}}

			return an;
		}

		protected double[,] zeros(int m, int n)
		{	double[,] s = new double[m,n];
			for(int r=0; r<m; r++)
			{	for(int c = 0; c<n; c++)
				{	s[r,c]=0;}}

			return s;
		}


		// in place multiply a[<all>,n] by val
		protected void mulColumn(double[,] a,double val, int n)
		{	int m = a.GetLength(0);

			for(int i=0;i<m;i++)
			{	a[i,n] = a[i,n]*val;}
		}


		/// <summary>
		/// s holds min(rows,cols) values, so only the leading square diagonal of S is set.
		/// </summary>
		protected void createSFromAlg(double[] s)
		{
			S = new double[mdim[0],mdim[1]];
			for(int i=0;i<s.Length;i++)
			{
				S[i,i] = s[i];
			}
		}

		public void solveAlgSvd(double[,] A)
		
		{
			int rows = A.GetLength(0);
			int cols = A.GetLength(1);
			mdim[0] = rows;
			mdim[1] = cols; 
			
		
			double[] w;
			double[,] u;
			double[,] vt;
			// The job flags 2, 2 request the full U (rows×rows) and the full Vᵀ (cols×cols); w
			// holds the singular values in descending order.
			alglib.rmatrixsvd(A, rows , cols, 2, 2,2, out w, out u, out vt);
			U = u;
			V = transpose(vt);
			SA = w;
			createSFromAlg(SA);
		
		}
		public void solveSvd(double[,] A)
		// Does SVD of the matrix A
		{	double[] d;
			// 10e+307 is 1e308, large enough that the loop runs at least once.
			double delta=10e+307;

			int m = A.GetLength(0);
			int n = A.GetLength(1);
			mdim[0] = m;
			mdim[1]=n;
			rowDimension = m;
			columnDimension = n;
			// Iteration cap of 100 times the larger dimension, for example 400 passes for a 3×4
			// matrix.
			maxiter = 100*maxMdim();
			count = 0;

			U = identity(m,m);
			S = transpose(A);
			V = identity(n,n);

			while(delta > tol && count< maxiter)
			{	qr(transpose(S));

				// Each pair of QRs moves S toward diagonal form: the first Q updates U and the
				// second updates V.
				S = qrS;
				double[,] q = qrQ;
				U = mulArray(U, q);

				qr(transpose(S));
				S =qrS;
				q = qrQ;
				V = mulArray(V, q);

				double[,] trS = triu(S);
				double num = norm(eano(trS));
				double den = norm(diag(S));
				// An all-zero diagonal would divide by zero. Using 1 makes delta equal to the
				// off-diagonal norm itself.
				if(den == 0)
				{	den = 1.0;}

				// Iteration stops once the off-diagonal norm is at most tol times the diagonal
				// norm, or after maxiter passes.
				delta = num/den;
				count++;
			}

			d = diag(S);
			S = zeros(mdim[0],mdim[1]);

			for(int i=0;i<d.Length;i++)
			{	double tmpi = d[i];
				// Singular values are stored as absolute values. Negating the matching column of U
				// keeps the product U·S·Vᵀ unchanged.
				S[i,i] = Math.Abs(tmpi);
				if(tmpi < 0)
				{	mulColumn(U,-1,i);}
			}
		}

		/// <summary>
		/// Needs a solve call first, since that creates S. Only diagonal entries of S are nonzero
		/// after either solve method, so the count is the number of singular values above 1e-13.
		/// </summary>
		public int Rank()
		{
			int rnk = 0;
			
			int m = S.GetLength(0);
			int n = S.GetLength(1);
			for(int i=0; i<m;i++)
			{
				for(int j=0; j<n;j++)
				{
					if(S[i,j]>tol)
						rnk++;
				}
			}
			return rnk;
		}

	}
}
