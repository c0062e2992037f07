/*
 * Drives the MainForm parsers and the job classes directly, the way the window's buttons do, and
 * checks their results. SVD cases rebuild A from U·S·V' and require orthogonal U and V. Zero cases
 * compare sorted zeros and their multiplicities; the other tests cover condtest, the speed
 * analysis, refused input and the window's pictures. Near compares matrices entrywise within 1e-9,
 * and Tolerance compares doubles within 1e-6.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using jordan_svd;
using Xunit;

public class JobTests
{
	/// <summary>
	/// Sizes must match before any entry is compared, and each entry must lie within 1e-9
	/// absolutely.
	/// </summary>
	static void Near(double[,] expected, double[,] actual)
	{
		Assert.Equal(expected.GetLength(0), actual.GetLength(0));
		Assert.Equal(expected.GetLength(1), actual.GetLength(1));
		for(int i=0;i<expected.GetLength(0);i++)
			for(int j=0;j<expected.GetLength(1);j++)
				Assert.True(Math.Abs(expected[i,j]-actual[i,j]) < 1e-9, "entry " + i + "," + j);
	}

	// 2×3 by QR iterations and through ALGLIB, and 3×2 through ALGLIB; singular values 5 and 3.
	[Theory]
	[InlineData(false, "3 2 2\n2 3 -2")]
	[InlineData(true, "3 2 2\n2 3 -2")]
	[InlineData(true, "3 2\n2 3\n2 -2")]
	public void SvdFactorsTheTypedMatrix(bool throughAlglib, string typed)
	{
		double[,] a = MainForm.readMatrix(typed);
		qrbsvd svd = new qrbsvd();
		if(throughAlglib)
			svd.solveAlgSvd(a);
		else
			svd.solveSvd(a);
		Near(a, GMatrix.Multiply(GMatrix.Multiply(svd.U, svd.S), svd.transpose(svd.V)));
		// For U'·U and V'·V to equal identities sized by the row and column counts, U must be
		// square of size m and V square of size n.
		Near(GMatrix.Identity(a.GetLength(0), a.GetLength(0)), GMatrix.Multiply(svd.transpose(svd.U), svd.U));
		Near(GMatrix.Identity(a.GetLength(1), a.GetLength(1)), GMatrix.Multiply(svd.transpose(svd.V), svd.V));
		// For the 2×3 case, A·A' is [[17,8],[8,17]], whose eigenvalues 25 and 9 give the singular
		// values 5 and 3, largest first.
		Assert.Equal(new double[] {5, 3}, svd.diag(svd.S), new Tolerance());
		Assert.Equal(2, svd.Rank());
	}

	[Fact]
	public void RankCountsOneForARankOneMatrix()
	{
		qrbsvd svd = new qrbsvd();
		// The second column is twice the first, which leaves one nonzero singular value.
		svd.solveSvd(new double[,] {{1, 2}, {2, 4}, {3, 6}});
		Assert.Equal(1, svd.Rank());
	}

	// A0 first; zeros sorted, each with its multiplicity as often as it is expected.
	[Theory]
	[InlineData("1 0\n0 0\n\n-3 0\n0 1\n\n2 0\n0 -1", new double[] {1, 1, 2})]
	[InlineData("1 0\n0 1\n0 0\n\n-1 0\n0 -2\n0 0", new double[] {1, 2})]
	[InlineData("1 0 0\n0 1 1\n\n-1 0 0\n0 -2 -2", new double[] {1, 2})]
	[InlineData("1 0 0\n0 1 0\n\n-1 0 1\n0 -2 0", new double[] {2})]
	public void SolveFindsTheZerosWithTheirMultiplicities(string typed, double[] zeros)
	{
		ZeroPolynomialMatrixCalculation zpmc = new ZeroPolynomialMatrixCalculation();
		zpmc.setPolionimikoPinaka(MainForm.readPolinomial(typed));
		zpmc.solve();
		// Zeros are sorted first, since the test does not rely on the order in which solve yields
		// them.
		Assert.Equal(zeros, zpmc.resultReal.OrderBy(x => x).ToArray(), new Tolerance());
		Assert.All(zpmc.resultIm, im => Assert.True(Math.Abs(im) < 1e-6));
		int[] polaplotita = zpmc.calculatePolaplotita();
		// In the first case A0 leads, so the diagonal entries s² - 3s + 2 and s - 1 give the zeros
		// 1, 2 and 1, and each 1 must report multiplicity 2.
		for(int i=0;i<zeros.Length;i++)
			Assert.Equal(zeros.Count(z => Math.Abs(z-zpmc.resultReal[i]) < 1e-6), polaplotita[i]);
		Assert.True(zpmc.svdCount >= 1);
	}

	// A0 = 0 with A1 = I, and [s 1], whose pencil is reduced until it is empty.
	[Theory]
	[InlineData("0 0\n0 0\n\n1 0\n0 1")]
	[InlineData("1 0\n\n0 1")]
	public void SolveComputesNothingForAPolynomialWithoutZeros(string typed)
	{
		ZeroPolynomialMatrixCalculation zpmc = new ZeroPolynomialMatrixCalculation();
		zpmc.setPolionimikoPinaka(MainForm.readPolinomial(typed));
		zpmc.solve();
		// Both arrays stay null when nothing is computed, the case the window reports as E = 0.
		Assert.Null(zpmc.resultReal);
		Assert.Null(zpmc.resultIm);
	}

	// s² - 2.5s + 1 has the zeros 2 and 1/2, as its reverse has; s² - 3s + 2 has 1 and 2.
	[Fact]
	public void CondtestHoldsOnlyWhenTheReverseHasTheSameTraces()
	{
		ZeroPolynomialMatrixCalculation zpmc = new ZeroPolynomialMatrixCalculation();
		Assert.True(zpmc.condtest(MainForm.readPolinomial("1\n\n-2.5\n\n1")));
		Assert.False(zpmc.condtest(MainForm.readPolinomial("1\n\n-3\n\n2")));
		// (s+1)(s³+2): the third powers of its zeros sum to -7, those of its reverse's to -2.5.
		Assert.False(zpmc.condtest(MainForm.readPolinomial("1\n\n1\n\n0\n\n2\n\n2")));
	}

	[Fact]
	public void SpeedAnalysisTimesEachDimension()
	{
		PoliSpeedAnalisys psa = new PoliSpeedAnalisys();
		Label info = new Label();
		psa.performCalculations(3, 1, info);
		// Dimension 3 gives four entries, indices 0 to 3.
		Assert.Equal(4, psa.times.Length);
		Assert.True(psa.times[2] >= 0 && psa.times[3] >= 0);
		Assert.StartsWith("Βαθμός 1  Διάσταση 3Χ3", info.Text);
	}

	[Fact]
	public void TypedTextThatIsNoMatrixIsRefused()
	{
		Assert.Null(MainForm.readMatrix("1 a\n2 3"));
		Assert.Null(MainForm.readMatrix("1 2\n3"));
		Assert.Null(MainForm.readMatrix(" \n"));
		Assert.Null(MainForm.readPolinomial("1 2\n3 4\n\n1 2"));
		// Windows line ends and a trailing newline still give two coefficient matrices.
		Assert.Equal(2, MainForm.readPolinomial("1 2\r\n3 4\r\n\r\n1 2\r\n3 4\r\n").Count);
	}

	[Fact]
	public void TheWindowShowsTheFivePictures()
	{
		using(MainForm form = new MainForm())
			Assert.Equal(5, form.Controls.OfType<PictureBox>().Count(p => p.Image != null));
	}

	/// <summary>
	/// GetHashCode returns 0 for every value, so nearby doubles never differ by hash and Equals
	/// alone decides.
	/// </summary>
	class Tolerance : System.Collections.Generic.IEqualityComparer<double>
	{
		public bool Equals(double x, double y)
		{	return Math.Abs(x-y) < 1e-6;}

		public int GetHashCode(double x)
		{	return 0;}
	}
}
