/*
 * Takes coefficient matrices A0..An and builds a linear pencil (E,F): A0 sits in E, and -A1..-An
 * sit along the top of F. solve then shrinks the pencil with repeated SVDs until E is square of
 * full rank or has rank zero, and puts the eigenvalues of E⁻¹F into resultReal and resultIm.
 * Callers call setPolionimikoPinaka, then solve; calculatePolaplotita reads what solve left. solve
 * also records its total, SVD and eigenvalue times in counter ticks. condtest stands apart and
 * compares trace sums of the pencil built from the coefficients with the one built from them in
 * reverse order.
 */
using System;
using System.Diagnostics;
using System.Collections;

namespace jordan_svd
{
	/// <summary>
	/// Summary description for ZeroPolynomialMatrixCalculation.
	/// </summary>
	public class ZeroPolynomialMatrixCalculation
	{ 
		/// <summary>
		/// Coefficient matrices as double[,], index 0 first; each one is read as a pGrames×mStiles
		/// block.
		/// </summary>
		public ArrayList Cn;
		public int pGrames;
		public int mStiles;
		public int nValue;
		/// <summary>
		/// Current row count (lamda) and column count (kapa) of E and F; each reduction step in
		/// solve shrinks at least one of them.
		/// </summary>
		public int lamda;
		public int kapa;
		public double[,] E;
		public double[,] F;

		/// <summary>
		/// All times are in counter ticks; divide by QueryPerformanceFrequency for seconds.
		/// </summary>
		public long totalTime;
		public long svdTotalTime;
		public long svdCount;
		public long eigTotalTime;

		/// <summary>
		/// Real and imaginary parts of the eigenvalues, paired by index; both are null when the
		/// final E is exactly zero.
		/// </summary>
		public double[] resultReal;
		public double[] resultIm;


		public ZeroPolynomialMatrixCalculation()
		{}

		public void setPolionimikoPinaka(ArrayList p)
		{	this.Cn = p;}

		public void solve()
		{
			svdCount = 0;
			svdTotalTime = 0;

			qrbsvd svdc;
			PerformanceCounter pc1;
			PerformanceCounter pc2 = new PerformanceCounter();
			pc2.startCount();

			// Heratise ton algorithmo
			double[,]  A0 = (double[,])Cn[0];
			pGrames = A0.GetLength(0);
			mStiles = A0.GetLength(1);
			nValue = Cn.Count-1;

			// Initial pencil size. With p=m=2 and three coefficients (n=2), lamda = 2+1·2 = 4 rows
			// and kapa = 2·2 = 4 columns.
			lamda = pGrames + (nValue-1)*mStiles;
			kapa = mStiles*nValue;
			generateEandF();
			
			// Allaxe to Μ
			while(true)
			{
				// The loop exits only through the two general_case branches; every other pass
				// replaces E and F.
				svdCount++;
				pc1 = new PerformanceCounter();
				pc1.startCount();
				// ypologise to SVD
				qrbsvd svdE = new qrbsvd();
				svdE.solveAlgSvd(E);
				pc1.stopCount();
				svdTotalTime +=pc1.totalPerf;

				// Rank counts singular values above 1e-13 (see qrbsvd.Rank).
				int rank = svdE.Rank();
				// Rank zero: general_case is called, and it leaves the results null when E is
				// exactly zero.
				if(rank==0)
				{	general_case(GMatrix.GetClone(F), GMatrix.GetClone(E),
						out resultReal,out resultIm);
					break;}

				if(rank == lamda)
				{	if(rank==kapa)
					{	general_case(GMatrix.GetClone(F),GMatrix.GetClone(E),
							out resultReal,out resultIm);
						break;}

					// E has full row rank but more columns than rows. The V from E's SVD separates
					// the rank columns where E·V is nonzero from the rest.
					double[,] v = GMatrix.GetClone(svdE.V);
					double[,] tmpEF = GMatrix.Multiply(F,v);
					int ver = tmpEF.GetLength(0);
					int hor = tmpEF.GetLength(1);
					// E·V has its last kapa-rank columns zero; keeps those columns of F·V.
					double[,] tmpF = GMatrix.GetMatrix2(0,ver,
						hor-(kapa-rank),hor,tmpEF);


					/////// SVD
					svdCount++;
					pc1 = new PerformanceCounter();
					pc1.startCount();
					svdc = new qrbsvd();
					svdc.solveAlgSvd(tmpF);
					pc1.stopCount();
					svdTotalTime +=pc1.totalPerf;

					ver = tmpF.GetLength(0);
					int null2 = ver-svdc.Rank();
					double[,] U2 = GMatrix.GetClone(svdc.U);
					int row = U2.GetLength(0);
					int col = U2.GetLength(1);
					// The rows that annihilate tmpF: the transpose of the last null2 columns of U2,
					// null2 being the row count of tmpF minus its rank.
					double[,] wtilda = GMatrix.Transpose(GMatrix.GetMatrix2(0,row,col-null2,col,U2));

					// The new pencil has null2 rows and rank columns: both matrices are projected
					// by wtilda on the left and V on the right, then cut to the first rank
					// columns.
					lamda = wtilda.GetLength(0);
					kapa = rank;
					double[,] skod = GMatrix.Multiply(GMatrix.Multiply(wtilda,E),v);
					E = GMatrix.GetMatrix2(0,skod.GetLength(0),0,rank,skod);
					double[,] tmpFF = GMatrix.Multiply(GMatrix.Multiply(wtilda,F),v);
					F = GMatrix.GetMatrix2(0,tmpFF.GetLength(0),0,rank,tmpFF);

				}
				else 
				// periptosh 3
				{	double[,] u = GMatrix.GetClone(svdE.U);
					double[,] utrans = GMatrix.Transpose(u);
					double[,] tmpEF =GMatrix.Multiply(utrans,F);
					
					int ver = tmpEF.GetLength(0);
					int hor = tmpEF.GetLength(1);
					double[,] tmpF = GMatrix.GetMatrix2(ver-(lamda-rank),ver,
						0,hor,tmpEF);

					/////// SVD
					svdCount++;
					pc1 = new PerformanceCounter();
					pc1.startCount();
					svdc = new qrbsvd();
					svdc.solveAlgSvd(tmpF);
					pc1.stopCount();
					svdTotalTime +=pc1.totalPerf;

					
					// null2 is tmpF's column count minus its rank. The last null2 columns of its V
					// span the vectors that tmpF maps to zero.
					int null2 = tmpF.GetLength(1)-svdc.Rank();
					double[,] vtilda = GMatrix.GetClone(svdc.V);
					int row = vtilda.GetLength(0);
					int col = vtilda.GetLength(1);
					double[,] vttilda = GMatrix.GetMatrix2(0,row,col-null2,col,vtilda);
					// The new pencil has rank rows and null2 columns. E and F are multiplied by Uᵀ
					// and vttilda, then cut to their first rank rows.
					lamda = rank;
					kapa = vttilda.GetLength(1);
					double[,] skod = GMatrix.Multiply(
						GMatrix.Multiply(utrans,E),vttilda);
					E = GMatrix.GetMatrix2(0,rank,0,skod.GetLength(1),skod);
						
					double[,] tmpFF = GMatrix.Multiply(
						GMatrix.Multiply(utrans,F),vttilda);
					F = GMatrix.GetMatrix2(0,rank,0,tmpFF.GetLength(1),tmpFF);
					
				}
			}
			


			pc2.stopCount();
			// Covers the whole solve, including the SVD time and the eigenvalue time measured
			// inside it.
			totalTime = pc2.totalPerf;
		}

		/// <summary>
		/// Needs pGrames, mStiles and kapa set by solve first. E becomes lamda×kapa, with A0 in the
		/// top-left block and an identity of size kapa-mStiles in the bottom-right. F becomes
		/// lamda×kapa, with -A1…-An side by side along the top and the same identity at row
		/// pGrames, column 0.
		/// </summary>
		public void generateEandF()
		{
			double[,]  A0 = (double[,])Cn[0];
			double[,] I;
			E = GMatrix.Zeroes(pGrames+kapa-mStiles,mStiles+kapa-mStiles);
			I = GMatrix.Identity(kapa-mStiles,kapa-mStiles);
			GMatrix.SetMatrix0(0,pGrames,0,mStiles,E,A0);


			for(int j=0;j<pGrames;j++)
				for(int k=mStiles;k<mStiles+kapa-mStiles;k++)
					E[j,k]=0;


			for(int i=pGrames;i<pGrames+kapa-mStiles;i++)
				for(int h=0;h<kapa-mStiles;h++)
					E[i,h]=0;


			GMatrix.SetMatrix0(pGrames,pGrames+kapa-mStiles,mStiles,
				mStiles+kapa-mStiles,E,I);

			int f = mStiles*(Cn.Count-1);
			int g = pGrames+(kapa-mStiles);
			F = GMatrix.Zeroes(g,f);
			// Each coefficient is cloned before it is negated, so the matrices in Cn are left
			// unchanged. Ai is written at column offset (i-1)·mStiles.
			for(int i=1;i<Cn.Count;i++)
			{	double[,]  newA = GMatrix.GetClone((double[,])Cn[i]);
				for(int j=0;j<pGrames;j++)
					for(int k=0;k<mStiles;k++)
						newA[j,k] = -1*newA[j,k];

				GMatrix.SetMatrix(0,(i-1)*mStiles,F,newA);
			};

				
			GMatrix.SetMatrix(pGrames,0,F,I);
		}

		/// <summary>
		/// Writes the eigenvalues of mE⁻¹·mF into wr (real parts) and wi (imaginary parts), or null
		/// into both when mE is exactly zero.
		/// </summary>
		public void general_case(double[,]  mF, double[,]  mE,out double[] wr, out double[] wi)
		{ 
			if(isZeroMatrix(mE))
			{
				wr = null;
				wi = null;
			}
			else
			{
				double[,] I = GMatrix.GetClone(mE);
				int info;
				alglib.matinvreport report;
				alglib.rmatrixinverse(ref I,out info,out report);
				double[,] tmp = GMatrix.Multiply(I,mF);
				int dim = tmp.GetLength(0);
				double[,] vr;
				double[,] vl;
				// dienergopoihsh 
				PerformanceCounter pc = new PerformanceCounter();
				pc.startCount();
				// vneeded 3 asks for both right and left eigenvectors, but only the eigenvalues
				// are kept. eigTotalTime is overwritten, not summed.
				alglib.rmatrixevd(tmp, dim, 3, out wr , out wi, out vr, out vl );
				pc.stopCount();
				eigTotalTime = pc.totalPerf; 
			}
			
		}


		/// <summary>
		/// Compares exactly with 0, unlike the tolerance used by Rank.
		/// </summary>
		public bool isZeroMatrix(double[,]  mz)
		{
			for(int i=0;i<mz.GetLength(0);i++)
				for(int j=0;j<mz.GetLength(1);j++)
					if(mz[i,j] != 0)
						return false;
			return true;
		}
		
		/// <summary>
		/// Returns, for each eigenvalue, how many eigenvalues lie within 1e-7 of it in both real
		/// and imaginary part, so repeated roots report their multiplicity. Needs solve to have set
		/// resultReal and resultIm.
		/// </summary>
		public int[] calculatePolaplotita()
		{
			double EPS = 1e-7;
			int[] result = new int[resultReal.Length];
			int[] found = new int[resultReal.Length];
			for(int i=0;i<resultReal.Length;i++)
			{	found[i] = -1;
				result[i] = 1;}

			// ypologismos olwn ton pragmatikwn 
			for(int i=0;i<resultReal.Length;i++)
			{	if(found[i] == -1)
				{	for(int j=i+1; j<resultReal.Length;j++)
					{	double xreal = Math.Abs(resultReal[i]-resultReal[j]);
						double ximag = Math.Abs(resultIm[i]-resultIm[j]);
						// The first unclaimed index i leads a group: later matches point to i
						// through found and raise result[i]. Values 1, 1, 2 give [2,1,1] after
						// this loop.
						if(xreal<EPS && ximag<EPS)
						{	found[j] = i;		
							result[i]++;}
					}	
				}
				
			}

			// Copies each leader's count to the members of its group, so 1, 1, 2 ends as [2,2,1].
			for(int i=0;i<resultReal.Length;i++)
			{	if(found[i] != -1)
				{
					result[i] = result[found[i]];
				}
			}

			return result;
		}

		/// <summary>
		/// Builds two r×K pencils: (mA, mB) from the coefficients in order and (mAs, mBs) from them
		/// in reverse order. For each power i from 0 to r-1 it compares the traces of (mA⁻¹mB)^i
		/// and (mAs⁻¹mBs)^i; each trace is the sum of the eigenvalues raised to that power.
		/// </summary>
		public bool condtest(ArrayList varargin)
		{ 
			// Heratise ton algorithmo
			bool ret = true;
			// 10e-9 equals 1e-8. Any pair of traces differing by at least this makes the result
			// false.
			double TOL = 10e-9;
			int m1 = varargin.Count-1;
			double[,]  A0 = (double[,])varargin[0];
			int rows = A0.GetLength(0);
			int cols = A0.GetLength(1);
			// These match lamda and kapa in solve.
			int r = rows + (m1-1)*cols;
			int K = m1*cols;
			double[,] mA  = new double[r,K];
			double[,] mB  = new double[r,K];
			double[,]  mAA = GMatrix.GetClone((double[,])varargin[0]);
			GMatrix.SetMatrix(0,0,mA,mAA);
			double[,]  O = GMatrix.Zeroes(rows,K-cols);
			GMatrix.SetMatrix(0,cols,mA,O);

			double[,] O2 = GMatrix.Zeroes(K-cols,cols);
			GMatrix.SetMatrix(rows,0,mA,O2);
			GMatrix.SetMatrix(rows,cols,mA,GMatrix.Identity(K-cols,K-cols));
			
			// Terma gia to mAs ta -A2., -Ai klp.
			for(int i=1;i<varargin.Count;i++)
			{	double[,] Ai = (double[,])varargin[i];
				double[,] newA = GMatrix.MulArrayWithNum(-1,Ai);
				GMatrix.SetMatrix(0,(i-1)*cols,mB,newA);}


			GMatrix.SetMatrix(rows,0, mB, GMatrix.Identity(K-cols,K-cols));
			GMatrix.SetMatrix(rows,K-cols, mB, GMatrix.Zeroes(K-cols,cols));

			double[,] mAs = new double[r,K];
			double[,] mBs = new double[r,K];
			double[,]  mAAs = GMatrix.GetClone((double[,])varargin[varargin.Count-1]);
			GMatrix.SetMatrix(0,0,mAs,mAAs);
			double[,]  Os = GMatrix.Zeroes(rows,K-cols);
			GMatrix.SetMatrix(0,cols,mAs,Os);

			double[,] O2s = GMatrix.Zeroes(K-cols,cols);
			GMatrix.SetMatrix(rows,0,mAs,O2s);
			GMatrix.SetMatrix(rows,cols,mAs,GMatrix.Identity(K-cols,K-cols));

			int pos = 0;
			// Reverse order: block 0 gets -A(n-1), and the last block gets -A0.
			for(int i=varargin.Count-2;i>-1;i--)
			{	double[,] Ai = (double[,])varargin[i];
				double[,] newA = GMatrix.MulArrayWithNum(-1,Ai);
				GMatrix.SetMatrix(0,pos*cols,mBs,newA);
				pos++;}

			GMatrix.SetMatrix(rows,0, mBs, GMatrix.Identity(K-cols,K-cols));
			GMatrix.SetMatrix(rows,K-cols, mBs, GMatrix.Zeroes(K-cols,cols));

			double[] p =   GMatrix.ZeroesOne(r);
			double[] vA = GMatrix.ZeroesOne(r);
			double[] vB = GMatrix.ZeroesOne(r);

			// Ypologismos trace isdinamou poleiou
			for(int i=0; i<r;i++)
			{	
				double[,]  tmpC1 = GMatrix.GetClone(mA);
				int info;
				alglib.matinvreport report;
				alglib.rmatrixinverse(ref tmpC1,out info,out report);

				double[,] IA = GMatrix.Pow(GMatrix.Multiply(tmpC1,mB),i);
				vA[i] = GMatrix.Trace(IA);
				
				
				double[,] tmpC2 = GMatrix.GetClone(mAs);
				alglib.rmatrixinverse(ref tmpC2,out info,out report);
				
				double[,] IB = GMatrix.Pow(GMatrix.Multiply(tmpC2,mBs),i);
				
				vB[i] = GMatrix.Trace(IB);

				if(Math.Abs(vA[i]-vB[i])<TOL)
					p[i] = 1;
				else 
					ret = false;
			}

			return ret;
		}
	}
}
