namespace CalriVio.Elements
{
	partial class frmTextEditor
	{
		private System.ComponentModel.IContainer components = null;

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code

		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmTextEditor));
			this.ucOKButton1 = new CalriVio.IDEControls.ucOKButton();
			this.ucCancelButton1 = new CalriVio.IDEControls.ucCancelButton();
			this.richTextBox1 = new System.Windows.Forms.RichTextBox();
			this.SuspendLayout();
			// 
			// ucOKButton1
			// 
			this.ucOKButton1.Arrow = CalriVio.IDEControls.RibbonMenuButton.e_arrow.None;
			this.ucOKButton1.BackColor = System.Drawing.Color.Transparent;
			this.ucOKButton1.ColorBase = System.Drawing.Color.FromArgb(186, 209, 240);
			this.ucOKButton1.ColorBaseStroke = System.Drawing.Color.FromArgb(152, 187, 213);
			this.ucOKButton1.ColorOn = System.Drawing.Color.FromArgb(255, 214, 78);
			this.ucOKButton1.ColorOnStroke = System.Drawing.Color.FromArgb(196, 177, 118);
			this.ucOKButton1.ColorPress = System.Drawing.Color.FromArgb(255, 128, 0);
			this.ucOKButton1.ColorPressStroke = System.Drawing.Color.FromArgb(128, 64, 0);
			this.ucOKButton1.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.ucOKButton1.FadingSpeed = 35;
			this.ucOKButton1.FlatAppearance.BorderSize = 0;
			this.ucOKButton1.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.ucOKButton1.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Bold);
			this.ucOKButton1.ForeColor = System.Drawing.Color.MidnightBlue;
			this.ucOKButton1.GroupPos = CalriVio.IDEControls.RibbonMenuButton.e_groupPos.None;
			this.ucOKButton1.Image = ((System.Drawing.Image)(resources.GetObject("ucOKButton1.Image")));
			this.ucOKButton1.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.ucOKButton1.ImageLocation = CalriVio.IDEControls.RibbonMenuButton.e_imagelocation.Left;
			this.ucOKButton1.ImageOffset = 2;
			this.ucOKButton1.IsPressed = false;
			this.ucOKButton1.KeepPress = false;
			this.ucOKButton1.Location = new System.Drawing.Point(269, 301);
			this.ucOKButton1.MaxImageSize = new System.Drawing.Point(0, 0);
			this.ucOKButton1.MenuPos = new System.Drawing.Point(0, 0);
			this.ucOKButton1.Name = "ucOKButton1";
			this.ucOKButton1.Radius = 6;
			this.ucOKButton1.ShowBase = CalriVio.IDEControls.RibbonMenuButton.e_showbase.Yes;
			this.ucOKButton1.Size = new System.Drawing.Size(88, 23);
			this.ucOKButton1.SplitButton = CalriVio.IDEControls.RibbonMenuButton.e_splitbutton.No;
			this.ucOKButton1.SplitDistance = 0;
			this.ucOKButton1.TabIndex = 1;
			this.ucOKButton1.Text = "ucOKButton1";
			this.ucOKButton1.Title = "";
			this.ucOKButton1.UseVisualStyleBackColor = true;
			// 
			// ucCancelButton1
			// 
			this.ucCancelButton1.Arrow = CalriVio.IDEControls.RibbonMenuButton.e_arrow.None;
			this.ucCancelButton1.BackColor = System.Drawing.Color.Transparent;
			this.ucCancelButton1.ColorBase = System.Drawing.Color.FromArgb(186, 209, 240);
			this.ucCancelButton1.ColorBaseStroke = System.Drawing.Color.FromArgb(152, 187, 213);
			this.ucCancelButton1.ColorOn = System.Drawing.Color.FromArgb(255, 214, 78);
			this.ucCancelButton1.ColorOnStroke = System.Drawing.Color.FromArgb(196, 177, 118);
			this.ucCancelButton1.ColorPress = System.Drawing.Color.FromArgb(255, 128, 0);
			this.ucCancelButton1.ColorPressStroke = System.Drawing.Color.FromArgb(128, 64, 0);
			this.ucCancelButton1.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.ucCancelButton1.FadingSpeed = 35;
			this.ucCancelButton1.FlatAppearance.BorderSize = 0;
			this.ucCancelButton1.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.ucCancelButton1.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Bold);
			this.ucCancelButton1.ForeColor = System.Drawing.Color.MidnightBlue;
			this.ucCancelButton1.GroupPos = CalriVio.IDEControls.RibbonMenuButton.e_groupPos.None;
			this.ucCancelButton1.Image = ((System.Drawing.Image)(resources.GetObject("ucCancelButton1.Image")));
			this.ucCancelButton1.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.ucCancelButton1.ImageLocation = CalriVio.IDEControls.RibbonMenuButton.e_imagelocation.Left;
			this.ucCancelButton1.ImageOffset = 2;
			this.ucCancelButton1.IsPressed = false;
			this.ucCancelButton1.KeepPress = false;
			this.ucCancelButton1.Location = new System.Drawing.Point(363, 301);
			this.ucCancelButton1.MaxImageSize = new System.Drawing.Point(0, 0);
			this.ucCancelButton1.MenuPos = new System.Drawing.Point(0, 0);
			this.ucCancelButton1.Name = "ucCancelButton1";
			this.ucCancelButton1.Radius = 6;
			this.ucCancelButton1.ShowBase = CalriVio.IDEControls.RibbonMenuButton.e_showbase.Yes;
			this.ucCancelButton1.Size = new System.Drawing.Size(88, 23);
			this.ucCancelButton1.SplitButton = CalriVio.IDEControls.RibbonMenuButton.e_splitbutton.No;
			this.ucCancelButton1.SplitDistance = 0;
			this.ucCancelButton1.TabIndex = 2;
			this.ucCancelButton1.Text = "ucCancelButton1";
			this.ucCancelButton1.Title = "";
			this.ucCancelButton1.UseVisualStyleBackColor = true;
			// 
			// richTextBox1
			// 
			this.richTextBox1.AcceptsTab = true;
			this.richTextBox1.Location = new System.Drawing.Point(12, 12);
			this.richTextBox1.Name = "richTextBox1";
			this.richTextBox1.Size = new System.Drawing.Size(439, 271);
			this.richTextBox1.TabIndex = 3;
			this.richTextBox1.Text = "";
			this.richTextBox1.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.richTextBox1_KeyPress);
			// 
			// frmTextEditor
			// 
			this.AcceptButton = this.ucOKButton1;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.Color.FromArgb(215, 215, 215);
			this.CancelButton = this.ucCancelButton1;
			this.ClientSize = new System.Drawing.Size(463, 336);
			this.Controls.Add(this.richTextBox1);
			this.Controls.Add(this.ucCancelButton1);
			this.Controls.Add(this.ucOKButton1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmTextEditor";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "frmTextEditor";
			this.ResumeLayout(false);
		}

		#endregion

		private CalriVio.IDEControls.ucOKButton ucOKButton1;
		private CalriVio.IDEControls.ucCancelButton ucCancelButton1;
		private System.Windows.Forms.RichTextBox richTextBox1;
	}
}
