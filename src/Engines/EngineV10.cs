using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using Ixriren.HumanResources.AcertaPremiosDMR.Entities;
using Ixriren.HumanResources.AcertaPremiosDMR.Helpers;
using ErpBS100;
using StdPlatBS100;

namespace Ixriren.HumanResources.AcertaPremiosDMR.Engines
{
    /// <summary>
    /// Motor do ERP v10: linhas, instâncias, login, empresas, rendimentos e atualização do ValorIrsAli.
    /// </summary>
    internal class EngineV10 : EngineBase
    {
        /// <summary>
        /// Module code used for the licence, permission and version lookups.
        /// </summary>
        private const string ModuloRH = "RH";

        public override string GetCountryKey()
        {
            return "PT";
        }

        public override DataTable GetData(Company company, string query)
        {
            // Switches the company only when it differs from the one already open.
            AbreEmpresa(company);
            return Motor.ConsultaDataTable(query);
        }

        public override bool Initialize(DtoProduct product, string instance)
        {
            // The base call stores product and instance first, so they are kept even when false is
            // returned. The open company is closed and both ERP objects are dropped before
            // reopening, so a null argument leaves Motor and Plataforma null.
            base.Initialize(product, instance);
            Motor?.FechaEmpresaTrabalho();
            Motor = null;
            Plataforma = null;
            if (product == null || instance == null)
                return false;

            Plataforma = new StdPlatBS();
            Plataforma.AbrePlataforma(product.DescricaoVersao, instance);
            Motor = new ErpBS();
            return true;
        }

        public override IEnumerable<string> GetInstances(DtoProduct product, ProgressChangedEventHandler progress = null)
        {
            Notifica(progress, 0, "A obter instâncias...");
            var result = StdPlatBS.Instancias(product.DescricaoVersao);
            Notifica(progress, 100, "Processo concluído.");
            return result;
        }

        public override List<DtoProduct> GetSupportedProducts(ProgressChangedEventHandler progress = null)
        {
            Notifica(progress, 0, "A obter produtos...");
            var result = StdPlatBS.Linhas().Select(linha => new DtoProduct { DescricaoVersao = linha, Engine = this }).ToList();
            Notifica(progress, 100, "Processo concluído.");
            return result;
        }

        public override ErpUser ValidateLogin(string user, string pwd, bool WinAuth, ProgressChangedEventHandler progress)
        {
            Notifica(progress, 0, "A autenticar...");
            // With Windows authentication the typed credentials are ignored. The current Windows
            // user name and an empty password are used and stored instead.
            if (WinAuth)
            {
                user = Environment.UserName;
                pwd = string.Empty;
            }
            Plataforma.ValidaUtilizador(user, pwd, WinAuth);
            // Credentials are stored only after ValidaUtilizador returns.
            UserName = user;
            Password = pwd;
            Notifica(progress, 100, "Autenticação concluída.");
            return new ErpUser { Login = user, Pwd = pwd };
        }

        public override bool IsUsingIxrirenId()
        {
            var linhas = Plataforma.ConsultaDataTable("SELECT AutenticacaoIxrirenId FROM Instancia").Rows;
            // An Instancia table with no rows counts as not using the ID. NULL or blank reads as
            // false through SafeType.
            return linhas.Count > 0 && SafeType<bool>(linhas[0][0]);
        }

        public override Task<IxrirenUserData> GetIxrirenIdLogin()
        {
            IxrirenUserData user = null;
            if (Plataforma.LoginIxrirenId(out var conta, out var password))
                user = new IxrirenUserData { IsIxrirenId = true, Name = conta, Password = password };
            return Task.FromResult(user);
        }

        public override bool HasRequiredLicense(string empresa, ProgressChangedEventHandler progress)
        {
            Notifica(progress, 0, "A validar licenciamento...");
            return Plataforma.TemLicenca(empresa, ModuloRH);
        }

        public override bool UserHasRequiredPermissions(string user, string empresa, ProgressChangedEventHandler progress)
        {
            Notifica(progress, 0, "A obter premissões necessárias...");
            // User and company go through Texto, so embedded quotes are doubled. COUNT(*) always
            // returns one row, so Rows[0] exists.
            var total = Plataforma.ConsultaDataTable(
                $"SELECT COUNT(*) FROM Permissoes WHERE Utilizador = {Texto(user)} AND Empresa = {Texto(empresa)} " +
                $"AND Modulo = '{ModuloRH}' AND Operacao = 'ProcessamentoManual'").Rows[0][0];
            Notifica(progress, 100, "Premissões obtidas.");
            return SafeType<int>(total) > 0;
        }

        public override BindingList<Company> ObterEmpresas(ProgressChangedEventHandler progress)
        {
            Notifica(progress, 0, "A obter empresas...");
            var empresas = Plataforma.ConsultaDataTable("SELECT Codigo, Descricao FROM Empresas ORDER BY Codigo").Rows
                .Cast<DataRow>().Select(ConvertToEntity<Company>).ToList();
            Notifica(progress, 100, "Empresas obtidas.");
            return new BindingList<Company>(empresas);
        }

        public override Version GetValidationVersion(ProgressChangedEventHandler progress)
        {
            Notifica(progress, 0, "A obter validação versão...");
            var linhas = Plataforma.ConsultaDataTable($"SELECT Versao FROM Modulos WHERE Modulo = '{ModuloRH}'").Rows;
            // With no row this returns Version 0.0. A NULL or blank Versao becomes null, and new
            // Version(null) throws ArgumentNullException.
            return linhas.Count == 0 ? new Version() : new Version(SafeType<string>(linhas[0][0]));
        }

        public override IEnumerable<Rendimento> ObtemRendimentos(Company company, ProgressChangedEventHandler progress)
        {
            Notifica(progress, 0, "A obter rendimentos...");
            var result = GetData<Rendimento>(company, "SELECT Codigo, Descricao, TipoRendimento FROM Remuneracoes ORDER BY Codigo").ToList();
            // Display text such as "10 - Prémio".
            result.ForEach(r => r.CodigoDescricao = $"{r.Codigo} - {r.Descricao}");
            Notifica(progress, 100, "Concluído.");
            return result;
        }

        public override IEnumerable<ParametrosRHP> ObtemParametrosRHP(Company company, ProgressChangedEventHandler progress)
        {
            Notifica(progress, 0, "A obter parametros RHP...");
            var result = GetData<ParametrosRHP>(company, "SELECT Remuneracao AS Codigo FROM ParametrosRHP").ToList();
            Notifica(progress, 100, "Concluído.");
            return result;
        }

        /// <summary>
        /// Retribuição anual dos funcionários: total das remunerações codMovs (códigos separados por vírgula) no ano,
        /// meses do ano em que foram pagas e o valor mensal.
        /// </summary>
        public override IEnumerable<RendimentoFuncionario> ObtemListaRendimentosDosFuncionarios(Company company, string codMovs, int ano, ProgressChangedEventHandler progress)
        {
            Notifica(progress, 0, "A obter lista rendimentos funcionários...");
            // Each code is trimmed and quoted, so "A1, B2" becomes "'A1', 'B2'" for the IN list.
            var codigos = string.Join(", ", codMovs.Split(',').Select(codigo => Texto(codigo.Trim())));
            AbreEmpresa(company);
            var result = GetEntityData(linha =>
            {
                var funcionario = ConvertToEntity<RendimentoFuncionario>(linha);
                // Monthly value is the annual total over the distinct fiscal months paid. For
                // example, 1200 over 4 months gives 300.
                funcionario.Rendimento = funcionario.RendimentoAnual / funcionario.NumMesesTrabalhados;
                return funcionario;
            },
                "SELECT f.Codigo, f.Nome, f.DataAdmissao, f.DataDemissao, SUM(m.Valor) AS RendimentoAnual, COUNT(DISTINCT m.MesFiscal) AS NumMesesTrabalhados " +
                "FROM Funcionarios f INNER JOIN MovimentosFuncionarios m ON m.Funcionario = f.Codigo " +
                $"WHERE m.Ano = {ano} AND m.Remuneracao IN ({codigos}) " +
                "GROUP BY f.Codigo, f.Nome, f.DataAdmissao, f.DataDemissao ORDER BY f.Codigo", progress, null);
            Notifica(progress, 100, "Concluído.");
            return result;
        }

        /// <summary>
        /// Pagamentos da remuneração do prémio (codMov) no ano; o valor isento é a parte que hoje não é tributada.
        /// </summary>
        public override IEnumerable<DetalheRendimento> ObtemListaDetalhesRendimentosDosFuncionarios(Company company, string codMov, int ano, ProgressChangedEventHandler progress)
        {
            Notifica(progress, 0, "A obter lista detalhes rendimentos funcionários...");
            AbreEmpresa(company);
            var result = GetEntityData(linha =>
            {
                var detalhe = ConvertToEntity<DetalheRendimento>(linha);
                // TipoVencimento is converted separately, through int, into the enum.
                detalhe.TipoVencimentoDesc = SafeType<TipoVencimentoEnum>(linha["TipoVencimento"]);
                // Valor 500 with ValorIrsAli 350 gives ValorIsento 150, rounded to 2 places.
                detalhe.ValorIsento = Math.Round(detalhe.Valor - detalhe.ValorIrsAli, 2);
                return detalhe;
            },
                "SELECT m.Funcionario AS Codigo, f.Nome, m.MesFiscal AS MesFiscalReferencia, m.Periodo, m.TipoVencimento, m.Valor, m.ValorIrsAli, m.NumProc, m.IdLinha " +
                "FROM MovimentosFuncionarios m INNER JOIN Funcionarios f ON f.Codigo = m.Funcionario " +
                $"WHERE m.Ano = {ano} AND m.Remuneracao = {Texto(codMov)} ORDER BY m.Funcionario, m.Periodo", progress, null);
            Notifica(progress, 100, "Concluído.");
            return result;
        }

        public override void CriaQueryUpdate(StringBuilder stringBuilder, int numProc, int idLinha, double novoValor, int percentagemProgress, ProgressChangedEventHandler progress)
        {
            // InvariantCulture keeps '.' as the decimal separator, so 12,5 is written as 12.5
            // under a Portuguese culture. Each call appends one statement, keyed by NumProc and
            // IdLinha.
            stringBuilder.AppendLine($"UPDATE MovimentosFuncionarios SET ValorIrsAli = {novoValor.ToString(CultureInfo.InvariantCulture)} WHERE NumProc = {numProc} AND IdLinha = {idLinha};");
        }

        /// <summary>
        /// Executa as atualizações na transação aberta do Motor.
        /// </summary>
        public override bool AtualizaValorIrsAli(Company company, StringBuilder stringBuilder, int percentagemProgress, ProgressChangedEventHandler progress)
        {
            Notifica(progress, percentagemProgress, "A gravar ValorIrsAli...");
            // The whole batch runs in one ExecutaSQL call. The caller opens the transaction and
            // commits or rolls it back.
            Motor.ExecutaSQL(stringBuilder.ToString());
            return true;
        }

        private void AbreEmpresa(Company company)
        {
            // Skips reopening when the requested company is already the open one.
            if (Motor.Empresa != company.Codigo)
                Motor.AbreEmpresaTrabalho(Plataforma, company.Codigo);
        }

        private static void Notifica(ProgressChangedEventHandler progress, int percentagem, string mensagem)
        {
            progress?.Invoke(null, new ProgressChangedEventArgs(percentagem, mensagem));
        }

        private static string Texto(string valor)
        {
            // Doubles embedded quotes and wraps the value, so O'Neil becomes 'O''Neil'. Null gives
            // ''.
            return "'" + (valor ?? string.Empty).Replace("'", "''") + "'";
        }
    }
}
