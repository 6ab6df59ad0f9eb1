/*
 * Tests the remuneration page, the employees page and the final step on the DEMO company.
 * Remuneracoes logs in and goes straight to page 2 with DEMO set in the context. Funcionarios then
 * also checks every annual remuneration and moves on. The shared Demo data has one A41 premium
 * remuneration and employees with and without premium rows. A trigger makes one employee's update
 * fail.
 */
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using Ixriren.HumanResources.AcertaPremiosDMR.Entities;
using Ixriren.HumanResources.AcertaPremiosDMR.Pages;
using Xunit;

namespace Ixriren.HumanResources.AcertaPremiosDMR.Tests
{
    public class RendimentosTests
    {
        /// <summary>
        /// R10 is the only A41 premium and R02 is listed in ParametrosRHP; F4 has no R10 row, row
        /// 10 of F1 is in 2024, and the trigger aborts any update of row 22, F2's September
        /// premium.
        /// </summary>
        private const string Demo = @"INSERT INTO Remuneracoes VALUES ('R01', 'Vencimento', 'A'), ('R02', 'Subsídio de férias', 'A'), ('R10', 'Prémio', 'A41');
INSERT INTO ParametrosRHP VALUES ('R02');
INSERT INTO Funcionarios VALUES ('F1', 'Ana', '2020-01-01', NULL), ('F2', 'Rui', '2021-05-01', '2025-12-31'),
  ('F3', 'Eva', '2022-01-01', NULL), ('F4', 'Rita', '2022-01-01', NULL), ('F5', 'Luís', '2023-01-01', NULL);
INSERT INTO MovimentosFuncionarios VALUES (1, 1, 'F1', 'R01', 2025, 1, 1, 1, 1000, 1000), (2, 2, 'F1', 'R01', 2025, 2, 2, 1, 1000, 1000),
  (6, 3, 'F1', 'R01', 2025, 6, 6, 1, 1000, 1000), (6, 4, 'F1', 'R02', 2025, 6, 6, 2, 1000, 1000), (1, 5, 'F1', 'R01', 2024, 1, 1, 1, 900, 900),
  (9, 12, 'F1', 'R10', 2025, 9, 9, 4, 300, 200), (3, 11, 'F1', 'R10', 2025, 3, 3, 4, 500, 500), (3, 10, 'F1', 'R10', 2024, 3, 3, 4, 50, 50),
  (1, 20, 'F2', 'R01', 2025, 1, 1, 1, 800, 800), (3, 21, 'F2', 'R10', 2025, 3, 3, 4, 400, 400), (9, 22, 'F2', 'R10', 2025, 9, 9, 4, 400, 400),
  (3, 31, 'F3', 'R10', 2025, 3, 3, 4, 100, 100), (1, 41, 'F4', 'R01', 2025, 1, 1, 1, 700, 700),
  (1, 50, 'F5', 'R01', 2025, 1, 1, 1, 600, 600), (3, 51, 'F5', 'R10', 2025, 3, 3, 4, 200, 200);
CREATE TRIGGER bloqueia BEFORE UPDATE ON MovimentosFuncionarios WHEN OLD.IdLinha = 22 BEGIN SELECT RAISE(ABORT, 'registo bloqueado'); END;";

        // Entra como admin e começa, atrás da verificação de licença, na página das remunerações da empresa DEMO.
        private static Assistente Remuneracoes(Erp erp)
        {
            var assistente = new Assistente();
            assistente.Login("admin", "admin");
            assistente.Janela.Context.Parameters.SelectedCompany = new Company { Codigo = "DEMO", Descricao = "Empresa Demo" };
            assistente.Janela.Mostra(2, true);
            return assistente;
        }

        private static Assistente Funcionarios(Erp erp)
        {
            var assistente = Remuneracoes(erp);
            // Checks every annual remuneration in the list before Next, so the employees page is
            // reached with R01 and R02 chosen.
            assistente.Campo<ToolStripMenuItem>("selecionarTudoToolStripMenuItem").PerformClick();
            assistente.Seguinte();
            return assistente;
        }

        [Fact]
        public void Remuneracoes_PremioA41EParametrosRHP_SeguinteGuardaEscolhaNoContexto()
        {
            using var erp = new Erp(demo: Demo);
            using var assistente = Remuneracoes(erp);
            // R10 is chosen on its own because it is the only A41 remuneration.
            Assert.Equal("R10", assistente.Campo<LookUpEdit>("cbeRemuneracaoPremio").EditValue);
            var lista = assistente.Campo<CheckedListBoxControl>("chkListBoxRemunRetribuicaoAnual");
            // Only R01 and R02 are listed, since R10 is the premium, and only R02 starts checked
            // because it is in ParametrosRHP.
            Assert.Equal(new[] { "R01", "R02" }, Enumerable.Range(0, lista.ItemCount).Select(lista.GetItemValue));
            Assert.Equal(new[] { false, true }, Enumerable.Range(0, lista.ItemCount).Select(lista.GetItemChecked));

            // Removing every check makes Next refuse with one message and stay on the page.
            assistente.Campo<ToolStripMenuItem>("removerSelecaoToolStripMenuItem").PerformClick();
            assistente.Seguinte();
            Assert.Equal("Não existe nenhuma Remuneração de Retribuição Anual selecionada.", assistente.Mensagens.Single());
            Assert.IsType<Parameters_Rendimentos>(assistente.Janela.PaginaAtual);

            // Inverting an empty selection checks both entries, so Next now succeeds and stores
            // the choice in the context.
            assistente.Campo<ToolStripMenuItem>("inverterSelecaoToolStripMenuItem").PerformClick();
            assistente.Seguinte();
            var contexto = assistente.Janela.Context;
            Assert.Equal("R10", contexto.CodigoRemuneracaoPremio);
            Assert.Equal(new[] { "R01", "R02" }, contexto.TiposDeRendimentosAnuaisSelecionados.Select(x => x.Codigo));
            Assert.Equal(2025, contexto.AnoProcessamento);
            Assert.IsType<Parameters_Funcionarios>(assistente.Janela.PaginaAtual);
        }

        [Fact]
        public void Remuneracoes_SemPremioA41Unico_AvisaOuDeixaPorEscolher()
        {
            // With no A41 remuneration the page warns as soon as it opens.
            using (var erp = new Erp(demo: "INSERT INTO Remuneracoes VALUES ('R01', 'Vencimento', 'A');"))
            using (var assistente = Remuneracoes(erp))
                Assert.Equal("Não existem rendimentos com o tipo 'A41'", assistente.Mensagens.Single());

            // With two A41 remunerations nothing is chosen for the premium, so Next stops on that
            // choice even after every annual remuneration has been checked.
            using (var erp = new Erp(demo: "INSERT INTO Remuneracoes VALUES ('R01', 'Vencimento', 'A'), ('R10', 'Prémio', 'A41'), ('R11', 'Bónus', 'A41');"))
            using (var assistente = Remuneracoes(erp))
            {
                Assert.Null(assistente.Campo<LookUpEdit>("cbeRemuneracaoPremio").EditValue);
                assistente.Campo<ToolStripMenuItem>("selecionarTudoToolStripMenuItem").PerformClick();
                assistente.Seguinte();
                Assert.Equal("Não existe remuneração de prémio selecionada", assistente.Mensagens.Single());
            }
        }

        [Fact]
        public void Funcionarios_ListaQuemTemPremiosNoAno_EDistribuiValorIsento()
        {
            using var erp = new Erp(demo: Demo);
            using var assistente = Funcionarios(erp);
            var funcionarios = assistente.Janela.Context.RendimentosDoFuncionarios;
            // F1, F2 and F5 are listed; F3 and F4 are not.
            Assert.Equal(new[] { "F1", "F2", "F5" }, funcionarios.Select(x => x.Codigo));
            var ana = funcionarios[0];
            // For Ana, only the 2025 rows of R01 and R02 count: 1000 in January, February and June
            // plus 1000 of R02 in June give 4000. The three distinct months 1, 2 and 6 then give
            // 4000 / 3, about 1333.33.
            Assert.Equal(4000, ana.RendimentoAnual);
            Assert.Equal(3, ana.NumMesesTrabalhados);
            Assert.Equal(4000 / 3d, ana.Rendimento, 6);
            // Her 2025 premium rows are in periods 3 and 9; the March 2024 premium is left out.
            Assert.Equal(new[] { 3, 9 }, ana.DetalhesRendimentos.Select(x => x.Periodo));
            // The expected exempt values are the gaps between the two amounts of each premium row:
            // 500 - 500 and 300 - 200.
            Assert.Equal(new[] { 0d, 100d }, ana.DetalhesRendimentos.Select(x => x.ValorIsento));
            Assert.Equal("Extraordinário", ana.DetalhesRendimentos[0].TipoVencimentoDescricao);
            Assert.Equal(100, ana.ValorIsento);
            Assert.Equal(2, assistente.Campo<DataGridView>("gridDetalhes").Rows.Count);

            // Setting the total spreads it over the periods in order: 500 fills March up to its
            // premium amount and the remaining 150 goes to September.
            ana.ValorIsento = 650;

            Assert.Equal(new[] { 500d, 150d }, ana.DetalhesRendimentos.Select(x => x.ValorIsento));
        }

        [Fact]
        public void Finalizar_GravaValorIrsAliDosSelecionados_EDesfazOFuncionarioQueFalha()
        {
            using var erp = new Erp(demo: Demo);
            using var assistente = Funcionarios(erp);
            var funcionarios = assistente.Janela.Context.RendimentosDoFuncionarios;
            // Only F1 and F2 are selected, so the value set on F5 below must not reach the
            // database.
            funcionarios[0].Selected = funcionarios[1].Selected = true;
            funcionarios[0].ValorIsento = 650;
            // The September detail is overridden by hand after the total was spread.
            funcionarios[0].DetalhesRendimentos[1].ValorIsento = 400;
            funcionarios[1].ValorIsento = 500;
            funcionarios[2].ValorIsento = 200;

            assistente.Seguinte();

            var valores = Erp.Consulta(Path.Combine(erp.Raiz, "Executive", "DEFAULT", "DEMO.db"),
                "SELECT IdLinha, ValorIrsAli FROM MovimentosFuncionarios WHERE Remuneracao = 'R10' AND Ano = 2025 ORDER BY IdLinha");
            // F2's rows keep their old 400: the trigger aborts the update of row 22, and that
            // employee's changes are undone, row 21 included. F3 is not listed and F5 is not
            // selected, so rows 31 and 51 are unchanged.
            Assert.Equal(new[] { "11:0", "12:0", "21:400", "22:400", "31:100", "51:200" }, valores.Select(x => $"{x[0]}:{x[1]}"));
            // One of the two selected employees was written, so the summary reports errors.
            Assert.Equal("O processo foi concluido com erros. Funcionários atualizados: 1 de 2.", assistente.Campo<Label>("lblSucesso").Text);
            var registo = assistente.Campo<TextBox>("textBox1").Text;
            // The log names the employee that failed and carries the database's error text.
            Assert.Matches("Erro ao atualizar F2 - Rui: .*registo bloqueado", registo);
            Assert.Contains("Foram atualizados os valores isentos nos períodos: 3, 9.", registo);
            // Going back from the last step is not allowed; the wizard stays on Finalize.
            assistente.Janela.GoBack();
            Assert.IsType<Finalize>(assistente.Janela.PaginaAtual);
        }
    }
}
