namespace PizzaApplication.Forms
{
    partial class frmUpdate
    {
        /// <summary>
        ///  Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        ///  Clean up any resources being used.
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
        ///  Required method for Designer support - do not modify
        ///  the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            btnCerrar = new Button();
            progressBar1 = new ProgressBar();
            lblTexto = new Label();
            lblPorcentaje = new Label();
            lblPath2 = new Label();
            SuspendLayout();
            // 
            // btnCerrar
            // 
            btnCerrar.BackColor = Color.FromArgb(31, 44, 56);
            btnCerrar.Enabled = false;
            btnCerrar.FlatAppearance.BorderSize = 2;
            btnCerrar.FlatAppearance.MouseDownBackColor = Color.FromArgb(71, 90, 112);
            btnCerrar.FlatAppearance.MouseOverBackColor = Color.FromArgb(71, 90, 112);
            btnCerrar.FlatStyle = FlatStyle.Flat;
            btnCerrar.ForeColor = Color.FromArgb(236, 240, 241);
            btnCerrar.Location = new Point(598, 101);
            btnCerrar.Name = "btnCerrar";
            btnCerrar.Size = new Size(159, 43);
            btnCerrar.TabIndex = 100;
            btnCerrar.Text = "Cerrar";
            btnCerrar.UseVisualStyleBackColor = false;
            btnCerrar.Click += btnCerrar_Click;
            // 
            // progressBar1
            // 
            progressBar1.Location = new Point(12, 72);
            progressBar1.Name = "progressBar1";
            progressBar1.Size = new Size(745, 23);
            progressBar1.TabIndex = 101;
            // 
            // lblTexto
            // 
            lblTexto.Location = new Point(12, 47);
            lblTexto.Name = "lblTexto";
            lblTexto.Size = new Size(588, 22);
            lblTexto.TabIndex = 102;
            lblTexto.Text = "-";
            lblTexto.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // lblPorcentaje
            // 
            lblPorcentaje.Location = new Point(606, 47);
            lblPorcentaje.Name = "lblPorcentaje";
            lblPorcentaje.Size = new Size(151, 22);
            lblPorcentaje.TabIndex = 103;
            lblPorcentaje.Text = "0%";
            lblPorcentaje.TextAlign = ContentAlignment.MiddleRight;
            // 
            // lblPath2
            // 
            lblPath2.Font = new Font("Courier New", 11.25F, FontStyle.Bold, GraphicsUnit.Point);
            lblPath2.Location = new Point(12, 9);
            lblPath2.Name = "lblPath2";
            lblPath2.Size = new Size(745, 38);
            lblPath2.TabIndex = 105;
            lblPath2.Text = "-";
            // 
            // frmUpdate
            // 
            AutoScaleDimensions = new SizeF(11F, 22F);
            AutoScaleMode = AutoScaleMode.Font;
            BackColor = Color.FromArgb(31, 44, 56);
            ClientSize = new Size(769, 157);
            Controls.Add(lblPath2);
            Controls.Add(lblPorcentaje);
            Controls.Add(lblTexto);
            Controls.Add(progressBar1);
            Controls.Add(btnCerrar);
            Font = new Font("Courier New", 14.25F, FontStyle.Bold, GraphicsUnit.Point);
            ForeColor = Color.FromArgb(236, 240, 241);
            FormBorderStyle = FormBorderStyle.None;
            Margin = new Padding(5, 4, 5, 4);
            Name = "frmUpdate";
            StartPosition = FormStartPosition.CenterScreen;
            Text = "Update";
            Load += frmUpdate_Load;
            ResumeLayout(false);
        }

        #endregion
        private Button btnCerrar;
        private ProgressBar progressBar1;
        private Label lblTexto;
        private Label lblPorcentaje;
        private Label lblPath2;
    }
}
