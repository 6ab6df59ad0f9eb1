namespace Ixriren.HumanResources.AcertaPremiosDMR.Pages
{
    partial class Installation
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        #region Windows Form Designer generated code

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

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.label1 = new System.Windows.Forms.Label();
            this.lblProduct = new System.Windows.Forms.Label();
            this.lblInstance = new System.Windows.Forms.Label();
            this.chkWinAuth = new System.Windows.Forms.CheckBox();
            this.label2 = new System.Windows.Forms.Label();
            this.txtUserName = new System.Windows.Forms.TextBox();
            this.lblUserName = new System.Windows.Forms.Label();
            this.lblPassword = new System.Windows.Forms.Label();
            this.txtPassword = new System.Windows.Forms.TextBox();
            this.groupInstallation = new System.Windows.Forms.Panel();
            this.lookUpInstancia = new System.Windows.Forms.ComboBox();
            this.lookUpLinha = new System.Windows.Forms.ComboBox();
            this.groupUser = new System.Windows.Forms.Panel();
            this.btnLoginIxrirenId = new System.Windows.Forms.Button();
            this.groupInstallation.SuspendLayout();
            this.groupUser.SuspendLayout();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(30, 15);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(284, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "Selecione a linha do ERP Primavera e a instância a utilizar.";
            // 
            // lblProduct
            // 
            this.lblProduct.AutoSize = true;
            this.lblProduct.Location = new System.Drawing.Point(47, 48);
            this.lblProduct.Name = "lblProduct";
            this.lblProduct.Size = new System.Drawing.Size(36, 13);
            this.lblProduct.TabIndex = 1;
            this.lblProduct.Text = "Linha:";
            // 
            // lblInstance
            // 
            this.lblInstance.AutoSize = true;
            this.lblInstance.Location = new System.Drawing.Point(47, 75);
            this.lblInstance.Name = "lblInstance";
            this.lblInstance.Size = new System.Drawing.Size(55, 13);
            this.lblInstance.TabIndex = 3;
            this.lblInstance.Text = "Instância:";
            // 
            // chkWinAuth
            // 
            this.chkWinAuth.AutoSize = true;
            this.chkWinAuth.Location = new System.Drawing.Point(150, 101);
            this.chkWinAuth.Name = "chkWinAuth";
            this.chkWinAuth.Size = new System.Drawing.Size(160, 17);
            this.chkWinAuth.TabIndex = 10;
            this.chkWinAuth.Text = "Usar Autenticação Windows";
            this.chkWinAuth.UseVisualStyleBackColor = true;
            this.chkWinAuth.CheckedChanged += new System.EventHandler(this.chkWinAuth_CheckedChanged);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(30, 17);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(381, 13);
            this.label2.TabIndex = 5;
            this.label2.Text = "Indique o utilizador e palavra passe a usar na interação com o ERP Primavera.";
            // 
            // txtUserName
            // 
            this.txtUserName.Location = new System.Drawing.Point(150, 47);
            this.txtUserName.Name = "txtUserName";
            this.txtUserName.Size = new System.Drawing.Size(152, 21);
            this.txtUserName.TabIndex = 7;
            // 
            // lblUserName
            // 
            this.lblUserName.AutoSize = true;
            this.lblUserName.Location = new System.Drawing.Point(47, 50);
            this.lblUserName.Name = "lblUserName";
            this.lblUserName.Size = new System.Drawing.Size(55, 13);
            this.lblUserName.TabIndex = 6;
            this.lblUserName.Text = "Utilizador:";
            // 
            // lblPassword
            // 
            this.lblPassword.AutoSize = true;
            this.lblPassword.Location = new System.Drawing.Point(47, 78);
            this.lblPassword.Name = "lblPassword";
            this.lblPassword.Size = new System.Drawing.Size(78, 13);
            this.lblPassword.TabIndex = 8;
            this.lblPassword.Text = "Palavra passe:";
            // 
            // txtPassword
            // 
            this.txtPassword.Location = new System.Drawing.Point(150, 75);
            this.txtPassword.Name = "txtPassword";
            this.txtPassword.PasswordChar = '*';
            this.txtPassword.Size = new System.Drawing.Size(152, 21);
            this.txtPassword.TabIndex = 9;
            // 
            // groupInstallation
            // 
            this.groupInstallation.Controls.Add(this.lookUpInstancia);
            this.groupInstallation.Controls.Add(this.lookUpLinha);
            this.groupInstallation.Controls.Add(this.label1);
            this.groupInstallation.Controls.Add(this.lblInstance);
            this.groupInstallation.Controls.Add(this.lblProduct);
            this.groupInstallation.Dock = System.Windows.Forms.DockStyle.Top;
            this.groupInstallation.Location = new System.Drawing.Point(8, 8);
            this.groupInstallation.Name = "groupInstallation";
            this.groupInstallation.Size = new System.Drawing.Size(861, 118);
            this.groupInstallation.TabIndex = 11;
            // 
            // lookUpInstancia
            // 
            this.lookUpInstancia.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.lookUpInstancia.Location = new System.Drawing.Point(150, 72);
            this.lookUpInstancia.Name = "lookUpInstancia";
            this.lookUpInstancia.Size = new System.Drawing.Size(152, 21);
            this.lookUpInstancia.TabIndex = 8;
            this.lookUpInstancia.SelectedIndexChanged += new System.EventHandler(this.lookUpInstancia_SelectedIndexChanged);
            // 
            // lookUpLinha
            // 
            this.lookUpLinha.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.lookUpLinha.Location = new System.Drawing.Point(150, 45);
            this.lookUpLinha.Name = "lookUpLinha";
            this.lookUpLinha.Size = new System.Drawing.Size(280, 21);
            this.lookUpLinha.TabIndex = 7;
            this.lookUpLinha.SelectedIndexChanged += new System.EventHandler(this.lookUpLinha_SelectedIndexChanged);
            // 
            // groupUser
            // 
            this.groupUser.Controls.Add(this.btnLoginIxrirenId);
            this.groupUser.Controls.Add(this.label2);
            this.groupUser.Controls.Add(this.txtPassword);
            this.groupUser.Controls.Add(this.chkWinAuth);
            this.groupUser.Controls.Add(this.lblPassword);
            this.groupUser.Controls.Add(this.lblUserName);
            this.groupUser.Controls.Add(this.txtUserName);
            this.groupUser.Dock = System.Windows.Forms.DockStyle.Top;
            this.groupUser.Location = new System.Drawing.Point(8, 126);
            this.groupUser.Name = "groupUser";
            this.groupUser.Size = new System.Drawing.Size(861, 138);
            this.groupUser.TabIndex = 12;
            // 
            // btnLoginIxrirenId
            // 
            this.btnLoginIxrirenId.Location = new System.Drawing.Point(308, 45);
            this.btnLoginIxrirenId.Name = "btnLoginIxrirenId";
            this.btnLoginIxrirenId.Size = new System.Drawing.Size(122, 23);
            this.btnLoginIxrirenId.TabIndex = 11;
            this.btnLoginIxrirenId.Text = "Login Ixriren Account";
            this.btnLoginIxrirenId.UseVisualStyleBackColor = true;
            this.btnLoginIxrirenId.Visible = false;
            this.btnLoginIxrirenId.Click += new System.EventHandler(this.btnLoginIxrirenId_Click);
            // 
            // Installation
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.groupUser);
            this.Controls.Add(this.groupInstallation);
            this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Name = "Installation";
            this.Padding = new System.Windows.Forms.Padding(8);
            this.Size = new System.Drawing.Size(877, 476);
            this.groupInstallation.ResumeLayout(false);
            this.groupInstallation.PerformLayout();
            this.groupUser.ResumeLayout(false);
            this.groupUser.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.Label lblProduct;
        private System.Windows.Forms.Label lblInstance;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox txtUserName;
        private System.Windows.Forms.Label lblUserName;
        private System.Windows.Forms.Label lblPassword;
        private System.Windows.Forms.TextBox txtPassword;
        private System.Windows.Forms.CheckBox chkWinAuth;
        private System.Windows.Forms.Panel groupInstallation;
        private System.Windows.Forms.Panel groupUser;
        private System.Windows.Forms.ComboBox lookUpInstancia;
        private System.Windows.Forms.ComboBox lookUpLinha;
        private System.Windows.Forms.Button btnLoginIxrirenId;
    }
}
