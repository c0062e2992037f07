/*
 * Runs the window in which matrices are typed into the Times dialog, parsed by readMatrix or
 * readPolinomial, and kept in arrayA or polinomial for the jobs behind the buttons. The SVD
 * buttons need arrayA and fill the five monospace boxes with A, U, S, V and V'. The zeros and
 * condition buttons need at least two coefficient matrices, and the speed button reads the two
 * numeric fields. Each click builds a fresh calculation object and writes results or timings to
 * resultTxt.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Globalization;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace jordan_svd
{
	/// <summary>
	/// The main window: types the matrices in Times and runs the jobs on them.
	/// </summary>
	public class MainForm : System.Windows.Forms.Form
	{	private System.Windows.Forms.Button arrayABtn;
		private System.Windows.Forms.Button poliBtn;
		private System.Windows.Forms.Button svdBtn;
		private System.Windows.Forms.Button algSvdBtn;
		private System.Windows.Forms.Button zerosBtn;
		private System.Windows.Forms.Button condBtn;
		private System.Windows.Forms.Button speedBtn;
		private System.Windows.Forms.Label dimLbl;
		private System.Windows.Forms.Label degLbl;
		private System.Windows.Forms.Label infoLbl;
		private System.Windows.Forms.NumericUpDown dimNum;
		private System.Windows.Forms.NumericUpDown degNum;
		/// <summary>
		/// Indices 0 to 4 hold A, U, S, V and V', in the same order as the pictures and as the
		/// array that svdBtn_Click fills.
		/// </summary>
		private System.Windows.Forms.TextBox[] matrixTxt;
		private System.Windows.Forms.PictureBox[] matrixPic;
		private System.Windows.Forms.TextBox resultTxt;

		/// <summary>
		/// Stays null until a typed matrix parses, and keeps the last good matrix when later text
		/// is refused.
		/// </summary>
		private double[,] arrayA;
		private ArrayList polinomial;

		[STAThread]
		static void Main()
		{
			Application.EnableVisualStyles();
			Application.Run(new MainForm());
		}

		public MainForm()
		{
			InitializeComponent();}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{	this.arrayABtn = new System.Windows.Forms.Button();
			this.poliBtn = new System.Windows.Forms.Button();
			this.svdBtn = new System.Windows.Forms.Button();
			this.algSvdBtn = new System.Windows.Forms.Button();
			this.zerosBtn = new System.Windows.Forms.Button();
			this.condBtn = new System.Windows.Forms.Button();
			this.speedBtn = new System.Windows.Forms.Button();
			this.dimLbl = new System.Windows.Forms.Label();
			this.degLbl = new System.Windows.Forms.Label();
			this.infoLbl = new System.Windows.Forms.Label();
			this.dimNum = new System.Windows.Forms.NumericUpDown();
			this.degNum = new System.Windows.Forms.NumericUpDown();
			this.resultTxt = new System.Windows.Forms.TextBox();
			this.matrixTxt = new System.Windows.Forms.TextBox[5];
			this.matrixPic = new System.Windows.Forms.PictureBox[5];
			Image[] pictures = {Properties.Resources.A, Properties.Resources.U, Properties.Resources.S,
				Properties.Resources.V, Properties.Resources.Vt};
			this.SuspendLayout();
			// 
			// arrayABtn
			// 
			this.arrayABtn.Location = new System.Drawing.Point(12, 12);
			this.arrayABtn.Size = new System.Drawing.Size(180, 23);
			this.arrayABtn.Text = "Πίνακας A";
			this.arrayABtn.Click += new System.EventHandler(this.arrayABtn_Click);
			// 
			// poliBtn
			// 
			this.poliBtn.Location = new System.Drawing.Point(12, 41);
			this.poliBtn.Size = new System.Drawing.Size(180, 23);
			this.poliBtn.Text = "Πολυωνυμικός πίνακας";
			this.poliBtn.Click += new System.EventHandler(this.poliBtn_Click);
			// 
			// svdBtn
			// 
			this.svdBtn.Location = new System.Drawing.Point(12, 80);
			this.svdBtn.Size = new System.Drawing.Size(180, 23);
			this.svdBtn.Text = "SVD με επαναλήψεις QR";
			this.svdBtn.Click += new System.EventHandler(this.svdBtn_Click);
			// 
			// algSvdBtn
			// 
			this.algSvdBtn.Location = new System.Drawing.Point(12, 109);
			this.algSvdBtn.Size = new System.Drawing.Size(180, 23);
			this.algSvdBtn.Text = "SVD με ALGLIB";
			this.algSvdBtn.Click += new System.EventHandler(this.svdBtn_Click);
			// 
			// zerosBtn
			// 
			this.zerosBtn.Location = new System.Drawing.Point(12, 148);
			this.zerosBtn.Size = new System.Drawing.Size(180, 23);
			this.zerosBtn.Text = "Μηδενικά";
			this.zerosBtn.Click += new System.EventHandler(this.zerosBtn_Click);
			// 
			// condBtn
			// 
			this.condBtn.Location = new System.Drawing.Point(12, 177);
			this.condBtn.Size = new System.Drawing.Size(180, 23);
			this.condBtn.Text = "Έλεγχος συνθήκης";
			this.condBtn.Click += new System.EventHandler(this.condBtn_Click);
			// 
			// dimLbl
			// 
			this.dimLbl.Location = new System.Drawing.Point(12, 216);
			this.dimLbl.Size = new System.Drawing.Size(110, 20);
			this.dimLbl.Text = "Μέγιστη διάσταση";
			// 
			// dimNum
			// 
			this.dimNum.Location = new System.Drawing.Point(130, 214);
			this.dimNum.Size = new System.Drawing.Size(62, 20);
			this.dimNum.Minimum = 2;
			this.dimNum.Value = 5;
			// 
			// degLbl
			// 
			this.degLbl.Location = new System.Drawing.Point(12, 242);
			this.degLbl.Size = new System.Drawing.Size(110, 20);
			this.degLbl.Text = "Βαθμός";
			// 
			// degNum
			// 
			this.degNum.Location = new System.Drawing.Point(130, 240);
			this.degNum.Size = new System.Drawing.Size(62, 20);
			this.degNum.Minimum = 1;
			this.degNum.Value = 2;
			// 
			// speedBtn
			// 
			this.speedBtn.Location = new System.Drawing.Point(12, 268);
			this.speedBtn.Size = new System.Drawing.Size(180, 23);
			this.speedBtn.Text = "Ανάλυση ταχύτητας";
			this.speedBtn.Click += new System.EventHandler(this.speedBtn_Click);
			// 
			// infoLbl
			// 
			this.infoLbl.Location = new System.Drawing.Point(12, 300);
			this.infoLbl.Size = new System.Drawing.Size(180, 60);
			// 
			// matrixPic, matrixTxt: A, U, S, V, Vt
			// 
			for(int i=0;i<5;i++)
			{	this.matrixPic[i] = new System.Windows.Forms.PictureBox();
				this.matrixPic[i].Location = new System.Drawing.Point(210, 12+i*100);
				this.matrixPic[i].Size = new System.Drawing.Size(32, 32);
				this.matrixPic[i].Image = pictures[i];
				this.matrixTxt[i] = new System.Windows.Forms.TextBox();
				this.matrixTxt[i].Location = new System.Drawing.Point(250, 12+i*100);
				this.matrixTxt[i].Size = new System.Drawing.Size(330, 90);
				this.matrixTxt[i].Multiline = true;
				this.matrixTxt[i].ReadOnly = true;
				this.matrixTxt[i].ScrollBars = System.Windows.Forms.ScrollBars.Both;
				this.matrixTxt[i].WordWrap = false;
				this.matrixTxt[i].Font = new System.Drawing.Font(FontFamily.GenericMonospace, 9F);
				this.Controls.Add(this.matrixPic[i]);
				this.Controls.Add(this.matrixTxt[i]);
			}
			// 
			// resultTxt
			// 
			this.resultTxt.Location = new System.Drawing.Point(590, 12);
			this.resultTxt.Size = new System.Drawing.Size(300, 490);
			this.resultTxt.Multiline = true;
			this.resultTxt.ReadOnly = true;
			this.resultTxt.ScrollBars = System.Windows.Forms.ScrollBars.Both;
			this.resultTxt.WordWrap = false;
			// 
			// MainForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(902, 514);
			this.Controls.Add(this.resultTxt);
			this.Controls.Add(this.infoLbl);
			this.Controls.Add(this.speedBtn);
			this.Controls.Add(this.degNum);
			this.Controls.Add(this.degLbl);
			this.Controls.Add(this.dimNum);
			this.Controls.Add(this.dimLbl);
			this.Controls.Add(this.condBtn);
			this.Controls.Add(this.zerosBtn);
			this.Controls.Add(this.algSvdBtn);
			this.Controls.Add(this.svdBtn);
			this.Controls.Add(this.poliBtn);
			this.Controls.Add(this.arrayABtn);
			this.Name = "MainForm";
			this.Text = "jordan_svd";
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

		/// <summary>
		/// One row a line, entries separated by blanks, numbers with a decimal point; null for text
		/// that is no matrix.
		/// </summary>
		public static double[,] readMatrix(string text)
		{
			// Trimming first keeps a trailing newline from adding an empty last row; a '\r' left
			// by Windows line ends is split away with the blanks below.
			string[] lines = text.Trim().Split('\n');
			string[][] rows = new string[lines.Length][];
			for(int i=0;i<lines.Length;i++)
				rows[i] = lines[i].Split(new char[] {' ', '\t', '\r'}, StringSplitOptions.RemoveEmptyEntries);

			// Columns come from the first row. Blank text trims to one empty row, whose zero width
			// makes the loop return null, as does any row of another length.
			double[,] m = new double[rows.Length,rows[0].Length];
			for(int i=0;i<rows.Length;i++)
			{	if(rows[i].Length != rows[0].Length || rows[0].Length == 0)
					return null;
				for(int j=0;j<rows[i].Length;j++)
					if(!double.TryParse(rows[i][j], NumberStyles.Float, CultureInfo.InvariantCulture, out m[i,j]))
						return null;
			}
			return m;
		}

		/// <summary>
		/// A0, ..., An, A0 first, each as readMatrix reads it, separated by an empty line; null
		/// unless all are matrices of one size.
		/// </summary>
		public static ArrayList readPolinomial(string text)
		{
			ArrayList p = new ArrayList();
			// A line holding nothing or only whitespace ends a block, so Windows line ends, whose
			// '\r' counts as whitespace, also separate blocks.
			foreach(string block in Regex.Split(text.Trim(), @"\n\s*\n"))
			{	double[,] m = readMatrix(block);
				// Every block is compared with the first, and one mismatch drops the whole
				// polynomial.
				if(m == null || (p.Count > 0 && (m.GetLength(0) != ((double[,])p[0]).GetLength(0) ||
					m.GetLength(1) != ((double[,])p[0]).GetLength(1))))
					return null;
				p.Add(m);
			}
			return p;
		}

		private static string show(double[,] m)
		{
			string s = "";
			for(int i=0;i<m.GetLength(0);i++)
			{	for(int j=0;j<m.GetLength(1);j++)
					s += m[i,j].ToString("F4", CultureInfo.InvariantCulture).PadLeft(11);
				s += "\r\n";
			}
			return s;
		}

		// Opens Times modally; the typed text, or null on Ακύρωση.
		private string type()
		{
			Times t = new Times();
			return t.ShowDialog(this) == DialogResult.OK ? t.arrayATxt.Text : null;
		}

		private void arrayABtn_Click(object sender, System.EventArgs e)
		{	string text = type();
			if(text == null)
				return;
			double[,] m = readMatrix(text);
			if(m == null)
				MessageBox.Show("Δεν είναι πίνακας: μία γραμμή ανά σειρά, στοιχεία χωρισμένα με κενά.");
			else
			{	arrayA = m;
				matrixTxt[0].Text = show(m);}
		}

		private void poliBtn_Click(object sender, System.EventArgs e)
		{	string text = type();
			if(text == null)
				return;
			ArrayList p = readPolinomial(text);
			if(p == null)
				MessageBox.Show("Δεν είναι πολυωνυμικός πίνακας: A0, ..., An ίδιας διάστασης, χωρισμένοι με κενή γραμμή.");
			else
			{	polinomial = p;
				resultTxt.Text = "Πίνακες συντελεστών: " + p.Count;}
		}

		private void svdBtn_Click(object sender, System.EventArgs e)
		{	if(arrayA == null)
			{	MessageBox.Show("Δώστε πρώτα τον πίνακα A.");
				return;}
			qrbsvd svd = new qrbsvd();
			// Both SVD buttons share this handler, and the sender decides between solveSvd and
			// solveAlgSvd.
			if(sender == svdBtn)
				svd.solveSvd(arrayA);
			else
				svd.solveAlgSvd(arrayA);
			double[][,] shown = {arrayA, svd.U, svd.S, svd.V, svd.transpose(svd.V)};
			for(int i=0;i<5;i++)
				matrixTxt[i].Text = show(shown[i]);
			resultTxt.Text = "Τάξη: " + svd.Rank();
		}

		// The polynomial matrix, or null after a message when fewer than two matrices were typed.
		private ArrayList coefficients()
		{	if(polinomial == null || polinomial.Count < 2)
			{	MessageBox.Show("Χρειάζονται τουλάχιστον δύο πίνακες συντελεστών.");
				return null;}
			return polinomial;
		}

		private void zerosBtn_Click(object sender, System.EventArgs e)
		{	ArrayList p = coefficients();
			if(p == null)
				return;
			ZeroPolynomialMatrixCalculation zpmc = new ZeroPolynomialMatrixCalculation();
			zpmc.setPolionimikoPinaka(p);
			zpmc.solve();
			string s = "";
			if(zpmc.resultReal == null)
				s = "Δεν υπολογίστηκαν μηδενικά (E = 0).\r\n";
			else
			{	int[] polaplotita = zpmc.calculatePolaplotita();
				for(int i=0;i<zpmc.resultReal.Length;i++)
					s += zpmc.resultReal[i].ToString("G6", CultureInfo.InvariantCulture) +
						(zpmc.resultIm[i] < 0 ? " - " : " + ") +
						Math.Abs(zpmc.resultIm[i]).ToString("G6", CultureInfo.InvariantCulture) +
						"i  πολλαπλότητα " + polaplotita[i] + "\r\n";
			}
			// QueryPerformanceFrequency divided by 1000 gives counter ticks per millisecond, which
			// turns the tick totals below into milliseconds.
			long freq = new PerformanceCounter().QueryPerformanceFrequency()/1000;
			resultTxt.Text = s + "SVD: " + zpmc.svdCount + "\r\nΣυνολικός χρόνος: " + zpmc.totalTime/freq +
				" ms\r\nΧρόνος SVD: " + zpmc.svdTotalTime/freq + " ms\r\nΧρόνος ιδιοτιμών: " +
				zpmc.eigTotalTime/freq + " ms";
		}

		private void condBtn_Click(object sender, System.EventArgs e)
		{	ArrayList p = coefficients();
			if(p == null)
				return;
			bool holds = new ZeroPolynomialMatrixCalculation().condtest(p);
			resultTxt.Text = holds ? "Ο έλεγχος συνθήκης ισχύει." : "Ο έλεγχος συνθήκης δεν ισχύει.";
		}

		private void speedBtn_Click(object sender, System.EventArgs e)
		{	PoliSpeedAnalisys psa = new PoliSpeedAnalisys();
			psa.performCalculations((int)dimNum.Value, (int)degNum.Value, infoLbl);
			string s = "";
			// Counting starts at 2 because times is indexed by dimension and the smallest
			// dimension offered is 2.
			for(int d=2;d<psa.times.Length;d++)
				s += "Διάσταση " + d + "Χ" + d + ": " + psa.times[d] + " ms\r\n";
			resultTxt.Text = s;
		}
	}
}
