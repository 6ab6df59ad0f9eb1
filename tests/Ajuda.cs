/*
 * Builds the test fixtures for the wizard tests. Erp creates a throw-away ERP folder tree with
 * SQLite databases, made from schema scripts plus the given inserts, and points the platform at it
 * through IXRIREN_ERP_ROOT. Assistente opens the real Wizard window and runs a 50 ms WinForms
 * timer that closes each message box, keeping its text, and answers the Ixriren ID sign-in dialog.
 * It also reads private fields of pages by reflection. Parallel runs are turned off because the
 * environment variable and the open forms are shared by the whole process.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Microsoft.Data.Sqlite;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Ixriren.HumanResources.AcertaPremiosDMR.Tests
{
    /// <summary>Dados do ERP (stand-in) preparados pelo teste: &lt;raiz&gt;/&lt;linha&gt;/&lt;instância&gt;/plataforma.db e &lt;empresa&gt;.db.</summary>
    internal sealed class Erp : IDisposable
    {
        /// <summary>
        /// Default platform data: three companies, two users whose passwords equal their names, and
        /// the ProcessamentoManual permission for RH given to admin on DEMO only and to consulta on
        /// ALFA only; several tests depend on exactly these rows.
        /// </summary>
        public const string Plataforma = @"INSERT INTO Empresas VALUES ('DEMO', 'Empresa Demo'), ('ALFA', 'Alfa Lda'), ('BETA', 'Beta SA');
INSERT INTO Utilizadores VALUES ('admin', 'admin'), ('consulta', 'consulta');
INSERT INTO Permissoes VALUES ('admin', 'DEMO', 'RH', 'ProcessamentoManual'), ('consulta', 'ALFA', 'RH', 'ProcessamentoManual');
INSERT INTO Modulos VALUES ('RH', '10.20.0.2045');";

        /// <summary>
        /// A new GUID folder under the temp path for each Erp, so tests never see each other's
        /// databases; Dispose deletes it.
        /// </summary>
        public readonly string Raiz = Path.Combine(Path.GetTempPath(), "erp-" + Guid.NewGuid().ToString("N"));

        public Erp(string plataforma = Plataforma, string demo = "")
        {
            // Process-wide and never restored, so the Erp made last decides which root
            // StdPlatBS.Raiz returns; this is why tests must not run in parallel.
            Environment.SetEnvironmentVariable("IXRIREN_ERP_ROOT", Raiz);
            Instancia("Executive", "DEFAULT", plataforma, demo);
        }

        /// <summary>
        /// Every instance gets both a plataforma.db and a DEMO.db; with demo left empty the company
        /// database has only the schema's tables and no rows.
        /// </summary>
        public void Instancia(string linha, string instancia, string plataforma, string demo = "")
        {
            var pasta = Path.Combine(Raiz, linha, instancia);
            Directory.CreateDirectory(pasta);
            Executa(Path.Combine(pasta, "plataforma.db"), "plataforma.sql", plataforma);
            Executa(Path.Combine(pasta, "DEMO.db"), "empresa.sql", demo);
        }

        public static List<object[]> Consulta(string ficheiro, string sql)
        {
            using var ligacao = new SqliteConnection("Data Source=" + ficheiro);
            ligacao.Open();
            using var leitor = new SqliteCommand(sql, ligacao).ExecuteReader();
            var linhas = new List<object[]>();
            while (leitor.Read())
            {
                var valores = new object[leitor.FieldCount];
                leitor.GetValues(valores);
                linhas.Add(valores);
            }
            return linhas;
        }

        /// <summary>
        /// The schema script is read from the test output folder and the inserts are appended to
        /// it; the default connection mode creates the file, and the one command runs every
        /// statement of the combined script.
        /// </summary>
        private static void Executa(string ficheiro, string esquema, string dados)
        {
            using var ligacao = new SqliteConnection("Data Source=" + ficheiro);
            ligacao.Open();
            var sql = File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, esquema)) + dados;
            new SqliteCommand(sql, ligacao).ExecuteNonQuery();
        }

        public void Dispose()
        {
            // Pooled connections keep the database files open, so without clearing the pools the
            // recursive delete can fail on files still in use.
            SqliteConnection.ClearAllPools();
            Directory.Delete(Raiz, true);
        }
    }

    /// <summary>A janela do assistente aberta como o utilizador a abre; fecha as caixas de mensagem (guardando o texto) e responde ao sign-in Ixriren ID.</summary>
    internal sealed class Assistente : IDisposable
    {
        public readonly Wizard Janela = new Wizard();
        public readonly List<string> Mensagens = new List<string>();
        public string[] ContaIxriren;
        /// <summary>
        /// A WinForms timer ticks on the UI thread, including inside the modal loops of
        /// MessageBox.Show and ShowDialog, so it can close dialogs that the code under test opens
        /// and then waits on.
        /// </summary>
        private readonly Timer _vigia = new Timer { Interval = 50 };

        public Assistente()
        {
            _vigia.Tick += Vigia;
            _vigia.Start();
            // Shows the window and pumps messages once, so its load handlers have run before the
            // constructor returns.
            Janela.Show();
            Application.DoEvents();
        }

        /// <summary>
        /// With no owner, the field is read from the page shown now; a wrong name makes GetField
        /// return null and the call throw.
        /// </summary>
        public T Campo<T>(string nome, object dono = null)
        {
            dono ??= Janela.PaginaAtual;
            return (T)dono.GetType().GetField(nome, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(dono);
        }

        public void Seguinte()
        {
            // The message pump after GoNext lets the timer close any message box the step raised,
            // so Mensagens is filled before the caller asserts.
            Janela.GoNext();
            Application.DoEvents();
        }

        public void Login(string utilizador, string password)
        {
            Campo<TextBox>("txtUserName").Text = utilizador;
            Campo<TextBox>("txtPassword").Text = password;
            Seguinte();
        }

        private void Vigia(object sender, EventArgs e)
        {
            foreach (var form in Application.OpenForms.Cast<Form>().ToList())
            {
                // Recognises the message box by the private type and field names of the WinForms
                // implementation in use, because the text is not exposed publicly.
                if (form.GetType().Name == "MessageBoxForm")
                {
                    Mensagens.Add((string)form.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form));
                    form.Close();
                }
                else if (form.Text == "Ixriren ID")
                {
                    // The first text box is the account and the second the password, in the order
                    // LoginIxrirenId adds them; ContaIxriren must be set before the dialog appears
                    // or this throws.
                    var caixas = form.Controls.OfType<TextBox>().ToList();
                    caixas[0].Text = ContaIxriren[0];
                    caixas[1].Text = ContaIxriren[1];
                    ((Button)form.AcceptButton).PerformClick();
                }
            }
        }

        public void Dispose()
        {
            // The timer is disposed first so it cannot tick against a window that is already
            // disposed.
            _vigia.Dispose();
            Janela.Dispose();
        }
    }
}
