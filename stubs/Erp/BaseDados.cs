// Part of the stand-in for the ERP v10 host (ErpBS100/StdPlatBS100): opens its SQLite databases and reads query results into DataTables.
using System;
using System.Data;
using System.IO;
using Microsoft.Data.Sqlite;

namespace ErpBS100
{
    internal static class BaseDados
    {
        public static SqliteConnection Abre(string ficheiro)
        {
            if (!File.Exists(ficheiro))
                throw new Exception($"A base de dados '{ficheiro}' não existe.");
            var ligacao = new SqliteConnection(new SqliteConnectionStringBuilder { DataSource = ficheiro, Mode = SqliteOpenMode.ReadWrite }.ToString());
            ligacao.Open();
            return ligacao;
        }

        public static DataTable Consulta(SqliteConnection ligacao, SqliteTransaction transacao, string sql, params SqliteParameter[] parametros)
        {
            using var comando = new SqliteCommand(sql, ligacao, transacao);
            comando.Parameters.AddRange(parametros);
            using var leitor = comando.ExecuteReader();
            var tabela = new DataTable();
            for (var i = 0; i < leitor.FieldCount; i++)
                tabela.Columns.Add(leitor.GetName(i), typeof(object));
            while (leitor.Read())
            {
                var valores = new object[leitor.FieldCount];
                leitor.GetValues(valores);
                tabela.Rows.Add(valores);
            }
            return tabela;
        }
    }
}
