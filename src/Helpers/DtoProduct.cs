using Ixriren.HumanResources.AcertaPremiosDMR.Engines;

namespace Ixriren.HumanResources.AcertaPremiosDMR.Helpers
{
    /// <summary>
    /// Linha do ERP instalada, com o motor que a listou.
    /// </summary>
    internal class DtoProduct
    {
        public string DescricaoVersao { get; set; }

        /// <summary>
        /// The engine that listed this line, set in GetSupportedProducts.
        /// </summary>
        public EngineBase Engine { get; set; }
    }
}
