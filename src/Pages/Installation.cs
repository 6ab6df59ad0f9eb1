/*
 * Wizard page where the user picks an ERP product line and instance and gives the credentials used
 * to reach the ERP. ShowPage loads the products, selecting one loads its instances, and selecting
 * an instance initializes the shared engine and decides whether credentials come from the Ixriren
 * ID button or the text fields. CanGoNext validates the choices, checks the login through the
 * engine and writes the accepted user and password into the shared context parameters. Long engine
 * calls run inside a ProgressForm dialog whose failure is rethrown to the caller.
 */
using Ixriren.HumanResources.AcertaPremiosDMR.Entities;
using Ixriren.HumanResources.AcertaPremiosDMR.Helpers;
using Ixriren.HumanResources.AcertaPremiosDMR.Properties;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Security.AccessControl;
using System.Windows.Forms;

namespace Ixriren.HumanResources.AcertaPremiosDMR.Pages
{
    internal partial class Installation : PageBase
    {
        public Installation(Context context, INavigator navigator) : base(context, navigator)
        {
            InitializeComponent();
            // Prefilled with the Windows user name; ShowPage replaces it with the stored parameter
            // when the wizard moves forward.
            txtUserName.Text = Environment.UserName;
            label1.Text = "Selecione a linha do ERP Primavera v10 e a instância a utilizar.";
        }

        public override bool CanGoNext()
        {
            if (_context.Parameters.SelectedProduct == null)
            {
                System.Windows.Forms.MessageBox.Show(this, "Selecione o produto.", "Aviso", System.Windows.Forms.MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }

            if (string.IsNullOrWhiteSpace(_context.Parameters.SelectedInstance))
            {
                System.Windows.Forms.MessageBox.Show(this, "Selecione a instância.", "Aviso", System.Windows.Forms.MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }


            // A user name is required only without Windows authentication, and an empty password
            // is accepted at this point.
            if (!chkWinAuth.Checked && string.IsNullOrWhiteSpace(txtUserName.Text))
            {
                System.Windows.Forms.MessageBox.Show(this, "Indique o login do utilizador a utilizar.", "Aviso", System.Windows.Forms.MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }

            // Initialized again with the current product and instance so the login below is
            // checked against them.
            _context.Engine.Initialize(_context.Parameters.SelectedProduct, _context.Parameters.SelectedInstance);

            ErpUser login = null!;
            using (var form = new ProgressForm((p, a) =>
            {
                login = _context.Engine.ValidateLogin(txtUserName.Text, txtPassword.Text, chkWinAuth.Checked, p);

                // Cancel is checked only after ValidateLogin returns, so a cancel request does not
                // interrupt the call; it turns the finished result into an
                // OperationCanceledException.
                if (a.Cancel)
                {
                    throw new OperationCanceledException();
                }
            }))
            {
                if (form.ShowDialog(this) != DialogResult.OK)
                {
                    // A non-OK result rethrows the exception the form recorded, so failures
                    // surface as exceptions from CanGoNext rather than as a false return.
                    throw form.Exception!;
                }
            }

            // The stored credentials come from the validated ErpUser, not from the text boxes.
            _context.Parameters.UserName = login.Login;
            _context.Parameters.Password = login.Pwd;


            return true;
        }

        public override void ShowPage(bool forward)
        {
            if (!forward)
            {
                // Going back leaves the lists and fields as they were, without reloading products.
                return;
            }
            IEnumerable<DtoProduct> produtos = new List<DtoProduct>();

            if (_context.Parameters.ShowTypeAndInstance)
            {
                using (var form = new ProgressForm((p, a) =>
                {
                    produtos = _context.Engine.GetSupportedProducts(p);
                    if (a.Cancel)
                    {
                        throw new OperationCanceledException();
                    }
                }))
                {
                    if (form.ShowDialog(this) != DialogResult.OK)
                    {
                        throw form.Exception!;
                    }
                }
            }
            else
            {
                // Without the type and instance step the product list stays empty, so nothing is
                // selected in the combo boxes and only the credentials panel is shown.
                groupInstallation.Hide();
                groupUser.BringToFront();
            }

            lookUpLinha.DataSource = produtos;
            lookUpLinha.DisplayMember = nameof(DtoProduct.DescricaoVersao);
            // Selecting the first product drives lookUpLinha_SelectedIndexChanged, which loads
            // that product's instances.
            if (produtos.Count() > 0)
            {
                lookUpLinha.SelectedIndex = 0;
            }


            txtUserName.Text = _context.Parameters.UserName;
            txtPassword.Text = _context.Parameters.Password;
        }

        private void chkWinAuth_CheckedChanged(object? sender, EventArgs e)
        {
            if (chkWinAuth.Checked)
            {
                txtUserName.Text = Environment.UserName;
                txtUserName.Enabled = false;
                txtPassword.Enabled = false;
            }
            else
            {
                txtUserName.Enabled = true;
                txtPassword.Enabled = true;
            }
        }

        public override Image GetBackGroundImage()
        {
            return Resources.Stepper_1;
        }

        private async void lookUpLinha_SelectedIndexChanged(object sender, EventArgs e)
        {
            // With no ValueMember, SelectedValue is the bound item itself; anything other than a
            // DtoProduct, such as no selection, disables and clears the instance list.
            if (lookUpLinha.SelectedValue is not DtoProduct produtoSelecionado)
            {
                lookUpInstancia.Enabled = false;
                lookUpInstancia.DataSource = null;
                lookUpInstancia.SelectedIndex = -1;
                return;
            }

            _context.Parameters.SelectedProduct = produtoSelecionado;
            IEnumerable<string> lista = new List<string>();
            if (produtoSelecionado != null)
            {
                using (var form = new ProgressForm((p, a) =>
                {
                    lista = produtoSelecionado!.Engine.GetInstances(produtoSelecionado, p);

                    if (a.Cancel)
                    {
                        throw new OperationCanceledException();
                    }
                }))
                {
                    if (form.ShowDialog(this) != DialogResult.OK)
                    {
                        throw form.Exception!;
                    }
                }

                lookUpInstancia.DataSource = lista;
                if (lista.Count() > 0)
                {
                    lookUpInstancia.Enabled = true;
                    lookUpInstancia.SelectedIndex = 0;
                }
                else
                {
                    lookUpInstancia.Enabled = false;
                    lookUpInstancia.SelectedIndex = -1;
                }
                // Called directly so the engine and login controls follow the new list even when
                // setting SelectedIndex raises no event, as when the index does not change or the
                // list is empty.
                lookUpInstancia_SelectedIndexChanged(lookUpInstancia, new EventArgs());
            }
        }

        private void lookUpInstancia_SelectedIndexChanged(object sender, EventArgs e)
        {
            var instanciaString = lookUpInstancia.SelectedValue as string;
            _context.Parameters.SelectedInstance = instanciaString;

            if (instanciaString != null)
            {
                _context.Engine.Initialize(_context.Parameters.SelectedProduct, _context.Parameters.SelectedInstance);

                // With Ixriren ID the credential fields and checkbox stay disabled, and the button
                // supplies the user name and password.
                if (_context.Engine.IsUsingIxrirenId())
                {
                    txtUserName.Enabled = false;
                    txtPassword.Enabled = false;
                    chkWinAuth.Enabled = false;
                    btnLoginIxrirenId.Visible = true;
                    return;
                }
            }

            btnLoginIxrirenId.Visible = false;
            // All credential controls are enabled here regardless of the Windows authentication
            // checkbox state.
            txtUserName.Enabled = true;
            txtPassword.Enabled = true;
            chkWinAuth.Enabled = true;
            if (instanciaString == null)
            {
                _context.Engine.Initialize(_context.Parameters.SelectedProduct, null);
            }
        }

        private async void btnLoginIxrirenId_Click(object sender, EventArgs e)
        {
            var user = await _context.Engine.GetIxrirenIdLogin();
            // Fields are filled only for a returned user flagged as Ixriren ID; otherwise they
            // keep their text, which CanGoNext later validates.
            if (user != null && user.IsIxrirenId)
            {
                txtUserName.Text = user.Name;
                txtPassword.Text = user.Password;
            }
        }
    }
}
