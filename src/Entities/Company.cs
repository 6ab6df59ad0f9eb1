namespace Ixriren.HumanResources.AcertaPremiosDMR.Entities
{
    /// <summary>
    /// Empresa de uma instância do ERP.
    /// </summary>
    public class Company
    {
        /// <summary>
        /// Compared with Motor.Empresa to decide whether to reopen the company.
        /// </summary>
        public string Codigo { get; set; }

        public string Descricao { get; set; }
    }
}
