/*
 * Tests two pieces in isolation. One is TextBoxButton, which raises OnButtonClick from its inner
 * button and from F4 but not from other keys. The other is the MaxLength and URI validation
 * attributes: their checks and their default and custom Portuguese messages.
 */
using System.Reflection;
using System.Windows.Forms;
using Ixriren.HumanResources.AcertaPremiosDMR.Controls;
using Ixriren.HumanResources.AcertaPremiosDMR.Entities;
using Xunit;

namespace Ixriren.HumanResources.AcertaPremiosDMR.Tests
{
    public class ControlosTests
    {
        [Fact]
        public void TextBoxButton_CliqueNoBotaoEF4_LancamOnButtonClick()
        {
            // The control is put on a shown form because Button.PerformClick only clicks when the
            // button can be selected, which needs visible parents.
            using var form = new Form();
            var caixa = new TextBoxButton();
            form.Controls.Add(caixa);
            form.Show();
            var cliques = 0;
            caixa.OnButtonClick += (s, e) => cliques++;

            ((Button)typeof(TextBoxButton).GetField("btn", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(caixa)).PerformClick();
            // OnKeyDown is protected, so it is called by reflection; F4 counts as a click and F3
            // must not, so with the button click the total is 2.
            typeof(TextBoxButton).GetMethod("OnKeyDown", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(caixa, new object[] { new KeyEventArgs(Keys.F4) });
            typeof(TextBoxButton).GetMethod("OnKeyDown", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(caixa, new object[] { new KeyEventArgs(Keys.F3) });

            Assert.Equal(2, cliques);
        }

        [Fact]
        public void Anotacoes_RecusamValorLongoEUrlRelativo_ComAsSuasMensagens()
        {
            var tamanho = new MaxLengthAttribute(3);
            Assert.True(tamanho.IsValid("abc"));
            Assert.False(tamanho.IsValid("abcd"));
            // A value that is not a string is rejected rather than converted to text.
            Assert.False(tamanho.IsValid(12345));
            Assert.Equal("O campo Nome só deverá ter no máximo 3 caracteres.", tamanho.FormatErrorMessage("Nome"));
            // A custom ErrorMessage replaces the default message text.
            Assert.Equal("Demasiado longo", new MaxLengthAttribute(3) { ErrorMessage = "Demasiado longo" }.FormatErrorMessage("Nome"));

            var url = new UriAttributeAttribute();
            Assert.True(url.IsValid("https://www.ixriren.pt/rh"));
            // Without a scheme the address is not an absolute URL, so it is refused.
            Assert.False(url.IsValid("www.ixriren.pt"));
            Assert.False(url.IsValid(42));
            Assert.Equal("O campo Site não é um URL válido.", url.FormatErrorMessage("Site"));
        }
    }
}
