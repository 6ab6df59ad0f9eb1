using Ixriren.HumanResources.AcertaPremiosDMR.Entities;
using Ixriren.HumanResources.AcertaPremiosDMR.Properties;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace Ixriren.HumanResources.AcertaPremiosDMR.Pages
{
    /// <summary>
    /// Passo 3: funcionários com pagamentos do prémio no ano, a sua retribuição anual e os valores isentos.
    /// </summary>
    internal class Parameters_Funcionarios : PageBase
    {
        public Parameters_Funcionarios(Context context, INavigator navigator)
            : base(context, navigator)
        {
            InitializeComponent();
        }

        public override void ShowPage(bool forward)
        {
            if (!forward)
            {
                return;
            }

            var company = _context.Parameters.SelectedCompany;
            // The selected income type codes are comma-joined, so codes A1 and B2 give "A1,B2". No
            // selection gives an empty string.
            var codigos = string.Join(",", _context.TiposDeRendimentosAnuaisSelecionados.Select(x => x.Codigo));
            List<RendimentoFuncionario> funcionarios = new List<RendimentoFuncionario>();
            List<DetalheRendimento> detalhes = new List<DetalheRendimento>();
            using (var frm = new ProgressForm((p, a) =>
            {
                funcionarios = _context.Engine.ObtemListaRendimentosDosFuncionarios(company, codigos, _context.AnoProcessamento, p).ToList();
                // The details are limited to the prize remuneration code for the processing year.
                detalhes = _context.Engine.ObtemListaDetalhesRendimentosDosFuncionarios(company, _context.CodigoRemuneracaoPremio, _context.AnoProcessamento, p).ToList();
                if (a.Cancel)
                {
                    throw new OperationCanceledException();
                }
            }))
            {
                if (frm.ShowDialog(this) != DialogResult.OK)
                {
                    throw frm.Exception;
                }
            }

            var rendimentos = new BindingList<RendimentoFuncionario>();
            foreach (var funcionario in funcionarios)
            {
                // Details are matched to an employee by Codigo. Employees without any detail are
                // left out of both the grid and RendimentosDoFuncionarios.
                foreach (var detalhe in detalhes.Where(x => x.Codigo == funcionario.Codigo))
                {
                    funcionario.DetalhesRendimentos.Add(detalhe);
                }
                if (funcionario.DetalhesRendimentos.Count == 0)
                {
                    continue;
                }
                // The initial exempt value is the sum of the details. The handler is attached
                // afterwards, so this assignment does not redistribute.
                funcionario.ValorIsento = funcionario.DetalhesRendimentos.Sum(x => x.ValorIsento);
                funcionario.PropertyChanged += funcionario_PropertyChanged;
                rendimentos.Add(funcionario);
            }
            _context.RendimentosDoFuncionarios = rendimentos;
            gridFuncionarios.DataSource = rendimentos;
        }

        public override void OnHidePage(bool forward)
        {
            // Pending cell edits are committed so the last typed value reaches the bound objects.
            gridFuncionarios.EndEdit();
            gridDetalhes.EndEdit();
        }

        // O valor isento do funcionário distribui-se pelos seus pagamentos, por ordem de período, cada um até ao seu valor.
        private void funcionario_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName != nameof(RendimentoFuncionario.ValorIsento))
            {
                return;
            }

            var funcionario = (RendimentoFuncionario)sender;
            // For example, 150 spread over 100 and 80 gives 100 and 50, and later periods get 0.
            // Any excess over the total is left unassigned, and a negative value gives zeros.
            var restante = funcionario.ValorIsento;
            foreach (var detalhe in funcionario.DetalhesRendimentos.OrderBy(x => x.Periodo))
            {
                detalhe.ValorIsento = Math.Max(0, Math.Min(detalhe.Valor, restante));
                restante -= detalhe.ValorIsento;
            }
        }

        private void gridFuncionarios_CurrentCellChanged(object sender, EventArgs e)
        {
            // Without a current row the detail grid is cleared.
            gridDetalhes.DataSource = (gridFuncionarios.CurrentRow?.DataBoundItem as RendimentoFuncionario)?.DetalhesRendimentos;
        }

        public override string TopText()
        {
            return string.Empty;
        }

        public override Image GetBackGroundImage()
        {
            return Resources.Stepper_3;
        }

        #region Designer generated code

        private IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            lblFuncionarios = new Label();
            gridFuncionarios = new DataGridView();
            lblDetalhes = new Label();
            gridDetalhes = new DataGridView();
            ((ISupportInitialize)gridFuncionarios).BeginInit();
            ((ISupportInitialize)gridDetalhes).BeginInit();
            SuspendLayout();
            // 
            // lblFuncionarios
            // 
            lblFuncionarios.AutoSize = true;
            lblFuncionarios.Location = new Point(11, 11);
            lblFuncionarios.Name = "lblFuncionarios";
            lblFuncionarios.TabIndex = 0;
            lblFuncionarios.Text = "Selecione os funcionários e indique o valor isento do prémio:";
            // 
            // gridFuncionarios
            // 
            gridFuncionarios.AllowUserToAddRows = false;
            gridFuncionarios.AllowUserToDeleteRows = false;
            gridFuncionarios.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            gridFuncionarios.Location = new Point(11, 30);
            gridFuncionarios.Name = "gridFuncionarios";
            gridFuncionarios.RowHeadersVisible = false;
            gridFuncionarios.Size = new Size(855, 250);
            gridFuncionarios.TabIndex = 1;
            gridFuncionarios.CurrentCellChanged += gridFuncionarios_CurrentCellChanged;
            // 
            // lblDetalhes
            // 
            lblDetalhes.AutoSize = true;
            lblDetalhes.Location = new Point(11, 288);
            lblDetalhes.Name = "lblDetalhes";
            lblDetalhes.TabIndex = 2;
            lblDetalhes.Text = "Pagamentos do prémio do funcionário:";
            // 
            // gridDetalhes
            // 
            gridDetalhes.AllowUserToAddRows = false;
            gridDetalhes.AllowUserToDeleteRows = false;
            gridDetalhes.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            gridDetalhes.Location = new Point(11, 307);
            gridDetalhes.Name = "gridDetalhes";
            gridDetalhes.RowHeadersVisible = false;
            gridDetalhes.Size = new Size(855, 160);
            gridDetalhes.TabIndex = 3;
            // 
            // Parameters_Funcionarios
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(gridDetalhes);
            Controls.Add(lblDetalhes);
            Controls.Add(gridFuncionarios);
            Controls.Add(lblFuncionarios);
            Font = new Font("Tahoma", 8.25F);
            Name = "Parameters_Funcionarios";
            Padding = new Padding(8);
            Size = new Size(877, 476);
            ((ISupportInitialize)gridFuncionarios).EndInit();
            ((ISupportInitialize)gridDetalhes).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }
        #endregion

        private Label lblFuncionarios;
        private DataGridView gridFuncionarios;
        private Label lblDetalhes;
        private DataGridView gridDetalhes;
    }
}
