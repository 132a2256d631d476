namespace Common.Forms
{
    partial class FCompareSelected
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.L_Car = new System.Windows.Forms.Label();
            this.T_Car = new System.Windows.Forms.TextBox();
            this.T_DateFrom = new System.Windows.Forms.TextBox();
            this.L_Date = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.T_DateTo = new System.Windows.Forms.TextBox();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.T_Consumption = new System.Windows.Forms.TextBox();
            this.L_Consumption = new System.Windows.Forms.Label();
            this.T_Distance = new System.Windows.Forms.TextBox();
            this.L_Distance = new System.Windows.Forms.Label();
            this.T_Duration = new System.Windows.Forms.TextBox();
            this.L_Duration = new System.Windows.Forms.Label();
            this.B_Close = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // L_Car
            // 
            this.L_Car.AutoSize = true;
            this.L_Car.Location = new System.Drawing.Point(12, 15);
            this.L_Car.Name = "L_Car";
            this.L_Car.Size = new System.Drawing.Size(40, 13);
            this.L_Car.TabIndex = 0;
            this.L_Car.Text = "vozidlo";
            // 
            // T_Car
            // 
            this.T_Car.Location = new System.Drawing.Point(157, 12);
            this.T_Car.Name = "T_Car";
            this.T_Car.ReadOnly = true;
            this.T_Car.Size = new System.Drawing.Size(204, 20);
            this.T_Car.TabIndex = 1;
            // 
            // T_DateFrom
            // 
            this.T_DateFrom.Location = new System.Drawing.Point(157, 38);
            this.T_DateFrom.Name = "T_DateFrom";
            this.T_DateFrom.ReadOnly = true;
            this.T_DateFrom.Size = new System.Drawing.Size(204, 20);
            this.T_DateFrom.TabIndex = 3;
            // 
            // L_Date
            // 
            this.L_Date.AutoSize = true;
            this.L_Date.Location = new System.Drawing.Point(12, 41);
            this.L_Date.Name = "L_Date";
            this.L_Date.Size = new System.Drawing.Size(39, 13);
            this.L_Date.TabIndex = 2;
            this.L_Date.Text = "obdobi";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(367, 41);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(10, 13);
            this.label3.TabIndex = 4;
            this.label3.Text = "-";
            // 
            // T_DateTo
            // 
            this.T_DateTo.Location = new System.Drawing.Point(383, 38);
            this.T_DateTo.Name = "T_DateTo";
            this.T_DateTo.ReadOnly = true;
            this.T_DateTo.Size = new System.Drawing.Size(204, 20);
            this.T_DateTo.TabIndex = 5;
            // 
            // groupBox1
            // 
            this.groupBox1.Location = new System.Drawing.Point(15, 64);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(572, 10);
            this.groupBox1.TabIndex = 6;
            this.groupBox1.TabStop = false;
            // 
            // T_Consumption
            // 
            this.T_Consumption.Location = new System.Drawing.Point(157, 83);
            this.T_Consumption.Name = "T_Consumption";
            this.T_Consumption.ReadOnly = true;
            this.T_Consumption.Size = new System.Drawing.Size(204, 20);
            this.T_Consumption.TabIndex = 8;
            // 
            // L_Consumption
            // 
            this.L_Consumption.AutoSize = true;
            this.L_Consumption.Location = new System.Drawing.Point(12, 86);
            this.L_Consumption.Name = "L_Consumption";
            this.L_Consumption.Size = new System.Drawing.Size(79, 13);
            this.L_Consumption.TabIndex = 7;
            this.L_Consumption.Text = "spotreba paliva";
            // 
            // T_Distance
            // 
            this.T_Distance.Location = new System.Drawing.Point(157, 109);
            this.T_Distance.Name = "T_Distance";
            this.T_Distance.ReadOnly = true;
            this.T_Distance.Size = new System.Drawing.Size(204, 20);
            this.T_Distance.TabIndex = 10;
            // 
            // L_Distance
            // 
            this.L_Distance.AutoSize = true;
            this.L_Distance.Location = new System.Drawing.Point(12, 112);
            this.L_Distance.Name = "L_Distance";
            this.L_Distance.Size = new System.Drawing.Size(84, 13);
            this.L_Distance.TabIndex = 9;
            this.L_Distance.Text = "ujeta vzdalenost";
            // 
            // T_Duration
            // 
            this.T_Duration.Location = new System.Drawing.Point(157, 135);
            this.T_Duration.Name = "T_Duration";
            this.T_Duration.ReadOnly = true;
            this.T_Duration.Size = new System.Drawing.Size(204, 20);
            this.T_Duration.TabIndex = 12;
            // 
            // L_Duration
            // 
            this.L_Duration.AutoSize = true;
            this.L_Duration.Location = new System.Drawing.Point(12, 138);
            this.L_Duration.Name = "L_Duration";
            this.L_Duration.Size = new System.Drawing.Size(35, 13);
            this.L_Duration.TabIndex = 11;
            this.L_Duration.Text = "trvání";
            // 
            // B_Close
            // 
            this.B_Close.Location = new System.Drawing.Point(512, 179);
            this.B_Close.Name = "B_Close";
            this.B_Close.Size = new System.Drawing.Size(75, 23);
            this.B_Close.TabIndex = 13;
            this.B_Close.Text = "zavrit";
            this.B_Close.UseVisualStyleBackColor = true;
            // 
            // FCompareSelected
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.B_Close;
            this.ClientSize = new System.Drawing.Size(599, 214);
            this.Controls.Add(this.B_Close);
            this.Controls.Add(this.T_Duration);
            this.Controls.Add(this.L_Duration);
            this.Controls.Add(this.T_Distance);
            this.Controls.Add(this.L_Distance);
            this.Controls.Add(this.T_Consumption);
            this.Controls.Add(this.L_Consumption);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.T_DateTo);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.T_DateFrom);
            this.Controls.Add(this.L_Date);
            this.Controls.Add(this.T_Car);
            this.Controls.Add(this.L_Car);
            this.Name = "FCompareSelected";
            this.Text = "FCompareSelected";
            this.Load += new System.EventHandler(this.FCompareSelected_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label L_Car;
        private System.Windows.Forms.TextBox T_Car;
        private System.Windows.Forms.TextBox T_DateFrom;
        private System.Windows.Forms.Label L_Date;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TextBox T_DateTo;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.TextBox T_Consumption;
        private System.Windows.Forms.Label L_Consumption;
        private System.Windows.Forms.TextBox T_Distance;
        private System.Windows.Forms.Label L_Distance;
        private System.Windows.Forms.TextBox T_Duration;
        private System.Windows.Forms.Label L_Duration;
        private System.Windows.Forms.Button B_Close;
    }
}
