/*
 * Holds the user's choices: product, instance, company, credentials and a reference date.
 * ShowTypeAndInstance is enabled by default.
 */
using Ixriren.HumanResources.AcertaPremiosDMR.Helpers;
using System;

namespace Ixriren.HumanResources.AcertaPremiosDMR.Entities
{
    internal class Parameters
    {
        public bool ShowTypeAndInstance { get; set; } = true;

        public Parameters()
        {
            // DateRef keeps this fixed default until a caller overwrites it.
            DateRef = new DateTime(2022, 4, 1);
        }

        public DtoProduct SelectedProduct { get; set; }

        public string SelectedInstance { get; set; }

        /// <summary>
        /// Unlike its neighbours, this member is a field rather than a property.
        /// </summary>
        public Company SelectedCompany;

        public string UserName { get; set; }

        public string Password { get; set; }

        public DateTime DateRef { get; set; }
    }
}
