namespace EchoLockMultiLogin
{
    partial class EchoLockMultiLogin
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

        private void InitializeComponent()
        {
            this.label1 = new System.Windows.Forms.Label();
            this.lst_SystemDetails = new System.Windows.Forms.ListBox();
            this.label2 = new System.Windows.Forms.Label();
            this.Bg_Panel = new System.Windows.Forms.Panel();
            this.btn_oldSessionKill = new System.Windows.Forms.Button();
            this.btn_Logon = new System.Windows.Forms.Button();
            this.btn_Cancel = new System.Windows.Forms.Button();
            this.panel1 = new System.Windows.Forms.Panel();
            this.panel2 = new System.Windows.Forms.Panel();
            this.label3 = new System.Windows.Forms.Label();
            this.panel3 = new System.Windows.Forms.Panel();
            this.Bg_Panel.SuspendLayout();
            this.panel2.SuspendLayout();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.label1.Font = new System.Drawing.Font("Verdana", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label1.Location = new System.Drawing.Point(12, 85);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(462, 56);
            this.label1.TabIndex = 1;
            this.label1.Text = "You reached the number of allowed sessions. You need to close one of the following sessions in order to logon. Please select the session you want to close and click the Kill Old Logon";
            // 
            // lst_SystemDetails
            // 
            this.lst_SystemDetails.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lst_SystemDetails.Font = new System.Drawing.Font("Verdana", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lst_SystemDetails.ForeColor = System.Drawing.Color.FromArgb(192, 0, 0);
            this.lst_SystemDetails.FormattingEnabled = true;
            this.lst_SystemDetails.ItemHeight = 18;
            this.lst_SystemDetails.Location = new System.Drawing.Point(14, 148);
            this.lst_SystemDetails.Name = "lst_SystemDetails";
            this.lst_SystemDetails.Size = new System.Drawing.Size(459, 146);
            this.lst_SystemDetails.TabIndex = 2;
            // 
            // label2
            // 
            this.label2.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.label2.Font = new System.Drawing.Font("Verdana", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label2.Location = new System.Drawing.Point(12, 303);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(462, 43);
            this.label2.TabIndex = 3;
            this.label2.Text = "When a session has been closed click on logon to try a new attempt to open a session on the local computer or click cancel";
            // 
            // Bg_Panel
            // 
            this.Bg_Panel.BackColor = System.Drawing.Color.FromArgb(21, 66, 108);
            this.Bg_Panel.Controls.Add(this.btn_oldSessionKill);
            this.Bg_Panel.Controls.Add(this.btn_Logon);
            this.Bg_Panel.Controls.Add(this.btn_Cancel);
            this.Bg_Panel.Location = new System.Drawing.Point(0, 70);
            this.Bg_Panel.Name = "Bg_Panel";
            this.Bg_Panel.Size = new System.Drawing.Size(489, 363);
            this.Bg_Panel.TabIndex = 7;
            // 
            // btn_oldSessionKill
            // 
            this.btn_oldSessionKill.BackColor = System.Drawing.Color.FromArgb(30, 70, 190);
            this.btn_oldSessionKill.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btn_oldSessionKill.FlatAppearance.BorderColor = System.Drawing.Color.DarkGray;
            this.btn_oldSessionKill.FlatAppearance.BorderSize = 0;
            this.btn_oldSessionKill.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(36, 98, 143);
            this.btn_oldSessionKill.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(0, 0, 64);
            this.btn_oldSessionKill.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btn_oldSessionKill.Font = new System.Drawing.Font("Verdana", 12F);
            this.btn_oldSessionKill.ForeColor = System.Drawing.Color.White;
            this.btn_oldSessionKill.Location = new System.Drawing.Point(14, 294);
            this.btn_oldSessionKill.Name = "btn_oldSessionKill";
            this.btn_oldSessionKill.Size = new System.Drawing.Size(142, 54);
            this.btn_oldSessionKill.TabIndex = 9;
            this.btn_oldSessionKill.Text = "Kill Old Logon";
            this.btn_oldSessionKill.UseVisualStyleBackColor = false;
            this.btn_oldSessionKill.Click += new System.EventHandler(this.btn_oldSessionKill_Click);
            // 
            // btn_Logon
            // 
            this.btn_Logon.BackColor = System.Drawing.Color.FromArgb(30, 70, 190);
            this.btn_Logon.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btn_Logon.FlatAppearance.BorderColor = System.Drawing.Color.DarkGray;
            this.btn_Logon.FlatAppearance.BorderSize = 0;
            this.btn_Logon.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(36, 98, 143);
            this.btn_Logon.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(0, 0, 64);
            this.btn_Logon.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btn_Logon.Font = new System.Drawing.Font("Verdana", 12F);
            this.btn_Logon.ForeColor = System.Drawing.Color.White;
            this.btn_Logon.Location = new System.Drawing.Point(172, 294);
            this.btn_Logon.Name = "btn_Logon";
            this.btn_Logon.Size = new System.Drawing.Size(142, 55);
            this.btn_Logon.TabIndex = 8;
            this.btn_Logon.Text = "Log On";
            this.btn_Logon.UseVisualStyleBackColor = false;
            this.btn_Logon.Click += new System.EventHandler(this.btn_Logon_Click);
            // 
            // btn_Cancel
            // 
            this.btn_Cancel.BackColor = System.Drawing.Color.FromArgb(30, 70, 190);
            this.btn_Cancel.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btn_Cancel.FlatAppearance.BorderColor = System.Drawing.Color.DarkGray;
            this.btn_Cancel.FlatAppearance.BorderSize = 0;
            this.btn_Cancel.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(36, 98, 143);
            this.btn_Cancel.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(0, 0, 64);
            this.btn_Cancel.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btn_Cancel.Font = new System.Drawing.Font("Verdana", 12F);
            this.btn_Cancel.ForeColor = System.Drawing.Color.White;
            this.btn_Cancel.Location = new System.Drawing.Point(330, 294);
            this.btn_Cancel.Name = "btn_Cancel";
            this.btn_Cancel.Size = new System.Drawing.Size(142, 55);
            this.btn_Cancel.TabIndex = 7;
            this.btn_Cancel.Text = "Cancel";
            this.btn_Cancel.UseVisualStyleBackColor = false;
            this.btn_Cancel.Click += new System.EventHandler(this.btn_Cancel_Click);
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.Color.Gray;
            this.panel1.Location = new System.Drawing.Point(0, 58);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(490, 13);
            this.panel1.TabIndex = 7;
            // 
            // panel2
            // 
            this.panel2.BackColor = System.Drawing.Color.FromArgb(21, 66, 108);
            this.panel2.Controls.Add(this.label3);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel2.Location = new System.Drawing.Point(0, 30);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(489, 30);
            this.panel2.TabIndex = 9;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label3.ForeColor = System.Drawing.SystemColors.Window;
            this.label3.Location = new System.Drawing.Point(5, 2);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(87, 24);
            this.label3.TabIndex = 0;
            this.label3.Text = "echolock";
            // 
            // panel3
            // 
            this.panel3.BackColor = System.Drawing.Color.FromArgb(36, 98, 143);
            this.panel3.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel3.Location = new System.Drawing.Point(0, 0);
            this.panel3.Name = "panel3";
            this.panel3.Size = new System.Drawing.Size(489, 30);
            this.panel3.TabIndex = 8;
            // 
            // EchoLockMultiLogin
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(489, 442);
            this.ControlBox = false;
            this.Controls.Add(this.panel2);
            this.Controls.Add(this.panel3);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.lst_SystemDetails);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.Bg_Panel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "EchoLockMultiLogin";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "EchoLock MultiLogon";
            this.TopMost = true;
            this.Load += new System.EventHandler(this.EchoLockMultiLogin_Load);
            this.Bg_Panel.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
