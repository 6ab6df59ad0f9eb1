// Stand-in for the ERP v10 platform (StdPlatBS100.StdPlatBS), a host program: the installed lines and instances are folders
// <raiz>/<linha>/<instância>/ under IXRIREN_ERP_ROOT (default ./erp); each instance answers from its plataforma.db (SQLite).
// The licence answer always refuses; the Ixriren ID sign-in is a small window that returns what the user types.
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using ErpBS100;
using Microsoft.Data.Sqlite;

namespace StdPlatBS100
{
    public class StdPlatBS
    {
        private const string MensagemLogin = "Utilizador ou palavra-passe inválidos.";

        public static string Raiz => Environment.GetEnvironmentVariable("IXRIREN_ERP_ROOT") ?? Path.GetFullPath("erp");

        /// <summary>Pasta da instância aberta.</summary>
        public string Pasta { get; private set; }

        public static List<string> Linhas() => Pastas(Raiz);

        public static List<string> Instancias(string linha) => Pastas(Path.Combine(Raiz, linha));

        private static List<string> Pastas(string pasta) =>
            Directory.Exists(pasta) ? Directory.GetDirectories(pasta).Select(Path.GetFileName).OrderBy(x => x).ToList() : new List<string>();

        public void AbrePlataforma(string linha, string instancia)
        {
            var pasta = Path.Combine(Raiz, linha, instancia);
            if (!File.Exists(Path.Combine(pasta, "plataforma.db")))
                throw new Exception($"A instância '{instancia}' da linha '{linha}' não existe.");
            Pasta = pasta;
        }

        public DataTable ConsultaDataTable(string sql, params SqliteParameter[] parametros)
        {
            using var ligacao = BaseDados.Abre(Path.Combine(Pasta, "plataforma.db"));
            return BaseDados.Consulta(ligacao, null, sql, parametros);
        }

        /// <summary>Valida o utilizador e a palavra-passe (com autenticação Windows, só o utilizador); falha com a mensagem do ERP.</summary>
        public void ValidaUtilizador(string utilizador, string password, bool autenticacaoWindows)
        {
            var linhas = ConsultaDataTable("SELECT Password FROM Utilizadores WHERE Utilizador = @u", new SqliteParameter("@u", utilizador ?? string.Empty)).Rows;
            if (linhas.Count == 0)
                throw new Exception(autenticacaoWindows ? $"O utilizador do Windows '{utilizador}' não está registado no ERP." : MensagemLogin);
            if (!autenticacaoWindows && !string.Equals(linhas[0][0] as string, password ?? string.Empty))
                throw new Exception(MensagemLogin);
        }

        /// <summary>O licenciamento do ERP não é reproduzido: a resposta é sempre negativa.</summary>
        public bool TemLicenca(string empresa, string modulo) => false;

        /// <summary>Sign-in da conta Ixriren ID: devolve o que o utilizador escreveu, ou nada se cancelar.</summary>
        public bool LoginIxrirenId(out string conta, out string password)
        {
            using var janela = new Form { Text = "Ixriren ID", FormBorderStyle = FormBorderStyle.FixedDialog, MaximizeBox = false, MinimizeBox = false, StartPosition = FormStartPosition.CenterParent, ClientSize = new Size(280, 110) };
            var txtConta = new TextBox { Location = new Point(110, 12), Width = 158 };
            var txtPassword = new TextBox { Location = new Point(110, 40), Width = 158, PasswordChar = '*' };
            var ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Location = new Point(112, 75) };
            var cancelar = new Button { Text = "Cancelar", DialogResult = DialogResult.Cancel, Location = new Point(193, 75) };
            janela.Controls.AddRange(new Control[] { new Label { Text = "Conta:", Location = new Point(12, 15), AutoSize = true }, txtConta, new Label { Text = "Palavra-passe:", Location = new Point(12, 43), AutoSize = true }, txtPassword, ok, cancelar });
            janela.AcceptButton = ok;
            janela.CancelButton = cancelar;
            var aceite = janela.ShowDialog() == DialogResult.OK;
            conta = aceite ? txtConta.Text : null;
            password = aceite ? txtPassword.Text : null;
            return aceite;
        }
    }
}
