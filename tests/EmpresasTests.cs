using System.Collections;
using System.Linq;
using DevExpress.XtraEditors;
using Ixriren.HumanResources.AcertaPremiosDMR.Entities;
using Ixriren.HumanResources.AcertaPremiosDMR.Pages;
using Ixriren.HumanResources.AcertaPremiosDMR.Properties;
using Xunit;

namespace Ixriren.HumanResources.AcertaPremiosDMR.Tests
{
    public class EmpresasTests
    {
        [Fact]
        public void Empresas_ListadasFiltradasEUltimaPreSelecionada()
        {
            using var erp = new Erp();
            // Must be set before the wizard opens so the page finds it when it loads;
            // Settings.Default is shared, so the value stays for later tests in the same run.
            Settings.Default.Company = "BETA";
            using var assistente = new Assistente();
            assistente.Login("admin", "admin");
            var lista = assistente.Campo<ListBoxControl>("listBoxEmpresas");
            // The rows were inserted as DEMO, ALFA, BETA, so the expected order shows the list is
            // sorted by code.
            Assert.Equal(new[] { "ALFA", "BETA", "DEMO" }, ((IEnumerable)lista.DataSource).Cast<Company>().Select(x => x.Codigo));
            Assert.Equal("BETA", ((Company)lista.SelectedItem).Codigo);

            var pesquisa = assistente.Campo<SearchControl>("searchControl1");
            // "demo" finds DEMO although its case differs, and "lf" finds ALFA by a part of the
            // code; clearing the text brings back all three.
            pesquisa.Text = "demo";
            Assert.Equal("DEMO", ((IEnumerable)lista.DataSource).Cast<Company>().Single().Codigo);
            pesquisa.Text = "lf";
            Assert.Equal("ALFA", ((IEnumerable)lista.DataSource).Cast<Company>().Single().Codigo);
            pesquisa.Text = "";
            Assert.Equal(3, ((IEnumerable)lista.DataSource).Cast<Company>().Count());
        }

        [Fact]
        public void Empresas_Seguinte_ParaNaPermissaoDoUtilizadorENaLicenca()
        {
            using var erp = new Erp();
            using var assistente = new Assistente();
            assistente.Login("consulta", "consulta");
            var lista = assistente.Campo<ListBoxControl>("listBoxEmpresas");
            // Index 2 is DEMO in the sorted list, and consulta has permission only on ALFA.
            lista.SelectedIndex = 2;
            assistente.Seguinte();
            Assert.Equal("O utilizador não tem acesso à operação de Processamento Manual em Recursos Humanos para a empresa selecionada.", assistente.Mensagens.Last());

            lista.SelectedIndex = 0;
            assistente.Seguinte();
            Assert.Equal("Não existe licenciamento suficiente para a execução deste utilitário.", assistente.Mensagens.Last());
            Assert.IsType<Parameters_Companies>(assistente.Janela.PaginaAtual);
        }
    }
}
