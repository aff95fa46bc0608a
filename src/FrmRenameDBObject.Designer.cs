namespace GuduSoft.ppforvs
{
    partial class FrmRenameDBObject
    {
        /// <summary>
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows 窗体设计器生成的代码

        /// <summary>
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.buttonOk = new System.Windows.Forms.Button();
            this.labelSource = new System.Windows.Forms.Label();
            this.labelTarget = new System.Windows.Forms.Label();
            this.textSource = new System.Windows.Forms.TextBox();
            this.textTarget = new System.Windows.Forms.TextBox();
            this.labelHintSource = new System.Windows.Forms.Label();
            this.labelHintTarget = new System.Windows.Forms.Label();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // buttonOk
            // 
            this.buttonOk.Location = new System.Drawing.Point(141, 202);
            this.buttonOk.Name = "buttonOk";
            this.buttonOk.Size = new System.Drawing.Size(92, 26);
            this.buttonOk.TabIndex = 3;
            this.buttonOk.Text = "OK";
            this.buttonOk.UseVisualStyleBackColor = true;
            this.buttonOk.Click += new System.EventHandler(this.buttonOk_Click);
            // 
            // labelSource
            // 
            this.labelSource.AutoSize = true;
            this.labelSource.Location = new System.Drawing.Point(12, 38);
            this.labelSource.Name = "labelSource";
            this.labelSource.Size = new System.Drawing.Size(41, 12);
            this.labelSource.TabIndex = 1;
            this.labelSource.Text = "label1";
            // 
            // labelTarget
            // 
            this.labelTarget.AutoSize = true;
            this.labelTarget.Location = new System.Drawing.Point(12, 101);
            this.labelTarget.Name = "labelTarget";
            this.labelTarget.Size = new System.Drawing.Size(83, 12);
            this.labelTarget.TabIndex = 2;
            this.labelTarget.Text = "Replace with:";
            // 
            // textSource
            // 
            this.textSource.Location = new System.Drawing.Point(141, 29);
            this.textSource.Name = "textSource";
            this.textSource.Size = new System.Drawing.Size(250, 21);
            this.textSource.TabIndex = 1;
            // 
            // textTarget
            // 
            this.textTarget.Location = new System.Drawing.Point(141, 92);
            this.textTarget.Name = "textTarget";
            this.textTarget.Size = new System.Drawing.Size(250, 21);
            this.textTarget.TabIndex = 2;
            // 
            // labelHintSource
            // 
            this.labelHintSource.AutoSize = true;
            this.labelHintSource.Location = new System.Drawing.Point(12, 66);
            this.labelHintSource.Name = "labelHintSource";
            this.labelHintSource.Size = new System.Drawing.Size(41, 12);
            this.labelHintSource.TabIndex = 5;
            this.labelHintSource.Text = "label3";
            // 
            // labelHintTarget
            // 
            this.labelHintTarget.AutoSize = true;
            this.labelHintTarget.Location = new System.Drawing.Point(12, 135);
            this.labelHintTarget.Name = "labelHintTarget";
            this.labelHintTarget.Size = new System.Drawing.Size(41, 12);
            this.labelHintTarget.TabIndex = 6;
            this.labelHintTarget.Text = "label4";
            // 
            // buttonCancel
            // 
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Location = new System.Drawing.Point(299, 202);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(92, 26);
            this.buttonCancel.TabIndex = 4;
            this.buttonCancel.Text = "Cancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            // 
            // FrmRenameDBObject
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(442, 266);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.labelHintTarget);
            this.Controls.Add(this.labelHintSource);
            this.Controls.Add(this.textTarget);
            this.Controls.Add(this.textSource);
            this.Controls.Add(this.labelTarget);
            this.Controls.Add(this.labelSource);
            this.Controls.Add(this.buttonOk);
            this.Name = "FrmRenameDBObject";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Form1";
            this.Load += new System.EventHandler(this.FrmRenameDBObject_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
        private System.Windows.Forms.Button buttonOk;
        private System.Windows.Forms.Label labelSource;
        private System.Windows.Forms.Label labelTarget;
        private System.Windows.Forms.TextBox textSource;
        private System.Windows.Forms.TextBox textTarget;
        private System.Windows.Forms.Label labelHintSource;
        private System.Windows.Forms.Label labelHintTarget;
        private System.Windows.Forms.Button buttonCancel;
        
    }
}
