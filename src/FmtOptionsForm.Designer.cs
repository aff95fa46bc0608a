namespace GuduSoft.ppforvs
{
    partial class FmtOptionsForm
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
            this.labelVendor = new System.Windows.Forms.Label();
            this.comboVendor = new System.Windows.Forms.ComboBox();
            this.labelOutputFmt = new System.Windows.Forms.Label();
            this.comboOutputFmt = new System.Windows.Forms.ComboBox();
            this.labelTemplate = new System.Windows.Forms.Label();
            this.comboTemplate = new System.Windows.Forms.ComboBox();
            this.textPreview = new System.Windows.Forms.TextBox();
            this.buttonOk = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // labelVendor
            // 
            this.labelVendor.AutoSize = true;
            this.labelVendor.Location = new System.Drawing.Point(12, 15);
            this.labelVendor.Name = "labelVendor";
            this.labelVendor.Text = "Database:";
            // 
            // comboVendor
            // 
            this.comboVendor.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboVendor.Location = new System.Drawing.Point(141, 12);
            this.comboVendor.Name = "comboVendor";
            this.comboVendor.Size = new System.Drawing.Size(250, 20);
            this.comboVendor.TabIndex = 1;
            this.comboVendor.SelectedIndexChanged += new System.EventHandler(this.preview_Changed);
            // 
            // labelOutputFmt
            // 
            this.labelOutputFmt.AutoSize = true;
            this.labelOutputFmt.Location = new System.Drawing.Point(12, 45);
            this.labelOutputFmt.Name = "labelOutputFmt";
            this.labelOutputFmt.Text = "Output format:";
            // 
            // comboOutputFmt
            // 
            this.comboOutputFmt.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboOutputFmt.Location = new System.Drawing.Point(141, 42);
            this.comboOutputFmt.Name = "comboOutputFmt";
            this.comboOutputFmt.Size = new System.Drawing.Size(250, 20);
            this.comboOutputFmt.TabIndex = 2;
            this.comboOutputFmt.SelectedIndexChanged += new System.EventHandler(this.preview_Changed);
            // 
            // labelTemplate
            // 
            this.labelTemplate.AutoSize = true;
            this.labelTemplate.Location = new System.Drawing.Point(12, 75);
            this.labelTemplate.Name = "labelTemplate";
            this.labelTemplate.Text = "Layout template:";
            // 
            // comboTemplate
            // 
            this.comboTemplate.Location = new System.Drawing.Point(141, 72);
            this.comboTemplate.Name = "comboTemplate";
            this.comboTemplate.Size = new System.Drawing.Size(250, 20);
            this.comboTemplate.TabIndex = 3;
            this.comboTemplate.SelectedIndexChanged += new System.EventHandler(this.comboTemplate_SelectedIndexChanged);
            // 
            // textPreview
            // 
            this.textPreview.Location = new System.Drawing.Point(14, 104);
            this.textPreview.Multiline = true;
            this.textPreview.Name = "textPreview";
            this.textPreview.ReadOnly = true;
            this.textPreview.ScrollBars = System.Windows.Forms.ScrollBars.Both;
            this.textPreview.Size = new System.Drawing.Size(377, 150);
            this.textPreview.TabIndex = 4;
            // 
            // buttonOk
            // 
            this.buttonOk.Location = new System.Drawing.Point(141, 266);
            this.buttonOk.Name = "buttonOk";
            this.buttonOk.Size = new System.Drawing.Size(92, 26);
            this.buttonOk.TabIndex = 5;
            this.buttonOk.Text = "OK";
            this.buttonOk.UseVisualStyleBackColor = true;
            this.buttonOk.Click += new System.EventHandler(this.buttonOk_Click);
            // 
            // buttonCancel
            // 
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Location = new System.Drawing.Point(299, 266);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(92, 26);
            this.buttonCancel.TabIndex = 6;
            this.buttonCancel.Text = "Cancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            // 
            // FmtOptionsForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(408, 306);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonOk);
            this.Controls.Add(this.textPreview);
            this.Controls.Add(this.comboTemplate);
            this.Controls.Add(this.labelTemplate);
            this.Controls.Add(this.comboOutputFmt);
            this.Controls.Add(this.labelOutputFmt);
            this.Controls.Add(this.comboVendor);
            this.Controls.Add(this.labelVendor);
            this.Name = "FmtOptionsForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Format Options";
            this.Load += new System.EventHandler(this.FmtOptionsForm_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
        private System.Windows.Forms.Label labelVendor;
        private System.Windows.Forms.ComboBox comboVendor;
        private System.Windows.Forms.Label labelOutputFmt;
        private System.Windows.Forms.ComboBox comboOutputFmt;
        private System.Windows.Forms.Label labelTemplate;
        private System.Windows.Forms.ComboBox comboTemplate;
        private System.Windows.Forms.TextBox textPreview;
        private System.Windows.Forms.Button buttonOk;
        private System.Windows.Forms.Button buttonCancel;
    }
}
