using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace jordan_svd
{	
	/// <summary>
	/// Summary description for Times.
	/// </summary>
	public class Times : System.Windows.Forms.Form
	{	public System.Windows.Forms.TextBox arrayATxt;
		private System.Windows.Forms.Button okBtn;
		private System.Windows.Forms.Button cancelBtn;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		public Times()
		{
			InitializeComponent();}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();}}

			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{	this.arrayATxt = new System.Windows.Forms.TextBox();
			this.okBtn = new System.Windows.Forms.Button();
			this.cancelBtn = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// arrayATxt
			// 
			this.arrayATxt.Location = new System.Drawing.Point(89, 37);
			this.arrayATxt.Multiline = true;
			this.arrayATxt.Name = "arrayATxt";
			this.arrayATxt.ScrollBars = System.Windows.Forms.ScrollBars.Both;
			this.arrayATxt.Size = new System.Drawing.Size(551, 180);
			this.arrayATxt.TabIndex = 0;
			this.arrayATxt.WordWrap = false;
			// 
			// okBtn
			// 
			this.okBtn.Location = new System.Drawing.Point(89, 250);
			this.okBtn.Name = "okBtn";
			this.okBtn.Size = new System.Drawing.Size(75, 23);
			this.okBtn.TabIndex = 1;
			this.okBtn.Text = "OK";
			this.okBtn.UseVisualStyleBackColor = true;
			this.okBtn.Click += new System.EventHandler(this.okBtn_Click);
			// 
			// cancelBtn
			// 
			this.cancelBtn.Location = new System.Drawing.Point(565, 250);
			this.cancelBtn.Name = "cancelBtn";
			this.cancelBtn.Size = new System.Drawing.Size(75, 23);
			this.cancelBtn.TabIndex = 1;
			this.cancelBtn.Text = "Ακύρωση";
			this.cancelBtn.UseVisualStyleBackColor = true;
			this.cancelBtn.Click += new System.EventHandler(this.cancelBtn_Click);
			// 
			// Times
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(768, 295);
			this.Controls.Add(this.cancelBtn);
			this.Controls.Add(this.okBtn);
			this.Controls.Add(this.arrayATxt);
			this.Name = "Times";
			this.Text = "Times";
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

		/// <summary>
		/// Closes with OK; arrayATxt is public so the opener can then read the typed matrix text.
		/// </summary>
		private void okBtn_Click(object sender, System.EventArgs e)
		{
			this.DialogResult = DialogResult.OK;
			Close();
		}

		/// <summary>
		/// Setting DialogResult on a modally shown form closes it, so no Close call is needed.
		/// </summary>
		private void cancelBtn_Click(object sender, System.EventArgs e)
		{	this.DialogResult = DialogResult.Cancel;
		}

	}
}
