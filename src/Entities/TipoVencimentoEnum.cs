/*
 * Desconhecido, at -1, lies outside the 1 to 4 range of the other members.
 */
namespace Ixriren.HumanResources.AcertaPremiosDMR.Entities
{
    public enum TipoVencimentoEnum
    {
        Desconhecido = -1,
        Vencimento = 1,
        SubsidioFerias = 2,
        SubsidioNatal = 3,
        Extraordinario = 4
    }
}
