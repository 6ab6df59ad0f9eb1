/*
 * Drives the wizard's first two pages, as a user would, against a temporary ERP. The tests cover
 * moving on and back when a page reports an error, the listing of product lines and instances,
 * login with a password and with Windows authentication, and the Ixriren ID button that is only
 * shown for some instances.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using Ixriren.HumanResources.AcertaPremiosDMR.Helpers;
using Ixriren.HumanResources.AcertaPremiosDMR.Pages;
using Xunit;

namespace Ixriren.HumanResources.AcertaPremiosDMR.Tests
{
    public class AssistenteTests
    {
        [Fact]
        public void Seguinte_ComErroNaPagina_MostraMensagemEFica_EAnteriorVolta()
        {
            // The platform has only the admin user and no companies, so the companies page has
            // nothing to pick.
            using var erp = new Erp("INSERT INTO Utilizadores VALUES ('admin', 'admin');");
            using var assistente = new Assistente();
            // picStepper belongs to the Wizard itself and not to a page, hence the explicit owner.
            Assert.NotNull(assistente.Campo<PictureBox>("picStepper", assistente.Janela).Image);
            assistente.Login("admin", "admin");
            Assert.IsType<Parameters_Companies>(assistente.Janela.PaginaAtual);

            // With no company chosen, Next must raise exactly one message and leave the page in
            // place.
            assistente.Seguinte();

            Assert.Equal("É necessário indicar uma empresa de origem.", assistente.Mensagens.Single());
            Assert.IsType<Parameters_Companies>(assistente.Janela.PaginaAtual);
            // Going back from the companies page returns to the installation page.
            assistente.Janela.GoBack();
            Assert.IsType<Installation>(assistente.Janela.PaginaAtual);
        }

        [Fact]
        public void Instalacao_ListaLinhasEInstancias_EValidaLoginNoErp()
        {
            using var erp = new Erp();
            // This adds a second instance under Executive and a second product line, so both lists
            // have more than one entry to order.
            erp.Instancia("Executive", "OUTRA", Erp.Plataforma);
            erp.Instancia("Professional", "DEFAULT", Erp.Plataforma);
            using var assistente = new Assistente();
            var linhas = assistente.Campo<ComboBox>("lookUpLinha");
            // Lines are listed by folder name, and the instances shown are those of the first
            // line, Executive, in alphabetical order.
            Assert.Equal(new[] { "Executive", "Professional" }, linhas.Items.Cast<DtoProduct>().Select(x => x.DescricaoVersao));
            Assert.Equal(new[] { "DEFAULT", "OUTRA" }, assistente.Campo<ComboBox>("lookUpInstancia").Items.Cast<string>());

            assistente.Login("admin", "errada");
            Assert.Equal("Utilizador ou palavra-passe inválidos.", assistente.Mensagens.Single());
            Assert.IsType<Installation>(assistente.Janela.PaginaAtual);

            assistente.Login("admin", "admin");
            Assert.IsType<Parameters_Companies>(assistente.Janela.PaginaAtual);
            // After a successful login the credentials typed are kept in the wizard's context for
            // later steps.
            Assert.Equal("admin", assistente.Janela.Context.Parameters.UserName);
            Assert.Equal("admin", assistente.Janela.Context.Parameters.Password);
        }

        [Fact]
        public void Instalacao_SemUtilizadorAvisa_EAutenticacaoWindowsUsaOUtilizadorDoSistema()
        {
            // The current OS user is registered with a password that is never typed; the Windows
            // authentication step passes only because that mode checks the user alone.
            using var erp = new Erp($"INSERT INTO Utilizadores VALUES ('{Environment.UserName}', 'outra');");
            using var assistente = new Assistente();
            // An empty user name is refused by the page with its own message.
            assistente.Login("", "");
            Assert.Equal("Indique o login do utilizador a utilizar.", assistente.Mensagens.Single());

            // Ticking Windows authentication fills the user box with the OS user name and disables
            // it.
            assistente.Campo<CheckBox>("chkWinAuth").Checked = true;
            var utilizador = assistente.Campo<TextBox>("txtUserName");
            Assert.Equal(Environment.UserName, utilizador.Text);
            Assert.False(utilizador.Enabled);
            assistente.Seguinte();
            Assert.IsType<Parameters_Companies>(assistente.Janela.PaginaAtual);
            Assert.Equal(Environment.UserName, assistente.Janela.Context.Parameters.UserName);
        }

        [Fact]
        public void Instalacao_InstanciaIxrirenId_MostraBotaoQuePreencheUtilizador()
        {
            // A row in the Instancia table of DEFAULT's platform marks that instance for the
            // Ixriren ID button; OUTRA gets the plain data without it.
            using var erp = new Erp(Erp.Plataforma + "INSERT INTO Instancia VALUES (1);");
            erp.Instancia("Executive", "OUTRA", Erp.Plataforma);
            // ContaIxriren is set after the window opens, but the timer only needs it once the
            // sign-in dialog appears on the click below.
            using var assistente = new Assistente { ContaIxriren = new[] { "ana@ixriren.pt", "segredo" } };
            var botao = assistente.Campo<Button>("btnLoginIxrirenId");
            Assert.True(botao.Visible);

            botao.PerformClick();

            Assert.Equal("ana@ixriren.pt", assistente.Campo<TextBox>("txtUserName").Text);
            Assert.Equal("segredo", assistente.Campo<TextBox>("txtPassword").Text);

            // Switching to an instance without the mark hides the button again and re-enables the
            // user box.
            assistente.Campo<ComboBox>("lookUpInstancia").SelectedItem = "OUTRA";
            Assert.False(botao.Visible);
            Assert.True(assistente.Campo<TextBox>("txtUserName").Enabled);
        }
    }
}
