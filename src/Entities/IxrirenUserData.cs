/*
 * Holds a name, a password and a flag; their setters are internal, so only this assembly assigns
 * them.
 */
namespace Ixriren.HumanResources.AcertaPremiosDMR.Entities
{
    internal class IxrirenUserData
    {
        public bool IsIxrirenId { get; internal set; }

        public string Name { get; internal set; }

        public string Password { get; internal set; }
    }
}
