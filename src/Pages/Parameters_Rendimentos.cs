/*
 * Wizard page where the user picks the prize remuneration and the remunerations that count toward
 * annual pay. ShowPage loads the company's remunerations and stored parameters behind a progress
 * dialog. It then fills a lookup with the 'A41' entries and a checked list with all the others,
 * pre-checking the codes already stored as parameters. CanGoNext validates both choices and writes
 * them, with the processing year, into the shared context, so it relies on a forward ShowPage
 * having bound the controls first. Context-menu handlers bulk-edit the checks, and a shared helper
 * shows the tooltip for the prize lookup.
 */
using Ixriren.HumanResources.AcertaPremiosDMR.Entities;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.ComponentModel;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.Utils;
using Ixriren.HumanResources.AcertaPremiosDMR.Properties;

namespace Ixriren.HumanResources.AcertaPremiosDMR.Pages
{
    internal class Parameters_Rendimentos : PageBase
    {
        /// <summary>
        /// Title, text and icon of the hint shown by mostraToolTip, kept as fields so the click and
        /// hover paths show the same content.
        /// </summary>
        readonly String txtTooltipRemuneracao = "Remunerações do tipo 'A41'";
        readonly String tituloTooltipRemuneracao = "Remuneração do Prémio";
        readonly ToolTipIconType iconeTooltipRemuneracao = ToolTipIconType.Information;


        public Parameters_Rendimentos(Context context, INavigator navigator)
            : base(context, navigator)
        {
            InitializeComponent();
        }

        public override void ShowPage(bool forward)
        {
            // if was backwards, no need to initialize
            if (!forward)
            {
                return;
            }

            // The year editor is disabled in the designer, so this value is the one CanGoNext
            // later stores as AnoProcessamento.
            speExercicio.Value = 2025;
            // Obtém os rendimentos !
            List<Rendimento> rendimentos = new List<Rendimento>();
            List<ParametrosRHP> rendimentosParametros = new List<ParametrosRHP>();
            // Both loads run inside the progress form's callback; p is handed to the engine calls
            // and a carries the cancel request, which is checked only after both lists have been
            // fetched.
            using (var frm = new ProgressForm((p, a) =>
            {
                rendimentos = _context.Engine.ObtemRendimentos(_context.Parameters.SelectedCompany, p).ToList();
                rendimentosParametros = _context.Engine.ObtemParametrosRHP(_context.Parameters.SelectedCompany, p).ToList();
                if (a.Cancel)
                {
                    throw new OperationCanceledException();
                }
            }))
            {
                // Any result other than OK, including cancellation, rethrows the exception held by
                // the form, so nothing below runs with partial data.
                if (frm.ShowDialog(this) != DialogResult.OK)
                {
                    throw frm.Exception;
                }
            }

            // The two lists partition the remunerations by type: an entry with TipoRendimento
            // "A41" goes only to the prize lookup and every other entry goes only to the checked
            // list.
            var rendimentosRemuneracaoPremios = rendimentos.Where(x => x.TipoRendimento.Equals("A41")).ToList();
            var rendimentosRemuneracaoRetribuicaoAnual = rendimentos.Where(x => !x.TipoRendimento.Equals("A41")).ToList();

            // The lookup shows CodigoDescricao but its EditValue is Codigo, which is what
            // CanGoNext copies into the context.
            cbeRemuneracaoPremio.Properties.DisplayMember = "CodigoDescricao";
            cbeRemuneracaoPremio.Properties.ValueMember = "Codigo";
            cbeRemuneracaoPremio.Properties.NullText = "Selecione o tipo de remuneração...";
            cbeRemuneracaoPremio.Properties.Columns.Clear();
            cbeRemuneracaoPremio.Properties.Columns.Add(new LookUpColumnInfo("CodigoDescricao", "Remuneração"));
            cbeRemuneracaoPremio.Properties.DataSource = rendimentosRemuneracaoPremios;
            // Caso só exista um tipo de rendimento com o tipo 'A41', logo este já é pré-selecionado
            if (rendimentosRemuneracaoPremios.Count==1)
            {
                cbeRemuneracaoPremio.ItemIndex = 0;
            }
            // Caso não exista nenhum tipo de rendimento com o tipo 'A41', não é possível avançar !
            else if (!rendimentosRemuneracaoPremios.Any())
            {
                MessageBox.Show("Não existem rendimentos com o tipo 'A41'", "Aviso", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }

            chkListBoxRemunRetribuicaoAnual.DisplayMember = "CodigoDescricao";
            chkListBoxRemunRetribuicaoAnual.ValueMember = "Codigo";
            // Clears the previous binding before the new list is attached, since this runs on
            // every forward visit.
            chkListBoxRemunRetribuicaoAnual.DataSource = null;
            chkListBoxRemunRetribuicaoAnual.DataSource = rendimentosRemuneracaoRetribuicaoAnual;
            // Codes already present in the stored parameters, skipping null or empty ones, decide
            // which items start checked.
            var codigosExistentes = new HashSet<string>(
                                    rendimentosParametros
                                        .Where(x => !string.IsNullOrEmpty(x.Codigo))
                                        .Select(x => x.Codigo)
                                    );
            // Each item is checked exactly when its value is in the set; for example, with stored
            // codes {"R01"} and items R01 and R04, only R01 ends up checked.
            for (var index = 0; index < chkListBoxRemunRetribuicaoAnual.ItemCount; index++)
            {
                var rendimentoCod = chkListBoxRemunRetribuicaoAnual.GetItemValue(index)?.ToString();
                chkListBoxRemunRetribuicaoAnual.SetItemChecked(index, 
                    codigosExistentes.Contains(rendimentoCod));
            }
        }

        public override bool CanGoNext()
        {
            // Validation failures are reported by throwing, so whenever this method returns it
            // returns true.
            if (cbeRemuneracaoPremio.EditValue == null)
            {
                throw new Exception("Não existe remuneração de prémio selecionada");
            }

            // The prize code is stored before the annual-list check, so it is already in the
            // context even if the next check throws.
            _context.CodigoRemuneracaoPremio = cbeRemuneracaoPremio.EditValue.ToString();
            if (chkListBoxRemunRetribuicaoAnual.CheckedItems.Count == 0)
            {
                throw new Exception("Não existe nenhuma Remuneração de Retribuição Anual selecionada.");
            }

            // The checked items are compared as strings against each bound Rendimento's Codigo;
            // OfType drops any non-string item, so only entries whose code matches a checked
            // string are kept.
            _context.TiposDeRendimentosAnuaisSelecionados = ((IEnumerable<Rendimento>)chkListBoxRemunRetribuicaoAnual.DataSource).Where(x => chkListBoxRemunRetribuicaoAnual.CheckedItems.OfType<string>().Contains(x.Codigo)).ToList();
            // The spin value is a decimal; conversion yields the whole year that ShowPage set.
            _context.AnoProcessamento = Convert.ToInt32(speExercicio.Value);
            return true;
        }



        private void selecionarTudoToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Checks every item in the annual remuneration list.
            for (var index = 0; index < chkListBoxRemunRetribuicaoAnual.ItemCount; index++)
            {
                chkListBoxRemunRetribuicaoAnual.SetItemChecked(index, true);
            }
        }

        private void removerSelecaoToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Unchecks every item in the annual remuneration list.
            for (var index = 0; index < chkListBoxRemunRetribuicaoAnual.ItemCount; index++)
            {
                chkListBoxRemunRetribuicaoAnual.SetItemChecked(index, false);
            }
        }

        private void inverterSelecaoToolStripMenuItem_Click(object sender, EventArgs e)
        {
            for (var index = 0; index < chkListBoxRemunRetribuicaoAnual.ItemCount; index++)
            {
                // Each item's state is read and then written back negated, one item at a time.
                var isItemChecked = chkListBoxRemunRetribuicaoAnual.GetItemChecked(index);

                chkListBoxRemunRetribuicaoAnual.SetItemChecked(index, !isItemChecked);

            }
        }


        public override string TopText()
        {
            return string.Empty;
        }

        public override Image GetBackGroundImage()
        {
            return Resources.Stepper_2;
        }

        private void picToolTip_Click(object sender, EventArgs e)
        {
            mostraToolTip();
        }

        private void cbeRemuneracaoPremio_MouseHover(object sender, EventArgs e)
        {
            mostraToolTip();
        }

        /// <summary>
        /// Builds the hint from the three readonly fields and shows it through the default
        /// controller at the current mouse position, whichever control triggered it.
        /// </summary>
        private void mostraToolTip()
        {
            ToolTipControllerShowEventArgs args = new ToolTipControllerShowEventArgs();
            args.Title = tituloTooltipRemuneracao;
            args.ToolTip = txtTooltipRemuneracao;
            args.IconType = iconeTooltipRemuneracao;
            args.ToolTipLocation = ToolTipLocation.BottomRight;
            args.Rounded = true;

            ToolTipController.DefaultController.ShowHint(args, Control.MousePosition);
        }

        #region Designer generated code

        // Required designer variable.
        private IContainer components = null;

        // Clean up any resources being used.
        protected override void Dispose(bool disposing)
        {
            // Disposes the designer's component container, which owns the error provider, context
            // menu and tooltip.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        // Required method for Designer support - do not modify
        // the contents of this method with the code editor.
        private void InitializeComponent()
        {
            components = new Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Parameters_Rendimentos));
            errorProvider = new ErrorProvider(components);
            cbeRemuneracaoPremio = new LookUpEdit();
            speExercicio = new SpinEdit();
            lblExercicio = new LabelControl();
            lblTipoRemuneracaoRetribuicaoAnual = new LabelControl();
            lblTipoRemuneracaoPremio = new LabelControl();
            chkListBoxRemunRetribuicaoAnual = new CheckedListBoxControl();
            contextMenuStripRemun = new ContextMenuStrip(components);
            selecionarTudoToolStripMenuItem = new ToolStripMenuItem();
            removerSelecaoToolStripMenuItem = new ToolStripMenuItem();
            inverterSelecaoToolStripMenuItem = new ToolStripMenuItem();
            picToolTip = new PictureEdit();
            toolTip1 = new ToolTip(components);
            ((ISupportInitialize)errorProvider).BeginInit();
            ((ISupportInitialize)cbeRemuneracaoPremio.Properties).BeginInit();
            ((ISupportInitialize)speExercicio.Properties).BeginInit();
            ((ISupportInitialize)chkListBoxRemunRetribuicaoAnual).BeginInit();
            contextMenuStripRemun.SuspendLayout();
            ((ISupportInitialize)picToolTip.Properties).BeginInit();
            SuspendLayout();
            // 
            // errorProvider
            // 
            errorProvider.ContainerControl = this;
            // 
            // cbeRemuneracaoPremio
            // 
            cbeRemuneracaoPremio.Location = new System.Drawing.Point(194, 33);
            cbeRemuneracaoPremio.Name = "cbeRemuneracaoPremio";
            cbeRemuneracaoPremio.Properties.Buttons.AddRange(new EditorButton[] { new EditorButton(ButtonPredefines.Combo) });
            cbeRemuneracaoPremio.Size = new System.Drawing.Size(287, 20);
            cbeRemuneracaoPremio.TabIndex = 7;
            cbeRemuneracaoPremio.ToolTipIconType = ToolTipIconType.Information;
            cbeRemuneracaoPremio.MouseHover += cbeRemuneracaoPremio_MouseHover;
            // 
            // speExercicio
            // 
            speExercicio.EditValue = new decimal(new int[] { 0, 0, 0, 0 });
            speExercicio.Enabled = false;
            speExercicio.Location = new System.Drawing.Point(194, 8);
            speExercicio.Name = "speExercicio";
            speExercicio.Properties.Buttons.AddRange(new EditorButton[] { new EditorButton(ButtonPredefines.Combo) });
            speExercicio.Size = new System.Drawing.Size(100, 20);
            speExercicio.TabIndex = 6;
            // 
            // lblExercicio
            // 
            lblExercicio.Location = new System.Drawing.Point(11, 11);
            lblExercicio.Name = "lblExercicio";
            lblExercicio.Size = new System.Drawing.Size(83, 13);
            lblExercicio.TabIndex = 5;
            lblExercicio.Text = "Ano do Exercício:";
            // 
            // lblTipoRemuneracaoRetribuicaoAnual
            // 
            lblTipoRemuneracaoRetribuicaoAnual.Location = new System.Drawing.Point(11, 59);
            lblTipoRemuneracaoRetribuicaoAnual.Name = "lblTipoRemuneracaoRetribuicaoAnual";
            lblTipoRemuneracaoRetribuicaoAnual.Size = new System.Drawing.Size(378, 13);
            lblTipoRemuneracaoRetribuicaoAnual.TabIndex = 3;
            lblTipoRemuneracaoRetribuicaoAnual.Text = "Selecione a(s) Remunerações a considerar para o cálculo da Retribuição Anual:";
            // 
            // lblTipoRemuneracaoPremio
            // 
            lblTipoRemuneracaoPremio.Location = new System.Drawing.Point(11, 36);
            lblTipoRemuneracaoPremio.Name = "lblTipoRemuneracaoPremio";
            lblTipoRemuneracaoPremio.Size = new System.Drawing.Size(177, 13);
            lblTipoRemuneracaoPremio.TabIndex = 1;
            lblTipoRemuneracaoPremio.Text = "Selecione a Remuneração do Prémio:";
            // 
            // chkListBoxRemunRetribuicaoAnual
            // 
            chkListBoxRemunRetribuicaoAnual.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            chkListBoxRemunRetribuicaoAnual.CheckOnClick = true;
            chkListBoxRemunRetribuicaoAnual.ContextMenuStrip = contextMenuStripRemun;
            chkListBoxRemunRetribuicaoAnual.Items.AddRange(new CheckedListBoxItem[] { new CheckedListBoxItem(null, "R01"), new CheckedListBoxItem(null, "R04") });
            chkListBoxRemunRetribuicaoAnual.Location = new System.Drawing.Point(11, 78);
            chkListBoxRemunRetribuicaoAnual.Name = "chkListBoxRemunRetribuicaoAnual";
            chkListBoxRemunRetribuicaoAnual.Size = new System.Drawing.Size(855, 398);
            chkListBoxRemunRetribuicaoAnual.TabIndex = 8;
            // 
            // contextMenuStripRemun
            // 
            contextMenuStripRemun.Items.AddRange(new ToolStripItem[] { selecionarTudoToolStripMenuItem, removerSelecaoToolStripMenuItem, inverterSelecaoToolStripMenuItem });
            contextMenuStripRemun.Name = "contextMenuStripRemun";
            contextMenuStripRemun.Size = new System.Drawing.Size(164, 70);
            // 
            // selecionarTudoToolStripMenuItem
            // 
            selecionarTudoToolStripMenuItem.Name = "selecionarTudoToolStripMenuItem";
            selecionarTudoToolStripMenuItem.Size = new System.Drawing.Size(163, 22);
            selecionarTudoToolStripMenuItem.Text = "Selecionar tudo";
            selecionarTudoToolStripMenuItem.Click += selecionarTudoToolStripMenuItem_Click;
            // 
            // removerSelecaoToolStripMenuItem
            // 
            removerSelecaoToolStripMenuItem.Name = "removerSelecaoToolStripMenuItem";
            removerSelecaoToolStripMenuItem.Size = new System.Drawing.Size(163, 22);
            removerSelecaoToolStripMenuItem.Text = "Remover seleção";
            removerSelecaoToolStripMenuItem.Click += removerSelecaoToolStripMenuItem_Click;
            // 
            // inverterSelecaoToolStripMenuItem
            // 
            inverterSelecaoToolStripMenuItem.Name = "inverterSelecaoToolStripMenuItem";
            inverterSelecaoToolStripMenuItem.Size = new System.Drawing.Size(163, 22);
            inverterSelecaoToolStripMenuItem.Text = "Inverter seleção";
            inverterSelecaoToolStripMenuItem.Click += inverterSelecaoToolStripMenuItem_Click;
            // 
            // picToolTip
            // 
            picToolTip.Cursor = Cursors.Hand;
            picToolTip.EditValue = resources.GetObject("picToolTip.EditValue");
            picToolTip.Location = new System.Drawing.Point(487, 37);
            picToolTip.Name = "picToolTip";
            picToolTip.Properties.Appearance.BackColor = Color.Transparent;
            picToolTip.Properties.Appearance.Options.UseBackColor = true;
            picToolTip.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            picToolTip.Properties.ShowCameraMenuItem = DevExpress.XtraEditors.Controls.CameraMenuItemVisibility.Auto;
            picToolTip.Properties.SizeMode = DevExpress.XtraEditors.Controls.PictureSizeMode.Squeeze;
            picToolTip.Properties.SvgImageColorizationMode = DevExpress.Utils.SvgImageColorizationMode.Full;
            picToolTip.Size = new System.Drawing.Size(20, 20);
            picToolTip.TabIndex = 9;
            picToolTip.ToolTipAnchor = ToolTipAnchor.Cursor;
            picToolTip.Click += picToolTip_Click;
            // 
            // Parameters_Rendimentos
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(picToolTip);
            Controls.Add(chkListBoxRemunRetribuicaoAnual);
            Controls.Add(speExercicio);
            Controls.Add(lblExercicio);
            Controls.Add(cbeRemuneracaoPremio);
            Controls.Add(lblTipoRemuneracaoRetribuicaoAnual);
            Controls.Add(lblTipoRemuneracaoPremio);
            Font = new System.Drawing.Font("Tahoma", 8.25F);
            Name = "Parameters_Rendimentos";
            Padding = new Padding(8);
            Size = new System.Drawing.Size(877, 476);
            ((ISupportInitialize)errorProvider).EndInit();
            ((ISupportInitialize)cbeRemuneracaoPremio.Properties).EndInit();
            ((ISupportInitialize)speExercicio.Properties).EndInit();
            ((ISupportInitialize)chkListBoxRemunRetribuicaoAnual).EndInit();
            contextMenuStripRemun.ResumeLayout(false);
            ((ISupportInitialize)picToolTip.Properties).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }
        #endregion

        private ErrorProvider errorProvider;
        private SpinEdit speExercicio;
        private LabelControl lblExercicio;
        private LookUpEdit cbeRemuneracaoPremio;
        private LabelControl lblTipoRemuneracaoRetribuicaoAnual;
        private LabelControl lblTipoRemuneracaoPremio;
        /// <summary>
        /// Bound in ShowPage; its checked values are the codes read by CanGoNext.
        /// </summary>
        private CheckedListBoxControl chkListBoxRemunRetribuicaoAnual;
        private ContextMenuStrip contextMenuStripRemun;
        private ToolStripMenuItem selecionarTudoToolStripMenuItem;
        private ToolStripMenuItem removerSelecaoToolStripMenuItem;
        private ToolStripMenuItem inverterSelecaoToolStripMenuItem;
        private PictureEdit picToolTip;
        private ToolTip toolTip1;

    }
}
