using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Ixriren.HumanResources.AcertaPremiosDMR.Entities;
using Ixriren.HumanResources.AcertaPremiosDMR.Pages;

namespace Ixriren.HumanResources.AcertaPremiosDMR
{
    /// <summary>
    /// Janela do assistente: mostra uma página de cada vez e navega entre elas.
    /// </summary>
    internal class Wizard : Form, INavigator
    {
        private readonly List<PageBase> _paginas;
        private int _indice;

        public Wizard()
        {
            InitializeComponent();
            Context = new Context(this);
            // List order is the step order of the wizard.
            _paginas = new List<PageBase>
            {
                new Installation(Context, this),
                new Parameters_Companies(Context, this),
                new Parameters_Rendimentos(Context, this),
                new Parameters_Funcionarios(Context, this),
                new Finalize(Context, this),
            };
            foreach (var pagina in _paginas)
            {
                pagina.Dock = DockStyle.Fill;
                pagina.Visible = false;
                panelPaginas.Controls.Add(pagina);
            }
            // Only selects the first page. Its ShowPage runs in OnShown, inside Executa, so a
            // failure becomes a message box.
            Seleciona(0);
        }

        internal Context Context { get; }

        internal PageBase PaginaAtual => _paginas[_indice];

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            Executa(() => PaginaAtual.ShowPage(true));
        }

        public void GoNext()
        {
            if (_indice + 1 >= _paginas.Count)
                return;
            Executa(() =>
            {
                // A false result keeps the current page. A thrown exception is shown by Executa.
                if (!PaginaAtual.CanGoNext())
                    return;
                PaginaAtual.OnHidePage(true);
                Mostra(_indice + 1, true);
            });
        }

        public void GoBack()
        {
            if (_indice == 0)
                return;
            Executa(() =>
            {
                if (!PaginaAtual.CanGoBack())
                    return;
                PaginaAtual.OnHidePage(false);
                Mostra(_indice - 1, false);
            });
        }

        /// <summary>
        /// Mostra a página indicada; se a página falhar, volta à página em que se estava.
        /// </summary>
        internal void Mostra(int indice, bool forward)
        {
            // On failure the previous page becomes visible again, but its ShowPage is not rerun
            // and its OnHidePage has already run.
            var anterior = _indice;
            Seleciona(indice);
            try
            {
                PaginaAtual.ShowPage(forward);
            }
            catch
            {
                Seleciona(anterior);
                throw;
            }
        }

        /// <summary>
        /// The old page is hidden before the index changes. On the first call this hides and
        /// reshows page 0.
        /// </summary>
        private void Seleciona(int indice)
        {
            PaginaAtual.Visible = false;
            _indice = indice;
            PaginaAtual.Visible = true;
            picStepper.Image = PaginaAtual.GetBackGroundImage();
            lblTopText.Text = PaginaAtual.TopText();
            panelCabecalho.BackColor = PaginaAtual.GetBackGroundColor();
            // Back needs a previous page and the page's consent. Next is enabled on every page
            // except the last.
            btnAnterior.Enabled = _indice > 0 && PaginaAtual.CanGoBack();
            btnSeguinte.Enabled = _indice + 1 < _paginas.Count;
        }

        /// <summary>
        /// Every navigation error ends here as an error box captioned with the window title.
        /// </summary>
        private void Executa(Action accao)
        {
            try
            {
                accao();
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, ex.Message, Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private System.Windows.Forms.Panel panelCabecalho;
        private System.Windows.Forms.PictureBox picStepper;
        private System.Windows.Forms.Label lblTopText;
        private System.Windows.Forms.Panel panelPaginas;
        private System.Windows.Forms.Panel panelBotoes;
        private System.Windows.Forms.Button btnAnterior;
        private System.Windows.Forms.Button btnSeguinte;
        private System.Windows.Forms.Button btnFechar;

        private void InitializeComponent()
        {
            this.panelCabecalho = new System.Windows.Forms.Panel();
            this.picStepper = new System.Windows.Forms.PictureBox();
            this.lblTopText = new System.Windows.Forms.Label();
            this.panelPaginas = new System.Windows.Forms.Panel();
            this.panelBotoes = new System.Windows.Forms.Panel();
            this.btnAnterior = new System.Windows.Forms.Button();
            this.btnSeguinte = new System.Windows.Forms.Button();
            this.btnFechar = new System.Windows.Forms.Button();
            this.panelCabecalho.SuspendLayout();
            this.panelBotoes.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelCabecalho
            // 
            this.panelCabecalho.Controls.Add(this.lblTopText);
            this.panelCabecalho.Controls.Add(this.picStepper);
            this.panelCabecalho.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelCabecalho.Name = "panelCabecalho";
            this.panelCabecalho.Size = new System.Drawing.Size(893, 70);
            // 
            // picStepper
            // 
            this.picStepper.Location = new System.Drawing.Point(12, 10);
            this.picStepper.Name = "picStepper";
            this.picStepper.Size = new System.Drawing.Size(400, 50);
            this.picStepper.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            // 
            // lblTopText
            // 
            this.lblTopText.Location = new System.Drawing.Point(420, 10);
            this.lblTopText.Name = "lblTopText";
            this.lblTopText.Size = new System.Drawing.Size(460, 50);
            this.lblTopText.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // panelPaginas
            // 
            this.panelPaginas.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelPaginas.Name = "panelPaginas";
            // 
            // panelBotoes
            // 
            this.panelBotoes.Controls.Add(this.btnAnterior);
            this.panelBotoes.Controls.Add(this.btnSeguinte);
            this.panelBotoes.Controls.Add(this.btnFechar);
            this.panelBotoes.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panelBotoes.Name = "panelBotoes";
            this.panelBotoes.Size = new System.Drawing.Size(893, 45);
            // 
            // btnAnterior
            // 
            this.btnAnterior.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            this.btnAnterior.Location = new System.Drawing.Point(563, 11);
            this.btnAnterior.Name = "btnAnterior";
            this.btnAnterior.Size = new System.Drawing.Size(100, 23);
            this.btnAnterior.TabIndex = 0;
            this.btnAnterior.Text = "< Anterior";
            this.btnAnterior.Click += (s, e) => GoBack();
            // 
            // btnSeguinte
            // 
            this.btnSeguinte.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            this.btnSeguinte.Location = new System.Drawing.Point(669, 11);
            this.btnSeguinte.Name = "btnSeguinte";
            this.btnSeguinte.Size = new System.Drawing.Size(100, 23);
            this.btnSeguinte.TabIndex = 1;
            this.btnSeguinte.Text = "Seguinte >";
            this.btnSeguinte.Click += (s, e) => GoNext();
            // 
            // btnFechar
            // 
            this.btnFechar.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            this.btnFechar.Location = new System.Drawing.Point(781, 11);
            this.btnFechar.Name = "btnFechar";
            this.btnFechar.Size = new System.Drawing.Size(100, 23);
            this.btnFechar.TabIndex = 2;
            this.btnFechar.Text = "Fechar";
            this.btnFechar.Click += (s, e) => Close();
            // 
            // Wizard
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(893, 607);
            this.Controls.Add(this.panelPaginas);
            this.Controls.Add(this.panelBotoes);
            this.Controls.Add(this.panelCabecalho);
            this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Name = "Wizard";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Acerta Prémios DMR";
            this.panelCabecalho.ResumeLayout(false);
            this.panelBotoes.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
