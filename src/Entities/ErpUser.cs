namespace Ixriren.HumanResources.AcertaPremiosDMR.Entities
{
    /// <summary>
    /// Utilizador autenticado no ERP.
    /// </summary>
    internal class ErpUser
    {
        public string Login { get; set; }

        /// <summary>
        /// Stored as given. It is empty under Windows authentication.
        /// </summary>
        public string Pwd { get; set; }
    }
}
