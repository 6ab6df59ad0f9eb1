/*
 * Wizard page where the user picks the company to work on. When entered going forward, it loads
 * the companies through the engine inside a progress dialog, binds them to the list box and
 * preselects the code saved in Settings. The search box filters a separate copy of the list by
 * description or code, ignoring case. CanGoNext stores the selection in the shared context and
 * runs the version, permission and license checks in a progress dialog. Any failure reaches the
 * wizard as an exception.
 */
using DevExpress.XtraEditors.Controls;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Ixriren.HumanResources.AcertaPremiosDMR.Entities;
using Ixriren.HumanResources.AcertaPremiosDMR.Properties;

namespace Ixriren.HumanResources.AcertaPremiosDMR.Pages
{
    internal class Parameters_Companies : PageBase
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.ErrorProvider errorProvider;
        private DevExpress.XtraEditors.LabelControl lblCompanies;
        private DevExpress.XtraEditors.ListBoxControl listBoxEmpresas;
        private DevExpress.XtraEditors.SearchControl searchControl1;

        /// <summary>
        /// Replaced by the engine's result on each forward entry, and restored as the data source
        /// when the search text is cleared.
        /// </summary>
        private BindingList<Entities.Company> _bindingSourceEmpresas = new BindingList<Entities.Company>();
        /// <summary>
        /// A plain copy of the loaded companies, used only as the source for filtering.
        /// </summary>
        private List<Company> _allCompanies = new List<Company>();
        public Parameters_Companies(Context context, INavigator navigator)
            : base(context, navigator)
        {
            InitializeComponent();
        }

        public override void ShowPage(bool forward)
        {
            // Going back to this page keeps the list and selection that were already loaded.
            if (!forward)
                return;
            try
            {
                using (var f = new ProgressForm((p, a) =>
                {
                    _bindingSourceEmpresas = _context.Engine.ObterEmpresas(p);
                    _allCompanies = _bindingSourceEmpresas.ToList();
                    // Cancellation is checked only after the list has fully loaded.
                    if (a.Cancel)
                        throw new OperationCanceledException();
                }))
                {
                    // A non-OK result rethrows the exception captured by the dialog to the caller
                    // of ShowPage.
                    if (f.ShowDialog(this) != DialogResult.OK)
                        throw f.Exception;
                }
            }
            catch (Exception)
            {
                throw;
            }
            listBoxEmpresas.DataSource = _bindingSourceEmpresas;
            listBoxEmpresas.ValueMember = "Codigo";
            listBoxEmpresas.DisplayMember = "Descricao";

            var selectedCompany = Settings.Default.Company;
            // If the saved code is not in the list, the current selection is kept.
            listBoxEmpresas.SelectedItem = _bindingSourceEmpresas.FirstOrDefault(x => x.Codigo == selectedCompany) ?? listBoxEmpresas.SelectedItem;
        }

        public override bool CanGoNext()
        {
            // The selection is written to the context before any check, so it stays there even
            // when a check fails.
            _context.Parameters.SelectedCompany = (Entities.Company)listBoxEmpresas.SelectedItem;
            if (_context.Parameters.SelectedCompany == null)
                throw new Exception("É necessário indicar uma empresa de origem.");

            // The checks run in order and the first failure stops the rest. The company is saved
            // to Settings after the version, permission and license checks pass but before the
            // module version check, so it is remembered even if that last check fails.
            using (var f = new ProgressForm((p, a) =>
            {
                if (!_context.Engine.IsVersionValid(_context.Parameters.SelectedCompany.Codigo, p))
                    throw new Exception("A base de dados selecionada não se encontra na versão mínima esperada. Use o Administrador do ERP Primavera para atualizar a Empresa.");

                if (!_context.Engine.UserHasRequiredPermissions(_context.Parameters.UserName, _context.Parameters.SelectedCompany.Codigo, p))
                    throw new Exception("O utilizador não tem acesso à operação de Processamento Manual em Recursos Humanos para a empresa selecionada.");

                if (!_context.Engine.HasRequiredLicense(_context.Parameters.SelectedCompany.Codigo, p))
                    throw new Exception("Não existe licenciamento suficiente para a execução deste utilitário.");


                Settings.Default.Company = _context.Parameters.SelectedCompany.Codigo;
                Settings.Default.Save();

                if (_context.Engine.GetValidationVersion(p) < new Version(10, 20, 00, 2045))
                    throw new Exception("A versão mínima do módulo de Recursos Humanos Primavera (10.0020.0.2045) não se encontra instalada.");

                if (a.Cancel)
                    throw new OperationCanceledException();
            }))
            {
                if (f.ShowDialog(this) != DialogResult.OK)
                    throw f.Exception;
            }
            return true;
        }

        public override string TopText()
        {
            return string.Empty;
        }

        public override Image GetBackGroundImage()
        {
            return Resources.Stepper_2;
        }

        private void searchControl1_EditValueChanging(object sender, ChangingEventArgs e)
        {
            // NewValue is the text being typed, and it is lowercased and trimmed before matching.
            string search = (e.NewValue?.ToString() ?? string.Empty).ToLowerInvariant().Trim();

            if (string.IsNullOrWhiteSpace(search))
            {
                // Sem filtro → mostra todas
                listBoxEmpresas.DataSource = _bindingSourceEmpresas;
            }
            else
            {
                // This is a substring match on either field, and null or empty fields are skipped.
                // For example, "lis" matches a description "Lisboa Lda".
                var filtered = _allCompanies
                    .Where(x =>
                        (!string.IsNullOrEmpty(x.Descricao) && x.Descricao.ToLowerInvariant().Contains(search)) ||
                        (!string.IsNullOrEmpty(x.Codigo) && x.Codigo.ToLowerInvariant().Contains(search))
                    )
                    .ToList();

                listBoxEmpresas.DataSource = filtered;
            }

            // Value and display members are set again after each DataSource swap.
            listBoxEmpresas.ValueMember = "Codigo";
            listBoxEmpresas.DisplayMember = "Descricao";
        }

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
            this.components = new System.ComponentModel.Container();
            this.errorProvider = new System.Windows.Forms.ErrorProvider(this.components);
            this.lblCompanies = new DevExpress.XtraEditors.LabelControl();
            this.listBoxEmpresas = new DevExpress.XtraEditors.ListBoxControl();
            this.searchControl1 = new DevExpress.XtraEditors.SearchControl();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.listBoxEmpresas)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.searchControl1.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // errorProvider
            // 
            this.errorProvider.ContainerControl = this;
            // 
            // lblCompanies
            // 
            this.lblCompanies.Location = new System.Drawing.Point(11, 11);
            this.lblCompanies.Name = "lblCompanies";
            this.lblCompanies.Size = new System.Drawing.Size(318, 13);
            this.lblCompanies.TabIndex = 1;
            this.lblCompanies.Text = "Selecione a Empresa de trabalho. Pode pesquisar na caixa abaixo:";
            // 
            // listBoxEmpresas
            // 
            this.listBoxEmpresas.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.listBoxEmpresas.Location = new System.Drawing.Point(11, 56);
            this.listBoxEmpresas.Name = "listBoxEmpresas";
            this.listBoxEmpresas.Size = new System.Drawing.Size(856, 420);
            this.listBoxEmpresas.TabIndex = 3;
            // 
            // searchControl1
            // 
            this.searchControl1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.searchControl1.Location = new System.Drawing.Point(11, 30);
            this.searchControl1.Name = "searchControl1";
            this.searchControl1.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Repository.ClearButton(),
            new DevExpress.XtraEditors.Repository.SearchButton()});
            this.searchControl1.Properties.NullValuePrompt = "Pesquisar empresa...";
            this.searchControl1.Size = new System.Drawing.Size(856, 20);
            this.searchControl1.TabIndex = 5;
            this.searchControl1.EditValueChanging += new DevExpress.XtraEditors.Controls.ChangingEventHandler(this.searchControl1_EditValueChanging);
            // 
            // Parameters_Companies
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.searchControl1);
            this.Controls.Add(this.listBoxEmpresas);
            this.Controls.Add(this.lblCompanies);
            this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Name = "Parameters_Companies";
            this.Padding = new System.Windows.Forms.Padding(8);
            this.Size = new System.Drawing.Size(878, 476);
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.listBoxEmpresas)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.searchControl1.Properties)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
