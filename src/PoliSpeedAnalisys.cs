/*
 * Benchmarks ZeroPolynomialMatrixCalculation. For each square size from 2 to maxSize it fills a
 * list of random coefficient matrices, runs solve, shows the elapsed milliseconds on a label and
 * stores them in times, indexed by size.
 */
using System;
using System.Windows.Forms;
using System.Collections;

namespace jordan_svd
{
	/// <summary>
	/// Summary description for PoliSpeedAnalisys.
	/// </summary>
	public class PoliSpeedAnalisys
	{ 
		public long[] times;
		protected Random rnd1 = new Random();
		public PoliSpeedAnalisys()
		{}

		public void performCalculations(int maxSize,int vathmos, Label info)
		{	times = new long[maxSize+1];
			// A degree-n polynomial has n+1 coefficient matrices, so the loop adds vathmos+1
			// matrices; the label subtracts 1 to show the degree again.
			vathmos++;// +1 gia to D0
			PerformanceCounter sp = new PerformanceCounter();
			long freq = sp.QueryPerformanceFrequency();


			for(int d=2;d<maxSize+1;d++)
			{	
				ArrayList zeroMatrix = new ArrayList();
				for(int p=0;p<vathmos;p++)
				{	double[,] Inm = getRandomMatrix(d);
					zeroMatrix.Add(Inm);}

                ZeroPolynomialMatrixCalculation zpmc =
					new ZeroPolynomialMatrixCalculation();
				zpmc.setPolionimikoPinaka(zeroMatrix);
				zpmc.solve();
				// freq/1000 is ticks per millisecond. With freq 3,000,000 and totalTime 15,000
				// ticks, the shown and stored time is 15,000/3,000 = 5 ms. times[0] and times[1]
				// stay 0.
				info.Text = "Βαθμός "+(vathmos-1)+
					"  Διάσταση "+d +"Χ"+d+"  χρόνος:"+(zpmc.totalTime/(freq/1000));
				// Processes pending window messages so the label update appears before the next,
				// larger size starts.
				Application.DoEvents();
				times[d] = zpmc.totalTime/(freq/1000);}
		}


			
		public double[,] getRandomMatrix(int size)
		{	double[,] m = new double[size,size];
			for(int r=0; r<size; r++)
			{	for(int c=0;c<size;c++)
				{	m[r,c] = rnd1.NextDouble();}}
			return m;
		}
	
	}
}
