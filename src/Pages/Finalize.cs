/*
 * Runs the final wizard step. When the page is shown, it recomputes ValorIrsAli for every income
 * detail of the selected employees inside a progress dialog and saves changed values through the
 * engine, with one transaction per employee. It then shows a summary message in the label, while
 * log lines build up in the text box. ShowPage clears the log, calls Processa with the page itself
 * as logger, and appends a closing instruction. Processa turns off ListChanged events on the
 * shared employee list for the whole run. Log goes through Invoke, so it can be called from the
 * code that ProgressForm runs.
 */
using DevExpress.XtraEditors;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Ixriren.HumanResources.AcertaPremiosDMR.Entities;
using System.Linq;
using Ixriren.HumanResources.AcertaPremiosDMR.Properties;
using System.Collections.Generic;
using System.Text;

namespace Ixriren.HumanResources.AcertaPremiosDMR.Pages
{
    internal class Finalize : PageBase, ILogger
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label lblSucesso;
        private System.Windows.Forms.TextBox textBox1;

        public Finalize(Context context, INavigator navigator)
            : base(context, navigator)
        {
            InitializeComponent();
        }

        public override void ShowPage(bool forward)
        {
            base.ShowPage(forward);
            // The log is cleared on every visit, so text from an earlier run never stays in the
            // box.
            textBox1.Text = string.Empty;
            // The finally block restores the default cursor even if Processa throws.
            Cursor.Current = Cursors.WaitCursor;
            try
            {
                Processa(this);
                // This line runs only if Processa returns normally, and it is appended after any
                // success or error lines already logged.
                Log($"{Environment.NewLine}{Environment.NewLine}Faça clique em <Fechar> para sair da aplicação.{Environment.NewLine}");
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>
        /// msg takes the return value of AtualizaValorIrsAli. If the dialog does not end with OK
        /// and carries an exception, that exception's message replaces msg. Otherwise the label
        /// shows whatever the run returned, which is empty if it never finished.
        /// </summary>
        private void Processa(Ixriren.HumanResources.AcertaPremiosDMR.Entities.ILogger logger)
        {
            var msg = string.Empty;
            // Events stay off while the run changes the employees' data, and the finally block
            // turns them back on even when the dialog fails.
            _context.RendimentosDoFuncionarios.RaiseListChangedEvents = false;
            try
            {
                using (var f = new ProgressForm((p, a) =>
                {
                    msg = AtualizaValorIrsAli(_context.Parameters.SelectedCompany, logger, p, a);
                }))
                {
                    if (f.ShowDialog(this) != DialogResult.OK && f.Exception != null)
                        msg = f.Exception.Message;
                }
            }
            finally
            {
                _context.RendimentosDoFuncionarios.RaiseListChangedEvents = true;
            }
            lblSucesso.Text = msg;
        }



        /// <summary>
        /// The order of the checks matters: an empty selection wins over the error flag. For
        /// example, hadErrors true with 3 of 5 gives "O processo foi concluido com erros.
        /// Funcionários atualizados: 3 de 5."
        /// </summary>
        public string AtualizaMensagemFinal(bool hadErrors, int updatedCount, int total)
        {
            if (total == 0)
                return "Nenhum funcionário selecionado.";

            if (hadErrors)
                return $"O processo foi concluido com erros. Funcionários atualizados: {updatedCount} de {total}.";

            return $"O processo foi concluido com sucesso. Funcionários atualizados: {updatedCount} de {total}.";
        }

        /// <summary>
        /// Returns a message for the user instead of throwing. Per-employee failures are logged and
        /// flagged, and any other exception, including cancellation, becomes an "Erro ao executar"
        /// message.
        /// </summary>
        public string AtualizaValorIrsAli(
            Ixriren.HumanResources.AcertaPremiosDMR.Entities.Company company,
            Ixriren.HumanResources.AcertaPremiosDMR.Entities.ILogger logger,
            ProgressChangedEventHandler progress,
            CancelEventArgs cancelArgs)
        {
            // Takes a snapshot of the selected rows, so the loop works on a fixed set.
            var selectedFuncionarios = _context.RendimentosDoFuncionarios
                .Where(e => e.Selected)
                .ToList();

            if (selectedFuncionarios.Count == 0)
                return "Nenhum funcionário selecionado.";

            // An employee with a null details list counts as zero details here.
            int totalDetails = selectedFuncionarios
                .Sum(f => f.DetalhesRendimentos?.Count ?? 0);

            if (totalDetails == 0)
                return "Nenhum detalhe para processar.";

            // Each detail adds an equal share of 100. With 8 details the step is 12.5, so after 3
            // details totalProgress is 37.5 and the reported percent is 37. Math.Min keeps
            // rounding drift from going above 100.
            double totalProgressStep = 100.0 / totalDetails;
            double totalProgress = 0;

            bool hadErrors = false;
            int updatedCount = 0;
            // Only periods from employees whose engine update went through are merged into this
            // set.
            var updatedPeriods = new HashSet<int>();

            try
            {
                foreach (var funcionario in selectedFuncionarios)
                {
                    // Cancellation is checked only between employees, so an employee already being
                    // processed always finishes or rolls back first.
                    if (cancelArgs.Cancel)
                        throw new OperationCanceledException("Operação cancelada pelo utilizador.");

                    // Both collections are per employee, so a failed employee adds neither
                    // statements nor periods to the run totals.
                    var query = new StringBuilder();
                    var funcionarioPeriods = new HashSet<int>();

                    // The transaction is committed after this employee's updates and undone in the
                    // catch block if anything throws.
                    _context.Engine.Motor.IniciaTransaccao();

                    try
                    {
                        foreach (var detalhe in funcionario.DetalhesRendimentos)
                        {
                            totalProgress += totalProgressStep;
                            int progressPercent = Math.Min(100, (int)totalProgress);

                            // For example, Valor 1000 and ValorIsento 250.456 give 749.544, which
                            // rounds to 749.54. Valor 1000 with ValorIsento 1200 gives -200, which
                            // is clamped to 0.
                            double newValue = Math.Round(detalhe.Valor - detalhe.ValorIsento,2);

                            if (newValue < 0)
                                newValue = 0;

                            // Only changed details are written, using an exact double comparison.
                            // The previous value is kept in ValorIrsAliAntigo before it is
                            // overwritten.
                            if (detalhe.ValorIrsAli != newValue)
                            {
                                detalhe.ValorIrsAliAntigo = detalhe.ValorIrsAli;
                                detalhe.ValorIrsAli = newValue;
                                funcionarioPeriods.Add(detalhe.Periodo);
                                // The same builder is later checked for content and handed to the
                                // engine's AtualizaValorIrsAli.
                                _context.Engine.CriaQueryUpdate(query, detalhe.NumProc, detalhe.IdLinha,
                                    detalhe.ValorIrsAli, progressPercent, progress);
                            }

                            // Progress is reported for every detail, changed or not, with the
                            // detail as sender.
                            progress.Invoke(detalhe, new ProgressChangedEventArgs(
                                progressPercent,
                                $"A atualizar ValorIRSAli {funcionario.Nome}..."));
                        }

                        // updatedCount counts employees whose batch was sent, not individual
                        // details.
                        if (query.Length > 0)
                        {
                            _context.Engine.AtualizaValorIrsAli(company, query, (int)totalProgress, progress);
                            updatedCount++;
                        }

                        // This code is reached only if the engine call above returned without
                        // throwing.
                        foreach (var period in funcionarioPeriods)
                        {
                            updatedPeriods.Add(period);
                        }

                        _context.Engine.Motor.TerminaTransaccao();
                    }
                    catch (Exception exFuncionario)
                    {
                        _context.Engine.Motor.DesfazTransaccao();
                        hadErrors = true;
                        logger.Log($"Erro ao atualizar {funcionario.Codigo} - {funcionario.Nome}: {exFuncionario.Message}{Environment.NewLine}");
                    }
                }

                // Periods are listed in ascending order.
                if (updatedPeriods.Count > 0)
                {
                    var periodsText = string.Join(", ", updatedPeriods.OrderBy(p => p));
                    logger.Log($"Foram atualizados os valores isentos nos períodos: {periodsText}." +
                        $"{Environment.NewLine}Deve proceder ao processamento e reenvio da DMR de retificação.");
                }
                else
                    logger.Log($"Nenhum período foi atualizado.{Environment.NewLine}");
                progress.Invoke(null, new ProgressChangedEventArgs(100, "Atualização concluída."));
                return AtualizaMensagemFinal(hadErrors, updatedCount, selectedFuncionarios.Count);
            }
            catch (Exception ex)
            {
                // Employees committed before the exception stay committed.
                return "Erro ao executar a atualização: " + ex.Message + ".";
            }
        }

        /// <summary>
        /// Invoke runs the append on the text box's owning thread and waits for it to finish.
        /// </summary>
        public void Log(string message)
        {
            textBox1.Invoke(new MethodInvoker(() =>
            {
                textBox1.Text += message;
            }));
        }

        /// <summary>
        /// Going back is refused once the update step has been reached.
        /// </summary>
        public override bool CanGoBack()
        {
            return false;
        }

        public override string TopText()
        {
            return string.Empty;
        }

        public override Image GetBackGroundImage()
        {
            return Resources.Stepper_4;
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
            this.lblSucesso = new System.Windows.Forms.Label();
            this.textBox1 = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            // 
            // lblSucesso
            // 
            this.lblSucesso.AutoSize = true;
            this.lblSucesso.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblSucesso.Location = new System.Drawing.Point(11, 18);
            this.lblSucesso.Name = "lblSucesso";
            this.lblSucesso.Size = new System.Drawing.Size(244, 17);
            this.lblSucesso.TabIndex = 0;
            this.lblSucesso.Text = "O processo foi concluido com sucesso.";
            // 
            // textBox1
            // 
            this.textBox1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.textBox1.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.textBox1.Location = new System.Drawing.Point(14, 43);
            this.textBox1.Multiline = true;
            this.textBox1.Name = "textBox1";
            this.textBox1.ReadOnly = true;
            this.textBox1.Size = new System.Drawing.Size(639, 446);
            this.textBox1.TabIndex = 1;
            // 
            // Finalize
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.textBox1);
            this.Controls.Add(this.lblSucesso);
            this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Name = "Finalize";
            this.Padding = new System.Windows.Forms.Padding(8);
            this.Size = new System.Drawing.Size(664, 489);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
