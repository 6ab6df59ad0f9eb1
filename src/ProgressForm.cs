using System;
using System.ComponentModel;
using System.Threading;
using System.Windows.Forms;

namespace Ixriren.HumanResources.AcertaPremiosDMR
{
    /// <summary>
    /// Executa um trabalho longo numa thread à parte, mostrando o seu progresso; o botão Cancelar pede o cancelamento.
    /// Termina com DialogResult.OK quando o trabalho termina, ou com a exceção em Exception.
    /// </summary>
    internal class ProgressForm : Form
    {
        private readonly Action<ProgressChangedEventHandler, CancelEventArgs> _trabalho;
        private readonly CancelEventArgs _cancelamento = new CancelEventArgs();

        public ProgressForm(Action<ProgressChangedEventHandler, CancelEventArgs> trabalho)
        {
            _trabalho = trabalho;
            InitializeComponent();
        }

        public Exception Exception { get; private set; }

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            // Starting in OnShown makes the dialog visible before the work begins. A background
            // thread does not keep the process alive if the window closes.
            new Thread(Executa) { IsBackground = true }.Start();
        }

        private void Executa()
        {
            try
            {
                // Every exception, including OperationCanceledException, is kept in Exception
                // instead of escaping the thread.
                _trabalho(Progresso, _cancelamento);
            }
            catch (Exception ex)
            {
                Exception = ex;
            }
            // Marshalled to the UI thread. Setting DialogResult closes the modal dialog: OK on
            // success, Abort when Exception is set.
            BeginInvoke(new MethodInvoker(() => DialogResult = Exception == null ? DialogResult.OK : DialogResult.Abort));
        }

        private void Progresso(object sender, ProgressChangedEventArgs e)
        {
            BeginInvoke(new MethodInvoker(() =>
            {
                // Out-of-range percentages are clamped, e.g. 120 shows 100 and -5 shows 0. The
                // label changes only for a non-empty string.
                progressBar.Value = Math.Max(0, Math.Min(100, e.ProgressPercentage));
                if (e.UserState is string texto && texto.Length > 0)
                    lblMensagem.Text = texto;
            }));
        }

        private void btnCancelar_Click(object sender, EventArgs e)
        {
            // This only raises a flag that the work must poll itself. Disabling the button makes
            // the request a one-time action.
            _cancelamento.Cancel = true;
            btnCancelar.Enabled = false;
        }

        private System.Windows.Forms.Label lblMensagem;
        private System.Windows.Forms.ProgressBar progressBar;
        private System.Windows.Forms.Button btnCancelar;

        private void InitializeComponent()
        {
            this.lblMensagem = new System.Windows.Forms.Label();
            this.progressBar = new System.Windows.Forms.ProgressBar();
            this.btnCancelar = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lblMensagem
            // 
            this.lblMensagem.AutoEllipsis = true;
            this.lblMensagem.Location = new System.Drawing.Point(12, 12);
            this.lblMensagem.Name = "lblMensagem";
            this.lblMensagem.Size = new System.Drawing.Size(376, 17);
            this.lblMensagem.TabIndex = 0;
            this.lblMensagem.Text = "A processar...";
            // 
            // progressBar
            // 
            this.progressBar.Location = new System.Drawing.Point(12, 35);
            this.progressBar.Name = "progressBar";
            this.progressBar.Size = new System.Drawing.Size(376, 20);
            this.progressBar.TabIndex = 1;
            // 
            // btnCancelar
            // 
            this.btnCancelar.Location = new System.Drawing.Point(313, 64);
            this.btnCancelar.Name = "btnCancelar";
            this.btnCancelar.Size = new System.Drawing.Size(75, 23);
            this.btnCancelar.TabIndex = 2;
            this.btnCancelar.Text = "Cancelar";
            this.btnCancelar.UseVisualStyleBackColor = true;
            this.btnCancelar.Click += new System.EventHandler(this.btnCancelar_Click);
            // 
            // ProgressForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(400, 96);
            this.ControlBox = false;
            this.Controls.Add(this.btnCancelar);
            this.Controls.Add(this.progressBar);
            this.Controls.Add(this.lblMensagem);
            this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "ProgressForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Aguarde...";
            this.ResumeLayout(false);
        }
    }
}
