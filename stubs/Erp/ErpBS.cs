// Stand-in for the ERP v10 engine (ErpBS100.ErpBS), a host program: opens a company's SQLite database (<instância>/<empresa>.db) and runs queries, updates and transactions on it.
using System;
using System.Data;
using System.IO;
using Microsoft.Data.Sqlite;
using StdPlatBS100;

namespace ErpBS100
{
    public class ErpBS
    {
        private SqliteConnection ligacao;
        private SqliteTransaction transacao;

        /// <summary>Código da empresa aberta (null quando nenhuma).</summary>
        public string Empresa { get; private set; }

        private SqliteConnection Ligacao => ligacao ?? throw new InvalidOperationException("Não existe nenhuma empresa aberta.");

        public void AbreEmpresaTrabalho(StdPlatBS plataforma, string empresa)
        {
            FechaEmpresaTrabalho();
            ligacao = BaseDados.Abre(Path.Combine(plataforma.Pasta, empresa + ".db"));
            Empresa = empresa;
        }

        public void FechaEmpresaTrabalho()
        {
            transacao?.Dispose();
            transacao = null;
            ligacao?.Dispose();
            ligacao = null;
            Empresa = null;
        }

        public DataTable ConsultaDataTable(string sql) => BaseDados.Consulta(Ligacao, transacao, sql);

        public int ExecutaSQL(string sql)
        {
            using var comando = new SqliteCommand(sql, Ligacao, transacao);
            return comando.ExecuteNonQuery();
        }

        public void IniciaTransaccao() => transacao = Ligacao.BeginTransaction();

        public void TerminaTransaccao() => FechaTransaccao(true);

        public void DesfazTransaccao() => FechaTransaccao(false);

        private void FechaTransaccao(bool confirma)
        {
            if (confirma)
                transacao.Commit();
            else
                transacao.Rollback();
            transacao.Dispose();
            transacao = null;
        }
    }
}
